// Stand-in for android.content.pm (Mono.Android): PackageManager answers from the app's manifest
// and the phone's installed outside apps; the enums of the [Activity] attribute.
using System;
using System.Collections.Generic;
using StandIn;

namespace Android.Content.PM
{
    public abstract class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new Impl();

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName == AppInfo.Package) return new PackageInfo { VersionName = AppInfo.VersionName, VersionCode = AppInfo.VersionCode };
            if (Phone.InstalledPackages.Contains(packageName)) return new PackageInfo { VersionName = "1.0", VersionCode = 1 };
            throw new InvalidOperationException("PackageManager$NameNotFoundException: " + packageName);
        }

        /// <summary>The activities (in the app or outside it) that would handle the intent.</summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var found = new List<ResolveInfo>();
            if (intent.component != null || Am.OutsideKind(intent) != null) found.Add(new ResolveInfo());
            return found;
        }

        sealed class Impl : PackageManager { }
    }

    public class PackageInfo : Java.Lang.Object
    {
        internal PackageInfo() { }

        public string VersionName { get; internal set; }

        public int VersionCode { get; internal set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
        internal ResolveInfo() { }
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MatchDefaultOnly = 0x10000,
    }

    public enum LaunchMode
    {
        SingleTop = 1,
        SingleInstance = 3,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }
}
