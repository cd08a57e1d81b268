// Stand-in for the Android Support v4 ViewPager and PagerAdapter (Xamarin.Android.Support.v4):
// pages are made by the adapter in the layout pass (the current one and OffscreenPageLimit on each
// side); a swipe or the page indicator turns the page.
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace Android.Support.V4.View
{
    using View = global::Android.Views.View;

    public class ViewPager : ViewGroup
    {
        internal PagerAdapter adapter;
        internal int current;
        readonly SortedDictionary<int, Java.Lang.Object> pages = new SortedDictionary<int, Java.Lang.Object>();
        int limit = 1;

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                foreach (var p in pages.ToList()) adapter.Destroy(p.Key, p.Value);
                pages.Clear();
                if (adapter != null) adapter.pager = null;
                adapter = value;
                current = 0;
                if (value != null) value.pager = this;
            }
        }

        public int OffscreenPageLimit { get => limit; set => limit = System.Math.Max(1, value); }

        internal View CurrentPage() => pages.TryGetValue(current, out var p) ? (p as App.Fragment)?.view ?? p as View : null;

        internal void SetCurrent(int position)
        {
            current = position;
            MenuChanged();
        }

        internal void Swipe(MotionEvent e)
        {
            if (e.action == 0) downX = e.x;
            else if (e.action == 1 && adapter != null && System.Math.Abs(e.x - downX) > 100)
                SetCurrent(System.Math.Clamp(current + (e.x < downX ? 1 : -1), 0, System.Math.Max(0, adapter.Count - 1)));
        }

        float downX;

        /// <summary>PagerAdapter.NotifyDataSetChanged: pages whose position is now PositionNone are destroyed.</summary>
        internal void DataSetChanged()
        {
            // Positions other than PositionNone are ignored here, so a page reported at a new
            // index keeps its old slot and the current item stays the same. The support ViewPager
            // moves such pages and adjusts the current item.
            foreach (var p in pages.ToList())
                if (adapter.GetItemPosition(p.Value) == PagerAdapter.PositionNone)
                {
                    adapter.Destroy(p.Key, p.Value);
                    pages.Remove(p.Key);
                }
        }

        internal override bool Layout()
        {
            if (adapter == null) return false;
            int n = adapter.Count;
            current = System.Math.Clamp(current, 0, System.Math.Max(0, n - 1));
            int lo = current - limit, hi = current + limit;
            bool changed = false;
            foreach (var p in pages.ToList())
                if (p.Key < lo || p.Key > hi || p.Key >= n)
                {
                    adapter.Destroy(p.Key, p.Value);
                    pages.Remove(p.Key);
                    changed = true;
                }
            foreach (int i in new[] { current }.Concat(Enumerable.Range(lo, hi - lo + 1)).Where(i => i >= 0 && i < n).Distinct())
                if (!pages.ContainsKey(i))
                {
                    pages[i] = adapter.Instantiate(this, i);
                    changed = true;
                }
            if (changed) MenuChanged();
            return changed;
        }

        /// <summary>Only the current page's fragment adds to the options menu.</summary>
        void MenuChanged()
        {
            foreach (var p in pages)
                if (p.Value is App.Fragment f) f.menuVisible = p.Key == current;
            if (context is global::Android.App.Activity a) a.menuDirty = true;
        }
    }

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionNone = -2;

        internal ViewPager pager;

        public abstract int Count { get; }

        public virtual int GetItemPosition(Java.Lang.Object @object) => -1;

        public void NotifyDataSetChanged() => pager?.DataSetChanged();

        internal abstract Java.Lang.Object Instantiate(ViewGroup pager, int position);

        internal abstract void Destroy(int position, Java.Lang.Object page);

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        internal string Title(int position) => GetPageTitleFormatted(position)?.ToString();
    }
}
