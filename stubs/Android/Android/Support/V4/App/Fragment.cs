// Stand-in for the Android Support v4 fragments (Xamarin.Android.Support.v4): Fragment,
// FragmentActivity, FragmentManager and transactions with the fragment lifecycle the app uses,
// child fragment managers, fragment option menus and activity results.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using StandIn;

namespace Android.Support.V4.App
{
    using View = global::Android.Views.View;

    public class Fragment : Java.Lang.Object
    {
        internal FragmentActivity activity;
        internal FragmentManagerImpl child;
        internal ViewGroup container;
        internal View view;
        internal string tag;
        internal int containerId;
        internal bool created, resumed, detached, menuVisible = true;
        bool hasMenu;

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnCreate(Bundle savedInstanceState) { }

        public virtual void OnActivityCreated(Bundle savedInstanceState) { }

        public virtual void OnResume() { }

        public virtual void OnDestroyView() { }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }

        public FragmentActivity Activity => activity;

        /// <summary>
        /// Throws InvalidOperationException, where the support library throws
        /// IllegalStateException.
        /// </summary>
        public Resources Resources => activity != null ? activity.Resources : throw new InvalidOperationException("Fragment " + GetType().Name + " not attached to Activity");

        /// <summary>
        /// Only stored. Nothing in this stub reads it, while the support library keeps such a
        /// fragment when the activity is re-created.
        /// </summary>
        public bool RetainInstance { get; set; }

        public bool HasOptionsMenu
        {
            get => hasMenu;
            set
            {
                hasMenu = value;
                if (activity != null) activity.menuDirty = true;
            }
        }

        public FragmentManager ChildFragmentManager => child ??= new FragmentManagerImpl(activity, this);

        public View View => view;

        public void StartActivity(Intent intent) => Attached().StartActivity(intent);

        /// <summary>The result comes back to this fragment's OnActivityResult.</summary>
        public void StartActivityForResult(Intent intent, int requestCode) => Am.Start(Attached(), intent, requestCode, this);

