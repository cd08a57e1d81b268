// Stand-in for android.widget AdapterView, ListView, GridView, Spinner and the adapters
// (Mono.Android): rows are made by the adapter's GetView in the layout pass; item click and
// selection events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;
using StandIn;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        internal BaseAdapter adapter;
        internal List<View> rows = new List<View>();
        internal int selected = -1;
        bool dirty;
        int fired = -1;

        public Java.Lang.Object SelectedItem => adapter != null && selected >= 0 && selected < adapter.Count ? adapter.GetItem(selected) : null;

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        internal void SetAdapter(BaseAdapter a)
        {
            adapter = a;
            rows = new List<View>();
            dirty = true;
            if (!(this is Spinner)) return;
            selected = a != null && a.Count > 0 ? 0 : -1;
            fired = -1;
            UiLoop.Post(Selected);
        }

        internal override IEnumerable<View> Kids => rows;

        internal override bool Layout()
        {
            if (!dirty || adapter == null) return false;
            dirty = false;
            // Every row is made at once with a null convertView; Android makes only the rows on
            // screen and passes recycled rows back in.
            rows = Enumerable.Range(0, adapter.Count).Select(i => adapter.GetView(i, null, this)).ToList();
            foreach (var r in rows) if (r != null) r.parent = this;
            return true;
        }

        internal void Click(int position) => ItemClick?.Invoke(this, new ItemClickEventArgs(position));

        internal void Select(int position)
        {
            selected = position;
            Selected();
        }

        /// <summary>ItemSelected fires when the selection changes (and for the first item once an adapter is set).</summary>
        void Selected()
        {
            if (selected < 0 || selected == fired) return;
            fired = selected;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(selected));
        }

        public class ItemClickEventArgs : EventArgs
        {
            internal ItemClickEventArgs(int position) { Position = position; }

            public int Position { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            internal ItemSelectedEventArgs(int position) { Position = position; }

            public int Position { get; }
        }
    }

    public class ListView : AdapterView
    {
        public IListAdapter Adapter { get => adapter; set => SetAdapter((BaseAdapter)value); }
    }

    public class GridView : AdapterView
    {
        public IListAdapter Adapter { get => adapter; set => SetAdapter((BaseAdapter)value); }
    }

    public class Spinner : AdapterView
    {
        public ISpinnerAdapter Adapter { get => adapter; set => SetAdapter((BaseAdapter)value); }
    }

    public interface IListAdapter : IJavaObject
    {
    }

    public interface ISpinnerAdapter : IJavaObject
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        public abstract int Count { get; }

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        internal virtual Java.Lang.Object GetItem(int position) => null;
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        internal override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object ?? new Item(this[position]);
    }

    /// <summary>Rows are TextViews (the layout given, or the framework's simple item) showing each item's text.</summary>
    public class ArrayAdapter : BaseAdapter
    {
        readonly Context context;
        readonly int resource;
        readonly IList items;
        int dropDownResource;

        internal ArrayAdapter(Context context, int resource, IList items)
        {
            this.context = context;
            this.resource = resource;
            this.items = items;
        }

        public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId) =>
            new ArrayAdapter(context, textViewResId, context.Resources.GetStringArray(textArrayResId));

        /// <summary>
        /// The stored resource is never read here; Android inflates a Spinner's drop-down rows from
        /// it.
        /// </summary>
        public void SetDropDownViewResource(int resource) => dropDownResource = resource;

        public override int Count => items.Count;

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var v = convertView ?? Inflater.Inflate(context, resource, null, false);
            if (!(v is TextView t)) throw new InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
            t.Text = items[position]?.ToString();
            return v;
        }

        internal override Java.Lang.Object GetItem(int position) => items[position] as Java.Lang.Object ?? new Item(items[position]);
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, (IList)objects) { }
    }
}
