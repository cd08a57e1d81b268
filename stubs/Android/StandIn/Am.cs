// Stand-in for Android's activity manager and the app's process: the back stack with the launch
// flags and modes the app uses, activity results, outside apps, started services, broadcasts to the
// manifest's receivers, dialogs, toasts, the notification shade, system services, and the end of
// the process (Process.KillProcess or a crash).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Telephony;
using Android.Views;
using Android.Views.InputMethods;
using Fragment = Android.Support.V4.App.Fragment;

namespace StandIn
{
    /// <summary>An activity of another app (browser, store, camera, scanner...) that the app started.</summary>
    internal sealed class Outside : Activity
    {
        internal readonly string Kind;
        internal Outside(string kind) { Kind = kind; }
    }

    internal sealed class ActivityNotFoundException : Exception
    {
        internal ActivityNotFoundException(string message) : base(message) { }
    }

    internal static class Am
    {
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly Dictionary<Type, Service> Services = new Dictionary<Type, Service>();
        internal static readonly List<Dialog> Dialogs = new List<Dialog>();
        internal static readonly List<string> Toasts = new List<string>();
        internal static readonly List<(int id, Notification n)> Shade = new List<(int, Notification)>();
        internal static bool Alive;
        internal static int Generation;
        internal static string Ended;
        static Application app;
        static int startIds;

        internal static Context AppContext => app ??= new Application();
        internal static Activity Top => Stack.LastOrDefault(a => !a.finishing);

        internal static void Ensure()
        {
            if (!Alive) { Alive = true; Ended = null; }
        }

        /// <summary>App code that runs on the UI thread after its process ended is unwound.</summary>
        internal static void Check()
        {
            if (!Alive && UiLoop.IsUiThread) throw new ProcessEnd();
        }

        internal static void End(string reason)
        {
            Alive = false;
            Generation++;
            Ended = reason;
            UiLoop.Clear();
            foreach (var s in Services.Values.ToList())
                try { s.OnDestroy(); } catch (Exception) { }
            Services.Clear();
            Android.Database.Sqlite.SQLiteOpenHelper.CloseAll();
            Android.Preferences.SharedPreferencesFile.Forget();
            Stack.Clear();
            Dialogs.Clear();
            app = null;
        }

        internal static void Crash(Exception e)
        {
            while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null) e = e.InnerException;
            Phone.Log("E/AndroidRuntime: FATAL EXCEPTION: main " + e);
            End(AppInfo.Label + " has stopped: " + e.GetType().FullName + ": " + e.Message);
        }

        internal static void KillProcess()
        {
            End("closed by Process.KillProcess");
            if (UiLoop.IsUiThread) throw new ProcessEnd();
        }

        // ---- activities ----

        internal static void Start(Context from, Intent intent, int requestCode, Fragment fragment)
        {
            Check();
            var caller = from as Activity;
            if (caller == null && (intent.flags & ActivityFlags.NewTask) == 0)
                throw new InvalidOperationException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            string kind = intent.component == null ? OutsideKind(intent) : null;
            if (intent.component == null && kind == null)
            {
                Phone.Log("intent: none " + intent);
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            }
            if (kind != null) Phone.Log("intent: " + kind + " " + intent);
            object target = requestCode < 0 ? null : (object)fragment ?? caller;
            UiLoop.Post(() => Launch(intent, kind, target, requestCode));
        }

        /// <summary>Which outside app handles an implicit intent, or null when none is installed.</summary>
        internal static string OutsideKind(Intent i)
        {
            string scheme = i.data?.Scheme, type = i.type ?? "";
            if (i.package != null && i.package != AppInfo.Package)
                return Phone.InstalledPackages.Contains(i.package) ? (i.Action == "com.google.zxing.client.android.SCAN" ? "scanner" : i.package) : null;
            switch (i.Action)
            {
                case "android.media.action.IMAGE_CAPTURE": return "camera";
                case "com.google.zxing.client.android.SCAN":
                    return Phone.InstalledPackages.Any(p => p.EndsWith(".scanner")) ? "scanner" : null;
                case Intent.ActionView:
                    if (type == "application/vnd.android.package-archive") return "installer";
                    if (scheme == "market" || i.data?.Host == "play.google.com") return "store";
                    if (scheme == "http" || scheme == "https") return "browser";
                    if (type.StartsWith("image/")) return "gallery";
                    if (type != "" || scheme == "file") return "viewer";
                    return null;
            }
            return null;
        }

