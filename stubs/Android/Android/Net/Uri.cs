// Stand-in for android.net.Uri, ConnectivityManager and NetworkInfo (Mono.Android).
using StandIn;

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        /// <summary>
        /// A null string gives a Uri whose text is null in this stub, where Android's Uri.parse
        /// throws NullPointerException.
        /// </summary>
        public static Uri Parse(string uriString) => new Impl(uriString);

        // The file's absolute path; an app process's working directory is "/".
        public static Uri FromFile(Java.IO.File file) => FromPath(file.Path.StartsWith("/") ? file.Path : "/" + file.Path);

        internal static Uri FromPath(string path) => new Impl("file://" + path);

        internal string Scheme => text.IndexOf(':') is int i && i > 0 ? text.Substring(0, i).ToLowerInvariant() : null;

        internal string Host => System.Uri.TryCreate(text, System.UriKind.Absolute, out var u) ? u.Host : null;

        public override string ToString() => text;

        sealed class Impl : Uri { internal Impl(string text) : base(text) { } }
    }

    /// <summary>Reports the phone's network switch (StandIn.Phone.NetworkOn).</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        internal ConnectivityManager() { }

        public NetworkInfo ActiveNetworkInfo => Phone.NetworkOn ? new NetworkInfo() : null;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo() { }

        public bool IsAvailable => Phone.NetworkOn;
    }
}
