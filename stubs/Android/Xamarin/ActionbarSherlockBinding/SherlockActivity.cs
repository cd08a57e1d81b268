// Stand-in for the ActionBarSherlock binding (Xamarin.ActionbarSherlockBinding): SherlockActivity
// with its own menu types and SupportActionBar, which shares the activity's bar with ActionBar.
namespace Xamarin.ActionbarSherlockBinding.App
{
    public class SherlockActivity : global::Android.App.Activity
    {
        ActionBar bar;

        public virtual bool OnOptionsItemSelected(Views.IMenuItem item) => false;

        public virtual bool OnCreateOptionsMenu(Views.IMenu menu) => true;

        public ActionBar SupportActionBar => bar ??= new ActionBar.Impl(this);

        public Views.MenuInflater SupportMenuInflater => new Views.MenuInflater.Impl(this);

        /// <summary>Final in ActionBarSherlock: the menu goes to the Sherlock overloads.</summary>
        public sealed override bool OnCreateOptionsMenu(global::Android.Views.IMenu menu) => OnCreateOptionsMenu((Views.IMenu)menu);

        public sealed override bool OnOptionsItemSelected(global::Android.Views.IMenuItem item) => OnOptionsItemSelected((Views.IMenuItem)item);
    }

    public abstract class ActionBar : global::Java.Lang.Object
    {
        readonly global::Android.App.ActionBar bar;

        ActionBar(global::Android.App.Activity a) { bar = a.ActionBar; }

        public string Title { get => bar.Title; set => bar.Title = value; }

        public string Subtitle { get => bar.Subtitle; set => bar.Subtitle = value; }

        public void SetHomeButtonEnabled(bool enabled) => bar.SetHomeButtonEnabled(enabled);

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => bar.SetDisplayHomeAsUpEnabled(showHomeAsUp);

        internal sealed class Impl : ActionBar { internal Impl(global::Android.App.Activity a) : base(a) { } }
    }
}

namespace Xamarin.ActionbarSherlockBinding.Views
{
    public interface IMenu : global::Android.Runtime.IJavaObject
    {
    }

    public interface IMenuItem : global::Android.Runtime.IJavaObject
    {
        int ItemId { get; }
    }

    public abstract class MenuInflater : global::Java.Lang.Object
    {
        readonly global::Android.Content.Context context;

        MenuInflater(global::Android.Content.Context context) { this.context = context; }

        public void Inflate(int menuRes, IMenu menu) => global::StandIn.Inflater.InflateMenu(context, menuRes, (global::StandIn.Menu)menu);

        internal sealed class Impl : MenuInflater { internal Impl(global::Android.Content.Context c) : base(c) { } }
    }
}
