// Stand-in for android.content.res.Resources (Mono.Android): strings and string arrays of the app's
// Resources/values, looked up through the generated Resource class.
using System;
using StandIn;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        Resources() { }

        public string GetString(int id) => AppInfo.String(id) ?? throw NotFound(id);

        public string[] GetStringArray(int id) => AppInfo.Array(id) ?? throw NotFound(id);

        static Exception NotFound(int id) => new InvalidOperationException($"Resources$NotFoundException: String resource ID #0x{id:x}");
    }
}