        static void Launch(Intent intent, string kind, object target, int requestCode)
        {
            Ensure();
            Type type = intent.component;
            var attr = type?.GetCustomAttribute<ActivityAttribute>();
            var f = intent.flags;
            bool singleTop = (f & ActivityFlags.SingleTop) != 0 || attr?.LaunchMode == LaunchMode.SingleTop;
            var top = Top;
            var existing = type == null ? null : Stack.LastOrDefault(a => !a.finishing && a.GetType() == type);
            if ((f & (ActivityFlags.NewTask | ActivityFlags.ClearTask)) == (ActivityFlags.NewTask | ActivityFlags.ClearTask))
            {
                foreach (var a in Stack.ToList()) Destroy(a);
                top = null;
            }
            else if ((f & ActivityFlags.ClearTop) != 0 && existing != null)
            {
                foreach (var a in Stack.Skip(Stack.IndexOf(existing) + 1).Reverse().ToList()) Destroy(a);
                if (singleTop) { Reuse(existing, intent); return; }
                Destroy(existing);
                top = Top;
            }
            else if (singleTop && top != null && top.GetType() == type) { Reuse(top, intent); return; }
            else if (attr?.LaunchMode == LaunchMode.SingleInstance && existing != null)
            {
                if (top != existing && top.resumed) Pause(top);
                Stack.Remove(existing);
                Stack.Add(existing);
                Reuse(existing, intent);
                return;
            }
            var next = type != null ? (Activity)Activator.CreateInstance(type) : new Outside(kind);
            next.intent = intent;
            next.resultTarget = target;
            next.requestCode = requestCode;
            next.gen = Generation;
            if (top != null && top.resumed) Pause(top);
            Stack.Add(next);
            next.PerformCreate();
            if (!next.finishing) Resume(next);
            if (top != null && !top.finishing && top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) Destroy(top);
        }

        static void Reuse(Activity a, Intent intent)
        {
            if (a.resumed) Pause(a);
            a.PerformNewIntent(intent);
            if (Stack.Contains(a) && !a.finishing) Resume(a);
        }

        /// <summary>Activity.Recreate: a new instance takes the old one's place, with its intent.</summary>
        internal static void Recreate(Activity a)
        {
            UiLoop.Post(() =>
            {
                int i = Stack.IndexOf(a);
                if (i < 0 || a.finishing) return;
                bool shown = a.resumed;
                var next = (Activity)Activator.CreateInstance(a.GetType());
                next.intent = a.intent;
                next.gen = Generation;
                a.resultTarget = null;
                Destroy(a);
                Stack.Insert(i, next);
                next.PerformCreate();
                if (shown && !next.finishing) Resume(next);
            });
        }

        internal static void Resume(Activity a)
        {
            a.resumed = true;
            a.PerformResume();
            a.fm?.Resume();
        }

        static void Pause(Activity a)
        {
            a.resumed = false;
            a.fm?.Pause();
        }

        internal static void Finish(Activity a)
        {
            if (a.finishing) return;
            a.finishing = true;
            UiLoop.Post(() =>
            {
                Destroy(a);
                var t = Top;
                if (t != null && !t.resumed) Resume(t);
            });
        }

        static void Destroy(Activity a)
        {
            if (!Stack.Contains(a)) return;
            a.finishing = true;
            if (a.resumed) Pause(a);
            Stack.Remove(a);
            Dialogs.RemoveAll(d => d.owner == a);
            a.fm?.TearDownAll();
            var t = a.resultTarget;
            var owner = t as Activity ?? (t as Fragment)?.activity;
            if (owner != null && Stack.Contains(owner))
            {
                // Only a fragment that asked for a result receives it here. When the caller is an
                // activity, nothing is delivered, whereas Android calls that activity's
                // OnActivityResult.
                if (t is Fragment fr) fr.OnActivityResult(a.requestCode, a.resultCode, a.resultData);
            }
        }

