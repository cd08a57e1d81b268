// Stand-in for android.content.Context (Mono.Android): the base of every context class.
using System;
using StandIn;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";
        public const string VibratorService = "vibrator";

        /// <summary>ConnectivityManager, TelephonyManager, NotificationManager, InputMethodManager or Vibrator.</summary>
        public Java.Lang.Object GetSystemService(string name) => Am.SystemService(name);

        public Context ApplicationContext => Am.AppContext;

        public Android.Content.Res.Resources Resources => Android.Content.Res.Resources.Instance;

        public Android.Content.PM.PackageManager PackageManager => Android.Content.PM.PackageManager.Instance;

        public string PackageName => AppInfo.Package;

        public void StartActivity(Intent intent) => Am.Start(this, intent, -1, null);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public ComponentName StartService(Intent service) => Am.StartService(service);

        /// <summary>Delivers to the receivers the app's manifest declares for the intent's action.</summary>
        public void SendBroadcast(Intent intent) => Am.Broadcast(intent);
    }

    /// <summary>android.content.ContextWrapper: the base of Activity, Service and Application.</summary>
    public class ContextWrapper : Context
    {
    }

    /// <summary>android.content.ComponentName: what StartService returns.</summary>
    public sealed class ComponentName : Java.Lang.Object
    {
        internal ComponentName() { }
    }
}
