// Stand-in for android.content.Intent and its launch flags (Mono.Android).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";

        internal Type component;
        internal Android.Net.Uri data;
        internal string type, package;
        internal ActivityFlags flags;
        internal Bundle extras;

        public Intent() { }

        public Intent(string action) { Action = action; }

        public Intent(Context packageContext, Type type) { component = type; }

        public Intent(string action, Android.Net.Uri uri) { Action = action; data = uri; }

        public string Action { get; private set; }

        /// <summary>A copy of the extras, or null when there are none.</summary>
        public Bundle Extras => extras == null ? null : new Bundle(extras);

        public string GetStringExtra(string name) => extras?.Get(name) as string;

        public int GetIntExtra(string name, int defaultValue) => extras?.Get(name) is int i ? i : defaultValue;

        public IList<string> GetStringArrayListExtra(string name) => extras?.Get(name) as IList<string>;

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, int value) => Put(name, value);

        public Intent PutExtra(string name, bool value) => Put(name, value);

        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        public Intent PutStringArrayListExtra(string name, IList<string> value) => Put(name, value?.ToList());

        public Intent SetFlags(ActivityFlags flags) { this.flags = flags; return this; }

        public Intent AddFlags(ActivityFlags flags) { this.flags |= flags; return this; }

        public Intent SetAction(string action) { Action = action; return this; }

        public Intent SetData(Android.Net.Uri data) { this.data = data; type = null; return this; }

        public Intent SetDataAndType(Android.Net.Uri data, string type) { this.data = data; this.type = type; return this; }

        public Intent SetPackage(string packageName) { package = packageName; return this; }

        Intent Put(string name, object value)
        {
            (extras ??= new Bundle()).Put(name, value);
            return this;
        }

        /// <summary>
        /// Gives a space-separated list of component, action, data, type, package, flags and
        /// extras, unlike Android's "Intent { act=... dat=... }" form.
        /// </summary>
        public override string ToString()
        {
            var p = new List<string>();
            if (component != null) p.Add(component.Name);
            if (Action != null) p.Add(Action);
            if (data != null) p.Add(data.ToString());
            if (type != null) p.Add("type=" + type);
            if (package != null) p.Add("package=" + package);
            if (flags != 0) p.Add("flags=" + flags);
            if (extras != null) p.Add("{" + extras + "}");
            return string.Join(" ", p);
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000,
        ClearTop = 0x04000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    /// <summary>
    /// Takes no properties here, unlike Mono.Android's attribute, which sets manifest values such
    /// as Enabled and Exported.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
        internal readonly int which;
        internal DialogClickEventArgs(int which) { this.which = which; }
    }
}
