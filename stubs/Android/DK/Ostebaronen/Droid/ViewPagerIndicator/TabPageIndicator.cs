// Stand-in for the ViewPagerIndicator binding (DK.Ostebaronen.Droid.ViewPagerIndicator): a row of
// tabs, one per page of its ViewPager, titled by the adapter (or its icon); the device's
// "item ID N" picks tab N.
using System.Collections.Generic;
using System.Linq;
using Android.Support.V4.View;
using Android.Views;
using DK.Ostebaronen.Droid.ViewPagerIndicator.Interfaces;

namespace DK.Ostebaronen.Droid.ViewPagerIndicator
{
    public class TabPageIndicator : ViewGroup
    {
        internal ViewPager pager;
        internal List<string> tabs = new List<string>();

        public void SetViewPager(ViewPager view) => pager = view;

        public int CurrentItem { set => pager?.SetCurrent(value); }

        /// <summary>Tab labels are read in the layout pass, as the indicator does on a data change.</summary>
        internal override bool Layout()
        {
            var a = pager?.adapter;
            var now = a == null ? new List<string>() : Enumerable.Range(0, a.Count).Select(i =>
                a.Title(i) ?? (a is IIconPageAdapter icons ? "@drawable/" + StandIn.AppInfo.NameOf(icons.GetIconResId(i)) : "")).ToList();
            if (now.SequenceEqual(tabs)) return false;
            tabs = now;
            return true;
        }
    }
}

namespace DK.Ostebaronen.Droid.ViewPagerIndicator.Interfaces
{
    public interface IIconPageAdapter
    {
        int GetIconResId(int index);

        int Count { get; }
    }
}
