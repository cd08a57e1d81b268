// Stand-in for android.content.ContentValues (Mono.Android): column values for an insert or update.
using System.Collections.Generic;

namespace Android.Content
{
    public sealed class ContentValues : Java.Lang.Object
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public ContentValues() { }

        public void Put(string key, string value) { Values[key] = value; }
    }
}
