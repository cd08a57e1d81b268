// The stand-in phone's own state: settings the device sets from its options and commands, and the
// device log. Not an Android API: the device (stubs/Device) and the tests drive the host through it.
using System;
using System.Collections.Generic;

namespace StandIn
{
    public static partial class Phone
    {
        /// <summary>Folder that keeps preferences, the database and files between runs.</summary>
        public static string DataDir { get; set; } = "phone-data";

        /// <summary>The phone's network switch (ConnectivityManager).</summary>
        public static bool NetworkOn { get; set; } = true;

        /// <summary>Country of the phone's locale (Java.Util.Locale.Default.Country).</summary>
        public static string LocaleCountry { get; set; } = "TW";

        /// <summary>TelephonyManager.DeviceId; null when the phone has none.</summary>
        public static string Imei { get; set; } = "356938035643809";

        /// <summary>Packages of outside apps installed on the phone.</summary>
        public static ISet<string> InstalledPackages { get; } = new HashSet<string>();

        /// <summary>Tags the push service holds for this phone (set through JPushInterface.SetTags).</summary>
        public static ISet<string> PushTags { get; } = new HashSet<string>();

        private static readonly List<string> log = new List<string>();

        /// <summary>Lines written to the device log (Log calls, analytics hits, outside intents).</summary>
        public static IReadOnlyList<string> LogLines { get { lock (log) return log.ToArray(); } }

        public static void Log(string line)
        {
            lock (log) log.Add(line);
        }
    }
}
