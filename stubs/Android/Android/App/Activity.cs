// Stand-in for android.app.Activity (Mono.Android): the override slots the app uses, the content
// view, the options menu and the action bar; its lifecycle is driven by StandIn.Am.
using System;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android.App
{
    public class Activity : ContextThemeWrapper
    {
        internal Android.Content.Intent intent;
        internal View content, focus;
        internal bool resumed, finishing, menuDirty = true, homeEnabled, upEnabled;
        internal object resultTarget;
        internal int requestCode = -1, resultCode = (int)Result.Canceled, gen;
        internal Android.Content.Intent resultData;
        internal Android.Support.V4.App.FragmentManagerImpl fm;
        internal StandIn.Menu menu;
        internal string title, subtitle;
        ActionBar actionBar;
        Window window;

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnResume() { }

        /// <summary>A new intent for this instance (single top or single instance), before it resumes.</summary>
        protected virtual void OnNewIntent(Android.Content.Intent intent) { }

        /// <summary>
        /// OnCreate always gets null here, even for an instance that Recreate builds; on Android a
        /// recreated activity gets a non-null Bundle holding its saved state.
        /// </summary>
        internal void PerformCreate() => OnCreate(null);

        internal void PerformNewIntent(Android.Content.Intent i) => OnNewIntent(i);

        internal void PerformResume() => OnResume();

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>Back: the default calls OnBackPressed.</summary>
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // This calls OnBackPressed on key down; Android's Activity only starts tracking Back
            // on key down and calls OnBackPressed from OnKeyUp.
            if (keyCode != Keycode.Back) return false;
            OnBackPressed();
            return true;
        }

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        /// <summary>A visible ViewPager takes the swipe (and turns the page on a fling); else OnTouchEvent.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            // Only a shown ViewPager or OnTouchEvent sees the touch here; Android sends it through
            // the window's whole view hierarchy first, so other views' touch handling does not run
            // in this stub.
            var pager = content?.All().OfType<ViewPager>().FirstOrDefault(p => p.IsShown);
            if (pager == null) return OnTouchEvent(e);
            pager.Swipe(e);
            return true;
        }

        public void SetContentView(int layoutResID)
        {
            content = Inflater.Inflate(this, layoutResID, null, false);
            content.parent = null;
        }

        public T FindViewById<T>(int id) where T : View => content?.FindViewById<T>(id);

        public View FindViewById(int id) => FindViewById<View>(id);

        public void Finish() => Am.Finish(this);

        public void RunOnUiThread(Action action) => UiLoop.RunOnUi(action, gen);

        public void InvalidateOptionsMenu() => menuDirty = true;

        public ActionBar ActionBar => actionBar ??= new ActionBar.Impl(this);

        public Android.Content.Intent Intent { get => intent; set => intent = value; }

        /// <summary>Destroys this instance and creates a new one in its place, with Intent.</summary>
        public void Recreate() => Am.Recreate(this);

        public MenuInflater MenuInflater => new MenuInflater(this);

        public LayoutInflater LayoutInflater => new LayoutInflater.Impl(this);

        public Window Window => window ??= new Window.Impl();

        /// <summary>The focused view: the field last typed into or asked for focus, else the first shown EditText.</summary>
        public View CurrentFocus => focus != null && focus.IsShown && focus.Root == content ? focus : content?.All().OfType<EditText>().FirstOrDefault(v => v.IsShown);

        internal string TitleText => title ?? AppInfo.Text(GetType().GetCustomAttributes(typeof(ActivityAttribute), false).OfType<ActivityAttribute>().FirstOrDefault()?.Label) ?? AppInfo.Label;

        internal bool CreateMenu(StandIn.Menu m) => OnCreateOptionsMenu(m);

        internal bool SelectItem(StandIn.MenuItem item) => OnOptionsItemSelected(item);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    public class Application : ContextWrapper
    {
    }

    public abstract class Service : ContextWrapper
    {
        public virtual void OnStart(Android.Content.Intent intent, int startId) { }

        public virtual void OnDestroy() { }

        public abstract IBinder OnBind(Android.Content.Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    /// <summary>The native action bar; in the stand-in ActionBarSherlock's bar shows the same title.</summary>
    public abstract class ActionBar : Java.Lang.Object
    {
        readonly Activity a;

        ActionBar(Activity a) { this.a = a; }

        public string Title { get => a.TitleText; set => a.title = value; }

        public string Subtitle { get => a.subtitle; set => a.subtitle = value; }

        public void SetHomeButtonEnabled(bool enabled) => a.homeEnabled = enabled;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => a.upEnabled = showHomeAsUp;

        /// <summary>No tabs in the stand-in's bars: null.</summary>
        public Tab SelectedTab => null;

        public abstract class Tab : Java.Lang.Object
        {
            public abstract int Position { get; }
        }

        internal sealed class Impl : ActionBar { internal Impl(Activity a) : base(a) { } }
    }
}
