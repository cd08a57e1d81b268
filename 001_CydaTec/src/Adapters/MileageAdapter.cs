/*
 * Supplies a two-page state pager, input then history, that the indicator shows by icon, since
 * page titles are null. SetFragments can swap in a fragment list, removing the previously given
 * fragments from the manager before notifying the pager.
 */
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.OS;
using Newtonsoft.Json;
using CydaTec.Fragments;
using Java.Lang;
using DK.Ostebaronen.Droid.ViewPagerIndicator.Interfaces;

namespace CydaTec.Adapters
{
    class MileageAdapter : FragmentStatePagerAdapter, IIconPageAdapter
    {
        /// <summary>
        /// Only its length matters here: it fixes Count at two.
        /// </summary>
        private static readonly string[] Content = new string[] { "Input", "History" }; // TEXT

        /// <summary>
        /// Indexed modulo their length.
        /// </summary>
        private static readonly int[] Icons = new int[]{
			Resource.Drawable.G,
			Resource.Drawable.R
        }; // ICONS

        private FragmentManager fm;
        private List<Android.Support.V4.App.Fragment> fragments;

        public MileageAdapter(FragmentManager fm)
            : base(fm)
        {
            this.fm = fm;
        }

        public override int Count
        {
            get { return Content.Length; }
        }

        public override Fragment GetItem(int index)
        {
            // A new fragment is made on each call; indexes other than 0 and 1 give null.
            switch (index)
            {
                case 0:
                    return new MileageInputFragment();
                case 1:
                    return new MileageHistoryFragment();
                default:
                    return null;
            }
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return null;
        }

        public int GetIconResId(int index)
        {
            return Icons[index % Icons.Length];
        }

        public override int GetItemPosition(Java.Lang.Object @object)
        {
            return PagerAdapter.PositionNone;
        }

        /// <summary>
        /// On the first call there is nothing to remove; later, the old fragments are removed and
        /// ExecutePendingTransactions runs the removal at once, before the pager is notified.
        /// </summary>
        public void SetFragments(List<Fragment> fragments)
        {
            if (this.fragments != null)
            {
                FragmentTransaction ft = fm.BeginTransaction();
                foreach (Fragment f in this.fragments)
                {
                    ft.Remove(f);
                }
                ft.Commit();
                ft = null;
                fm.ExecutePendingTransactions();
            }

            this.fragments = fragments;
            this.NotifyDataSetChanged();
        }

        private string GetFragmentName(int viewId, int index)
        {
            // For view id 5 and index 1 this gives android:switcher:5:1.
            return "android:switcher:" + viewId + ":" + index;
        }
    }
}
