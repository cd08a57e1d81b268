/*
 * Shows the tab titles passed in by the caller; pages 0 and 1 both show a ProductHotFragment, and
 * any other index gives null.
 */
using System;
using Android.Content.Res;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.OS;
using Android.Views;
using Android.Widget;
using CydaTec.Fragments;
using Java.Lang;

namespace CydaTec.Adapters
{
    class ProductAdapter : FragmentPagerAdapter
    {
        /// <summary>
        /// Static and not set in this class; shared by all instances.
        /// </summary>
        public static Resources res;

        /// <summary>
        /// Holds the caller's array itself, not a copy; Count reads its length, so productTabs must
        /// not be null.
        /// </summary>
        private string[] Content = null;

        public ProductAdapter(FragmentManager fm, string[] productTabs)
            : base(fm)
        {
            try
            {
                Content = productTabs;
            }
            catch (System.Exception e)
            {
                string msg = e.Message;
            }
        }

        public override int Count
        {
            get { return Content.Length; }
        }

        public override Fragment GetItem(int index)
        {
            switch (index)
            {
                case 0:
                    return new ProductHotFragment();
                case 1:
                    return new ProductHotFragment();
                default:
                    return null;
            }
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            // Modulo keeps the position inside the array; titles are upper-cased.
            return new Java.Lang.String(Content[position % Content.Length].ToUpper());
        }
    }
}
