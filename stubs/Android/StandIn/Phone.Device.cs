// The stand-in phone's controls, for the device program (stubs/Device) and the tests: load and
// launch the app, the user's taps and keys, time passing, and the screen. Not an Android API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Support.V4.View;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using DK.Ostebaronen.Droid.ViewPagerIndicator;

namespace StandIn
{
    public static partial class Phone
    {
        /// <summary>Ends the app process and clears the phone's state and settings (not its data folder).</summary>
        public static void Reset()
        {
            Am.End(null);
            Am.Ended = null;
            lock (Am.Toasts) Am.Toasts.Clear();
            lock (Am.Shade) Am.Shade.Clear();
            UrlImageViewHelper.ImageViewUrlExtensions.Clear();
            lock (log) log.Clear();
            DataDir = "phone-data";
            NetworkOn = true;
            LocaleCountry = "TW";
            Imei = "356938035643809";
            InstalledPackages.Clear();
            PushTags.Clear();
            JPush.PushService.Reset();
        }

        /// <summary>Installs the app: its assembly holds the generated Resource class, the resources and the manifest.</summary>
        public static void LoadApp(Assembly app) => AppInfo.Load(app);

        /// <summary>The app's label, package and version from its manifest.</summary>
        public static string AppLabel => AppInfo.Label;

        /// <summary>
        /// Runs one user command on the calling thread, which is the app's UI thread while it runs:
        /// pending work first, then the command, then everything it set going that is due now
        /// (posts, layout, the phone's own page and image loads).
        /// </summary>
        public static void Run(Action command)
        {
            var old = SynchronizationContext.Current;
            UiLoop.Owner = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            try
            {
                Settle();
                command();
                Settle();
            }
            finally { SynchronizationContext.SetSynchronizationContext(old); }
        }

        static void Settle()
        {
            long end = UiLoop.Now + 30000;
            for (int n = 0; n < 1000; n++)
            {
                UiLoop.RunDue();
                Layout();
                if (UiLoop.NextDue <= UiLoop.Now) continue;
                if (Io.Pending == 0 || UiLoop.Now > end) return;
                UiLoop.WaitForWork(UiLoop.Now + 50);
            }
        }

        /// <summary>Android's layout pass on the screen's views: adapter rows, pager pages, the options menu.</summary>
        static void Layout()
        {
            for (int i = 0; i < 20; i++)
            {
                var a = Am.Top;
                if (a == null || a is Outside || !Am.Alive) return;
                bool changed = false;
                if (a.content != null) UiLoop.Guard(() => changed = a.content.LayoutTree());
                if (a.resumed && a.menuDirty && Am.Alive)
                {
                    a.menuDirty = false;
                    changed = true;
                    UiLoop.Guard(() => Am.BuildMenu(a));
                }
                if (!changed) return;
            }
        }

        /// <summary>Lets time pass: posted, delayed and background work runs for the given seconds.</summary>
        public static void Wait(double seconds)
        {
            long end = UiLoop.Now + (long)(seconds * 1000);
            while (UiLoop.Now < end)
            {
                UiLoop.RunDue();
                Layout();
                UiLoop.WaitForWork(end);
            }
            Settle();
        }

        public static string Screen() => StandIn.Screen.Render();

        public static string Notifications() => StandIn.Screen.Notifications();

        /// <summary>Tap on the app's icon: starts the launcher activity unless the app is on screen.</summary>
        public static void Launch() => Am.LaunchApp();

        /// <summary>Ends the app's process (as when the phone is switched off).</summary>
        public static void Quit() => Am.End("the phone was switched off");

        static Activity Screen0() => Am.Top is Activity a && !(a is Outside) && Am.Alive ? a : throw new UserError("no app screen is shown");

        static IEnumerable<View> Visible(View v)
        {
            if (v == null || v.Visibility != ViewStates.Visible) yield break;
            yield return v;
            var kids = v is AdapterView av ? av.rows : v is ViewPager p ? new List<View> { p.CurrentPage() } : (v as ViewGroup)?.children.ToList() ?? new List<View>();
            foreach (var c in kids) foreach (var x in Visible(c)) yield return x;
        }

        static T Find<T>(string id) where T : View
        {
            int n = AppInfo.IdOf("id", id);
            var v = Visible(Screen0().content).FirstOrDefault(x => x.id == n && n != 0) ?? throw new UserError("no view '" + id + "' on screen");
            return v as T ?? throw new UserError("'" + id + "' is a " + v.TypeName + ", not a " + typeof(T).Name);
        }

        public static void Tap(string id)
        {
            var v = Find<View>(id);
            UiLoop.Post(v.Tap);
        }