        /// <summary>The outside app on top answers: OK writes the camera's blank image to its "output" file.</summary>
        internal static void Answer(bool ok, IDictionary<string, string> extras)
        {
            if (!(Top is Outside o)) throw new UserError("no outside app is waiting for an answer");
            var data = new Intent();
            foreach (var kv in extras) data.PutExtra(kv.Key, kv.Value);
            if (ok && o.Kind == "camera" && o.intent.extras?.Get("output") is Android.Net.Uri u)
                Images.WriteBlank(u.ToString().StartsWith("file://") ? u.ToString().Substring(7) : u.ToString());
            o.resultCode = ok ? (int)Result.Ok : (int)Result.Canceled;
            o.resultData = ok ? data : null;
            Finish(o);
        }

        internal static void LaunchApp()
        {
            Ensure();
            if (Stack.Count > 0) return;
            var t = AppInfo.Launcher ?? throw new UserError("the app has no activity with MainLauncher = true");
            var i = new Intent(AppContext, t).SetFlags(ActivityFlags.NewTask);
            UiLoop.Post(() => Launch(i, null, null, -1));
        }

        // ---- services, broadcasts ----

        internal static ComponentName StartService(Intent intent)
        {
            Check();
            var t = intent.component ?? throw new ArgumentException("Service Intent must be explicit: " + intent);
            UiLoop.Post(() =>
            {
                if (!Services.TryGetValue(t, out var s)) Services[t] = s = (Service)Activator.CreateInstance(t);
                s.OnStart(intent, ++startIds);
            });
            // This always returns an empty ComponentName; Android returns the name of the service
            // that was started.
            return new ComponentName();
        }

        internal static void Broadcast(Intent intent)
        {
            Check();
            var receivers = AppInfo.ReceiversFor(intent.Action);
            Phone.Log("broadcast: " + intent + (receivers.Length == 0 ? "" : " -> " + string.Join(", ", receivers.Select(r => r.Name))));
            foreach (var t in receivers)
                UiLoop.Post(() => ((BroadcastReceiver)Activator.CreateInstance(t)).OnReceive(AppContext, intent));
        }

        // ---- dialogs, toasts, notifications, system services ----

        internal static void ShowDialog(Dialog d)
        {
            Check();
            if (d.owner is Activity a && !Stack.Contains(a))
                throw new InvalidOperationException("Unable to add window -- token is not valid; is your activity running?");
            Dialogs.Remove(d);
            Dialogs.Add(d);
        }

        internal static Dialog TopDialog => Dialogs.LastOrDefault(d => d.owner == Top || !(d.owner is Activity));

        internal static void Toast(string text)
        {
            Check();
            lock (Toasts) Toasts.Add(text);
        }

        internal static void Notify(int id, Notification n)
        {
            lock (Shade)
            {
                int i = Shade.FindIndex(x => x.id == id);
                if (i >= 0) Shade[i] = (id, n); else Shade.Add((id, n));
            }
        }

        internal static void Cancel(int id) { lock (Shade) Shade.RemoveAll(x => x.id == id); }

        internal static Java.Lang.Object SystemService(string name)
        {
            switch (name)
            {
                // A new manager is made on every call; Android hands back the same instance for a
                // context.
                case Context.ConnectivityService: return new ConnectivityManager();
                case Context.TelephonyService: return new TelephonyManager();
                case Context.NotificationService: return new NotificationManager();
                case Context.InputMethodService: return new InputMethodManager();
                case Context.VibratorService: return new Vibrator.Impl();
                default: return null;
            }
        }

        /// <summary>Options menu of the activity, with the items of its fragments that have one (Android's order).</summary>
        internal static void BuildMenu(Activity a)
        {
            var m = new Menu();
            bool show = a.CreateMenu(m);
            foreach (var f in a.fm?.MenuFragments() ?? Enumerable.Empty<Fragment>())
            {
                f.OnCreateOptionsMenu(m, new MenuInflater(a));
                show = true;
            }
            a.menu = show ? m : null;
        }
    }
}
