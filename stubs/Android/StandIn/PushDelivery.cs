// Stand-in for the JPush push service reaching this phone: a push to a tag that the app set with
// JPushInterface.SetTags posts a notification and broadcasts the JPush actions to the app's
// receivers (the manifest's JPush intent filter); opening it broadcasts NOTIFICATION_OPENED.
using Android.App;
using Android.Content;

namespace StandIn
{
    public static partial class Phone
    {
        internal const string PushReceived = "cn.jpush.android.intent.NOTIFICATION_RECEIVED";
        internal const string PushOpened = "cn.jpush.android.intent.NOTIFICATION_OPENED";
        static int pushIds = 100000;

        /// <summary>The push service sends ALERT with extras JSON to the phones tagged TAG; false when this phone lacks the tag.</summary>
        public static bool Push(string tag, string alert, string json)
        {
            if (!PushTags.Contains(tag))
            {
                Log("push: not delivered, this phone has no tag " + tag);
                return false;
            }
            Am.Ensure();
            var received = new Intent(PushReceived)
                .PutExtra("cn.jpush.android.ALERT", alert)
                .PutExtra("cn.jpush.android.EXTRA", json)
                .PutExtra("cn.jpush.android.NOTIFICATION_ID", ++pushIds);
            Am.Notify(pushIds, new Notification(0, alert, 0) { title = AppInfo.Label, text = alert, push = received.extras });
            UiLoop.Post(() => Am.Broadcast(received));
            return true;
        }
    }
}