        FragmentActivity Attached() => activity ?? throw new InvalidOperationException("Fragment " + GetType().Name + " not attached to Activity");
    }

    public class FragmentActivity : global::Android.App.Activity
    {
        public FragmentManager SupportFragmentManager => fm ??= new FragmentManagerImpl(this, null);
    }

    public abstract class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager() { }

        public abstract FragmentTransaction BeginTransaction();

        public abstract bool ExecutePendingTransactions();

        /// <summary>The fragments added (null before any), as the support library of the app's time gives them.</summary>
        public abstract IList<Fragment> Fragments { get; }
    }

    public abstract class FragmentTransaction : Java.Lang.Object
    {
        internal FragmentTransaction() { }

        public abstract FragmentTransaction Remove(Fragment fragment);

        public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment);

        public abstract int Commit();
    }

    internal sealed class FragmentManagerImpl : FragmentManager
    {
        readonly global::Android.App.Activity host;
        readonly Fragment parent;
        readonly List<Fragment> added = new List<Fragment>();
        readonly List<List<Action>> pending = new List<List<Action>>();
        int commits;

        internal FragmentManagerImpl(global::Android.App.Activity host, Fragment parent)
        {
            // Throws InvalidOperationException, where the support library throws
            // IllegalStateException.
            this.host = host ?? throw new InvalidOperationException("Fragment has not been attached yet.");
            this.parent = parent;
        }

        public override FragmentTransaction BeginTransaction() => new Transaction(this);

        public override bool ExecutePendingTransactions()
        {
            bool any = pending.Count > 0;
            while (pending.Count > 0)
            {
                var ops = pending[0];
                pending.RemoveAt(0);
                foreach (var op in ops) op();
            }
            return any;
        }

        public override IList<Fragment> Fragments => added.Count == 0 ? null : added.ToList();

        bool HostCreated => parent == null || parent.view != null;

        bool HostResumed => parent == null ? host.resumed : parent.resumed;

        internal Fragment FindByTag(string tag) => added.FirstOrDefault(f => f.tag == tag);

        internal void Add(Fragment f, ViewGroup container, string tag)
        {
            if (f.activity != null && added.Contains(f)) throw new InvalidOperationException("Fragment already added: " + f.GetType().Name);
            f.activity = host as FragmentActivity;
            f.container = container;
            f.tag = tag;
            f.detached = false;
            added.Add(f);
            host.menuDirty = true;
            MoveUp(f);
        }

        /// <summary>
        /// Only OnCreate, OnCreateView with OnActivityCreated, and OnResume are called, each with a
        /// null saved state. The support library also calls OnAttach, OnStart, OnPause, OnStop,
        /// OnDestroy and OnDetach, and none of these run in this stub.
        /// </summary>
        void MoveUp(Fragment f)
        {
            if (!f.created)
            {
                f.created = true;
                f.OnCreate(null);
            }
            if (f.view == null && !f.detached && HostCreated)
            {
                f.view = f.OnCreateView(new LayoutInflater.Impl(host), f.container, null);
                if (f.view != null) f.container?.AddView(f.view);
                f.OnActivityCreated(null);
            }
            if (!f.resumed && !f.detached && HostResumed)
            {
                f.resumed = true;
                f.OnResume();
                f.child?.Resume();
            }
        }

        internal void Remove(Fragment f)
        {
            TearDown(f);
            added.Remove(f);
            f.activity = null;
            host.menuDirty = true;
        }

        internal void Detach(Fragment f)
        {
            TearDown(f);
            f.detached = true;
            host.menuDirty = true;
        }

        internal void Attach(Fragment f, ViewGroup container)
        {
            f.detached = false;
            f.container = container;
            host.menuDirty = true;
            MoveUp(f);
        }

        void TearDown(Fragment f)
        {
            f.resumed = false;
            if (f.view == null) return;
            f.child?.TearDownAll();
            f.OnDestroyView();
            f.container?.RemoveView(f.view);
            f.view = null;
        }

        internal void TearDownAll()
        {
            foreach (var f in added.ToList()) TearDown(f);
        }

        internal void Resume()
        {
            foreach (var f in added.ToList()) MoveUp(f);
        }

        internal void Pause()
        {
            foreach (var f in added)
            {
                f.resumed = false;
                f.child?.Pause();
            }
        }

        /// <summary>Fragments that add to the options menu, children after their parent.</summary>
        internal IEnumerable<Fragment> MenuFragments()
        {
            foreach (var f in added.Where(f => !f.detached && f.view != null).ToList())
            {
                if (f.HasOptionsMenu && f.menuVisible) yield return f;
                if (f.child != null) foreach (var c in f.child.MenuFragments()) yield return c;
            }
        }

        sealed class Transaction : FragmentTransaction
        {
            readonly FragmentManagerImpl fm;
            readonly List<Action> ops = new List<Action>();
            bool committed;

            internal Transaction(FragmentManagerImpl fm) { this.fm = fm; }

            public override FragmentTransaction Remove(Fragment fragment)
            {
                ops.Add(() => fm.Remove(fragment));
                return this;
            }

            public override FragmentTransaction Replace(int containerViewId, Fragment fragment)
            {
                ops.Add(() =>
                {
                    var root = fm.parent == null ? fm.host.content : fm.parent.view;
                    var container = root?.FindViewById<View>(containerViewId) as ViewGroup
                        ?? throw new ArgumentException($"No view found for id 0x{containerViewId:x} ({AppInfo.NameOf(containerViewId)}) for fragment {fragment?.GetType().Name}");
                    foreach (var old in fm.added.Where(f => f.containerId == containerViewId).ToList()) fm.Remove(old);
                    fragment.containerId = containerViewId;
                    fm.Add(fragment, container, null);
                });
                return this;
            }

            /// <summary>Runs on the UI thread after the current work, or at ExecutePendingTransactions.</summary>
            public override int Commit()
            {
                if (committed) throw new InvalidOperationException("commit already called");
                committed = true;
                fm.pending.Add(ops);
                UiLoop.Post(() => fm.ExecutePendingTransactions());
                // Returns a running count of commits, where the support library returns a negative
                // number for a transaction that was not added to the back stack.
                return ++fm.commits;
            }
        }
    }

    /// <summary>Pages are fragments kept in the manager, tagged "android:switcher:pagerId:position"; gone pages are detached.</summary>
    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManagerImpl fm;

        public FragmentPagerAdapter(FragmentManager fm) { this.fm = (FragmentManagerImpl)fm; }

        public abstract Fragment GetItem(int position);

        internal override Java.Lang.Object Instantiate(ViewGroup pager, int position)
        {
            string tag = "android:switcher:" + pager.id + ":" + position;
            var f = fm.FindByTag(tag);
            // Attach, Add and the Detach in Destroy take effect at once here, where the support
            // adapter collects them into one transaction that it commits in finishUpdate.
            if (f != null) fm.Attach(f, pager);
            else fm.Add(f = GetItem(position), pager, tag);
            return f;
        }

        internal override void Destroy(int position, Java.Lang.Object page) => fm.Detach((Fragment)page);
    }

    /// <summary>Pages are made by GetItem each time they are needed; gone pages are removed.</summary>
    public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManagerImpl fm;

        public FragmentStatePagerAdapter(FragmentManager fm) { this.fm = (FragmentManagerImpl)fm; }

        public abstract Fragment GetItem(int position);

        internal override Java.Lang.Object Instantiate(ViewGroup pager, int position)
        {
            // GetItem makes a new fragment on every call, and no saved state is kept for removed
            // pages. The support adapter reuses a live fragment at that position and restores the
            // saved state of a removed page.
            var f = GetItem(position);
            fm.Add(f, pager, null);
            return f;
        }

        internal override void Destroy(int position, Java.Lang.Object page) => fm.Remove((Fragment)page);
    }

    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            string title, text;
            int icon, max, progress;
            bool indeterminate;

            /// <summary>
            /// The context is ignored, and Build gives the notification a time of 0, where the
            /// support builder sets the time to the moment the builder was made.
            /// </summary>
            public Builder(Context context) { }

            /// <summary>A new notification with the builder's current fields.</summary>
            public global::Android.App.Notification Build() =>
                new global::Android.App.Notification(icon, text, 0) { title = title, text = text, max = max, progress = progress, indeterminate = indeterminate };

            public Builder SetProgress(int max, int progress, bool indeterminate)
            {
                this.max = max;
                this.progress = progress;
                this.indeterminate = indeterminate;
                return this;
            }

            public Builder SetContentTitle(string title) { this.title = title; return this; }

            public Builder SetContentText(string text) { this.text = text; return this; }

            public Builder SetSmallIcon(int icon) { this.icon = icon; return this; }

            /// <summary>
            /// The colour and timings are ignored in this stub, while the support builder stores
            /// them as the notification's lights.
            /// </summary>
            public Builder SetLights(int argb, int onMs, int offMs) => this;
        }
    }

    /// <summary>Only named by an alias in the app.</summary>
    public class ActivityCompat : Java.Lang.Object
    {
        ActivityCompat() { }
    }
}
