// Stand-in for Google Play services Analytics (the Xamarin binding's GoogleAnalytics and Tracker): an
// analytics service, so a plain stand-in: each hit sent is written to the device log as
// "GA hit: " and its fields as k=v pairs (the tracker's fields, then the hit's).
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Gms.Analytics
{
    public sealed class GoogleAnalytics : Java.Lang.Object
    {
        private GoogleAnalytics() { }

        /// <summary>Like the real call, a null context fails (a NullPointerException in Java).</summary>
        public static GoogleAnalytics GetInstance(Context context)
        {
            if (context == null) throw new Java.Lang.Exception("java.lang.NullPointerException: context is null");
            return new GoogleAnalytics();
        }

        public Tracker NewTracker(string trackingId) => new Tracker(trackingId);
    }

    public class Tracker : Java.Lang.Object
    {
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        internal Tracker(string trackingId) { Set("&tid", trackingId); }

        /// <summary>A field sent with every hit of this tracker; a null value removes it.</summary>
        public void Set(string key, string value)
        {
            lock (fields)
            {
                if (value == null) fields.Remove(key);
                else fields[key] = value;
            }
        }

        public void SetScreenName(string screenName) => Set("&cd", screenName);

        // These steer what the real service collects; the stand-in collects nothing.
        public void EnableAdvertisingIdCollection(bool enabled) { }

        public void EnableAutoActivityTracking(bool enabled) { }

        public void EnableExceptionReporting(bool enabled) { }

        public void Send(IDictionary<string, string> hit)
        {
            var all = new Dictionary<string, string>();
            lock (fields) foreach (var f in fields) all[f.Key] = f.Value;
            foreach (var f in hit) all[f.Key] = f.Value;
            StandIn.Phone.Log("GA hit: " + string.Join(" ", all.Where(f => f.Value != null).Select(f => f.Key + "=" + f.Value)));
        }
    }
}
