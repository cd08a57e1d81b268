// Stand-in for android.view.View and ViewGroup (Mono.Android): a view tree that the stand-in's
// inflater builds, FindViewById, visibility, enabled, click, focus, and the layout pass.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        internal Context context;
        internal int id;
        internal ViewGroup parent;

        public ViewStates Visibility { get; set; }

        public bool Enabled { get; set; } = true;

        /// <summary>
        /// This is always the same token, even for a view that is not attached to a window; Android
        /// gives null in that case.
        /// </summary>
        public IBinder WindowToken => Android.OS.WindowToken.Instance;

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public event EventHandler Click;

        /// <summary>
        /// The colour is ignored here; Android paints the view's background with it.
        /// </summary>
        public void SetBackgroundColor(Color color) { }

        public void SetBackgroundDrawable(Drawable d) { }

        /// <summary>
        /// This always returns true and takes focus even for a view that is hidden or not
        /// focusable; Android returns false for those.
        /// </summary>
        public bool RequestFocus()
        {
            if (context is Android.App.Activity a) a.focus = this;
            return true;
        }

        /// <summary>This view or the first view below it (depth first) with the id; null when none.</summary>
        public T FindViewById<T>(int id) where T : View => (T)All().FirstOrDefault(v => v.id == id && id != 0);

        internal IEnumerable<View> All()
        {
            yield return this;
            foreach (var k in Kids.ToList())
                foreach (var v in k.All()) yield return v;
        }

        internal virtual IEnumerable<View> Kids => Enumerable.Empty<View>();

        internal virtual string TypeName => GetType().Name;

        internal bool IsShown => Visibility == ViewStates.Visible && (parent == null || parent.IsShown);

        internal View Root => parent == null ? this : parent.Root;

        /// <summary>The device's tap: a disabled view ignores it.</summary>
        internal virtual void Tap()
        {
            if (Enabled) Click?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Android's layout pass over views that are not gone; true when it built rows or pages.</summary>
        internal bool LayoutTree()
        {
            if (Visibility == ViewStates.Gone) return false;
            bool changed = Layout();
            foreach (var k in Kids.ToList()) changed |= k.LayoutTree();
            return changed;
        }

        internal virtual bool Layout() => false;
    }

    public abstract class ViewGroup : View
    {
        internal readonly List<View> children = new List<View>();

        public void AddView(View child)
        {
            if (child.parent != null) throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.parent = this;
            children.Add(child);
        }

        public void RemoveAllViews()
        {
            foreach (var c in children) c.parent = null;
            children.Clear();
        }

        internal void RemoveView(View child)
        {
            if (children.Remove(child)) child.parent = null;
        }

        internal override IEnumerable<View> Kids => children;

        public class LayoutParams : Java.Lang.Object
        {
            public const int WrapContent = -2;

            internal readonly int width, height;

            public LayoutParams(int width, int height) { this.width = width; this.height = height; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int RightMargin { get; set; }
        }
    }

    public class ContextThemeWrapper : ContextWrapper
    {
    }

    public abstract class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        LayoutInflater(Context context) { this.context = context; }

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>Builds the layout's views; with a root and attachToRoot it adds them to root and returns root.</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => StandIn.Inflater.Inflate(context, resource, root, attachToRoot);

        internal sealed class Impl : LayoutInflater { internal Impl(Context c) : base(c) { } }
    }

    public class MenuInflater : Java.Lang.Object
    {
        readonly Context context;

        internal MenuInflater(Context context) { this.context = context; }

        public void Inflate(int menuRes, IMenu menu) => StandIn.Inflater.InflateMenu(context, menuRes, (StandIn.Menu)menu);
    }

    public interface IMenu : Android.Runtime.IJavaObject
    {
        IMenuItem FindItem(int id);
    }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }

        View ActionView { get; }
    }

    public abstract class Window : Java.Lang.Object
    {
        internal SoftInput mode;

        public void SetSoftInputMode(SoftInput mode) => this.mode = mode;

        internal sealed class Impl : Window { }
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 0x10,
        AdjustPan = 0x20,
    }

    public enum Keycode
    {
        Back = 4,
    }

    public class KeyEvent : Java.Lang.Object
    {
        internal KeyEvent() { }
    }
}