        /// <summary>Types text into a field, replacing its text; a trailing "\n" (backslash n) presses the keyboard's action key.</summary>
        public static void Type(string id, string text)
        {
            var v = Find<TextView>(id);
            bool enter = text.EndsWith("\\n");
            if (enter) text = text.Substring(0, text.Length - 2);
            UiLoop.Post(() =>
            {
                Am.Top.focus = v;
                v.Text = text;
                if (enter) v.Editor(v.imeAction);
            });
        }

        /// <summary>Taps row n of a list or grid, picks item n of a spinner, or tab n of a page indicator or pager, or taps child n of a layout (views added without an id).</summary>
        public static void Item(string id, int n)
        {
            var v = Find<View>(id);
            int count = v is AdapterView av ? av.rows.Count : v is TabPageIndicator ti ? ti.tabs.Count : v is ViewPager p ? p.adapter?.Count ?? 0 : v is ViewGroup g ? g.children.Count : -1;
            if (count < 0) throw new UserError("'" + id + "' has no rows or tabs");
            if (n < 0 || n >= count) throw new UserError("'" + id + "' has no row " + n + " (it has " + count + ")");
            if (v is Spinner s) UiLoop.Post(() => s.Select(n));
            else if (v is AdapterView list) UiLoop.Post(() => list.Click(n));
            else if (v is TabPageIndicator ind) UiLoop.Post(() => ind.pager?.SetCurrent(n));
            else if (v is ViewPager pager) UiLoop.Post(() => pager.SetCurrent(n));
            else UiLoop.Post(((ViewGroup)v).children[n].Tap);
        }

        public static void Menu(string id)
        {
            var a = Screen0();
            MenuItem item;
            if (id == "home")
            {
                if (!a.homeEnabled && !a.upEnabled) throw new UserError("the action bar's home is not enabled");
                item = new MenuItem { ItemId = Android.Resource.Id.Home, Title = "home" };
            }
            else item = a.menu?.Items.FirstOrDefault(i => i.ItemId != 0 && i.ItemId == AppInfo.IdOf("id", id)) ?? throw new UserError("no menu item '" + id + "'");
            UiLoop.Post(() => a.SelectItem(item));
        }

        public static void Search(string id, string text)
        {
            var a = Screen0();
            int n = AppInfo.IdOf("id", id);
            var sv = a.menu?.Items.FirstOrDefault(i => i.ItemId == n && n != 0)?.ActionView as SearchView ?? Find<SearchView>(id);
            UiLoop.Post(() => sv.SetQuery(text, true));
        }

        public static void Back()
        {
            var d = Am.TopDialog;
            if (d != null) { if (d.cancelable) Am.Dialogs.Remove(d); return; }
            var a = Am.Top ?? throw new UserError("no activity on screen");
            UiLoop.Post(() => a.OnKeyDown(Keycode.Back, new KeyEvent()));
        }

        public static void Dialog(string label)
        {
            var d = Am.TopDialog as AlertDialog ?? throw new UserError("no dialog is open");
            var b = d.buttons.FirstOrDefault(x => x.text == label) ?? d.buttons.FirstOrDefault(x => string.Equals(x.text, label, StringComparison.OrdinalIgnoreCase))
                ?? throw new UserError("the dialog has no button '" + label + "'");
            UiLoop.Post(() =>
            {
                Am.Dialogs.Remove(d);
                b.handler?.Invoke(d, new DialogClickEventArgs(b.which));
            });
        }

        /// <summary>A swipe across the screen: left moves from right to left.</summary>
        public static void Fling(bool left)
        {
            var a = Screen0();
            float x0 = left ? 600 : 100, x1 = left ? 100 : 600;
            long t = UiLoop.Now;
            UiLoop.Post(() =>
            {
                a.DispatchTouchEvent(new MotionEvent(0, x0, 400, t));
                a.DispatchTouchEvent(new MotionEvent(2, (x0 + x1) / 2, 400, t + 50));
                a.DispatchTouchEvent(new MotionEvent(1, x1, 400, t + 100));
            });
        }

        /// <summary>The outside app on top (scanner, camera...) finishes with RESULT_OK and these extras, or RESULT_CANCELED.</summary>
        public static void Result(bool ok, IDictionary<string, string> extras) => Am.Answer(ok, extras ?? new Dictionary<string, string>());

        public static void Install(string package)
        {
            InstalledPackages.Add(package);
            Log("package installed: " + package);
        }

        /// <summary>Taps notification n of the shade.</summary>
        public static void Open(int n)
        {
            (int id, Notification note) x;
            lock (Am.Shade)
            {
                if (n < 0 || n >= Am.Shade.Count) throw new UserError("no notification " + n);
                x = Am.Shade[n];
                if (x.note.push != null || (x.note.Flags & NotificationFlags.AutoCancel) != 0) Am.Shade.RemoveAt(n);
            }
            if (x.note.push != null)
            {
                Am.Ensure();
                var open = new Intent(PushOpened);
                open.extras = new Android.OS.Bundle(x.note.push);
                Am.Broadcast(open);
            }
        }
    }
}
