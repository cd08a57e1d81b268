// Stand-in for android.app.Notification, NotificationManager and PendingIntent (Mono.Android):
// notifications go to the phone's notification shade (the device's "notifications" command).
using System;
using Android.Content;
using StandIn;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        internal string title, text;
        internal int icon, progress, max;
        internal bool indeterminate;
        internal Android.OS.Bundle push;

        public Notification(int icon, string tickerText, long when)
        {
            this.icon = icon;
            text = tickerText;
        }

        public NotificationFlags Flags { get; set; }

        public NotificationDefaults Defaults { get; set; }

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
        }
    }

    [Flags]
    public enum NotificationFlags
    {
        OngoingEvent = 2,
        AutoCancel = 16,
    }

    [Flags]
    public enum NotificationDefaults
    {
        Vibrate = 2,
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal NotificationManager() { }

        public void Notify(int id, Notification notification) => Am.Notify(id, notification);

        public void Cancel(int id) => Am.Cancel(id);
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        internal Intent intent;

        PendingIntent() { }

        /// <summary>
        /// requestCode and flags are ignored here; Android uses them to decide whether an existing
        /// PendingIntent is reused or updated.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { intent = intent };
    }

    [Flags]
    public enum PendingIntentFlags
    {
    }
}
