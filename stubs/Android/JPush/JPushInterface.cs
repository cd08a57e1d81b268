// Stand-in for the Java side of the push SDK's entry point, cn/jpush/android/api/JPushInterface: the
// calls the app makes. The tags go to StandIn.Phone.PushTags, where the device's `push` command reads them.
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace StandIn.JPush
{
    [Register("cn/jpush/android/api/JPushInterface")]
    internal sealed class JPushInterface
    {
        static bool debugMode;

        [Register("setDebugMode", "(Z)V", "")]
        public static void setDebugMode(bool debug) => debugMode = debug;

        [Register("init", "(Landroid/content/Context;)V", "")]
        public static void init(object context) => Phone.Log("I/JPush: init" + (debugMode ? " (debug)" : ""));

        [Register("setLatestNotificationNumber", "(Landroid/content/Context;I)V", "")]
        public static void setLatestNotificationNumber(object context, int number) => PushService.LatestNotificationNumber = number;

        /// <summary>Replaces the phone's tags; no set (null) leaves it with none.</summary>
        [Register("setTags", "(Landroid/content/Context;Ljava/util/Set;Lcn/jpush/android/api/TagAliasCallback;)V", "")]
        public static void setTags(object context, HashSet<object> tags, object callback)
        {
            var names = tags?.Cast<string>().ToList() ?? new List<string>();
            Phone.PushTags.Clear();
            names.ForEach(t => Phone.PushTags.Add(t));
            Phone.Log("I/JPush: tags set: " + string.Join(",", names));
        }
    }
}
