// Stand-in for android.os.Bundle, IParcelable and IBinder (Mono.Android).
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> map;

        public Bundle() { map = new Dictionary<string, object>(); }

        internal Bundle(Bundle other) { map = new Dictionary<string, object>(other.map); }

        public string GetString(string key) => Get(key) as string;

        public int GetInt(string key) => Get(key) is int i ? i : 0;

        internal object Get(string key) => key != null && map.TryGetValue(key, out var v) ? v : null;

        internal void Put(string key, object value) => map[key] = value;

        /// <summary>
        /// Prints only the key=value pairs joined by commas, where Android's Bundle.toString wraps
        /// the map as Bundle[{...}].
        /// </summary>
        public override string ToString() => string.Join(", ", map.Select(kv => kv.Key + "=" + (kv.Value is IEnumerable<string> l ? "[" + string.Join(",", l) + "]" : kv.Value)));
    }

    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    /// <summary>A window token (View.WindowToken).</summary>
    internal sealed class WindowToken : Java.Lang.Object, IBinder
    {
        internal static readonly WindowToken Instance = new WindowToken();
    }
}
