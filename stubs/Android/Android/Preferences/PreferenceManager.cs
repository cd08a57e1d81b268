// Stand-in for android.preference.PreferenceManager (Mono.Android) and the SharedPreferences it gives:
// one map a file, kept as Android's XML under StandIn.Phone.DataDir/shared_prefs, written whole beside it and moved over it,
// shared by every caller in the process (UI thread and services' timer threads alike). Commit writes at once; Apply
// changes the map at once and writes later (here: with the UI thread's next posted work), so an app process that ends
// first (Process.KillProcess) loses the write, and the next process reads the file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;

namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object
    {
        internal PreferenceManager() { }

        /// <summary>The app's default preferences; the context is not needed to find them.</summary>
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
            => SharedPreferencesFile.Get(Path.Combine(StandIn.Phone.DataDir, "shared_prefs", "default.xml"));
    }

    internal sealed class SharedPreferencesFile : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferencesFile> open = new Dictionary<string, SharedPreferencesFile>();
        private readonly string path;
        private readonly Dictionary<string, object> map = new Dictionary<string, object>();
        private readonly int gen = StandIn.Am.Generation;

        private SharedPreferencesFile(string path)
        {
            this.path = path;
            if (!File.Exists(path)) return;
            foreach (XElement e in XDocument.Load(path).Root.Elements())
            {
                string name = (string)e.Attribute("name");
                if (e.Name == "string") map[name] = e.Value;
                else if (e.Name == "int") map[name] = (int)e.Attribute("value");
            }
        }

        internal static SharedPreferencesFile Get(string path)
        {
            path = Path.GetFullPath(path);
            lock (open)
            {
                if (!open.TryGetValue(path, out SharedPreferencesFile prefs))
                    open[path] = prefs = new SharedPreferencesFile(path);
                return prefs;
            }
        }

        /// <summary>Forgets the loaded files, so the next caller reads them again.</summary>
        internal static void Forget()
        {
            lock (open) open.Clear();
        }

        // Like Android, a value of another type under the key is an error (ClassCastException there).
        public string GetString(string key, string defValue)
        {
            lock (map) return map.TryGetValue(key, out object v) ? (string)v : defValue;
        }

        public int GetInt(string key, int defValue)
        {
            lock (map) return map.TryGetValue(key, out object v) ? (int)v : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        private void Apply(Dictionary<string, object> changes, bool now)
        {
            lock (map)
            {
                foreach (var c in changes)
                {
                    if (c.Value == null) map.Remove(c.Key);
                    else map[c.Key] = c.Value;
                }
            }
            if (now) Write(); else StandIn.UiLoop.Post(Write, 0, null, gen);
        }

        private void Write()
        {
            lock (map)
            {
                var root = new XElement("map", map.Select(kv => kv.Value is int i
                    ? new XElement("int", new XAttribute("name", kv.Key), new XAttribute("value", i))
                    : new XElement("string", new XAttribute("name", kv.Key), kv.Value)));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                new XDocument(new XDeclaration("1.0", "utf-8", "yes"), root).Save(path + ".new");
                File.Move(path + ".new", path, true);
            }
        }

        /// <summary>Collects changes; the last one for a key wins. A removal is a null value.</summary>
        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferencesFile prefs;
            private readonly Dictionary<string, object> changes = new Dictionary<string, object>();

            internal Editor(SharedPreferencesFile prefs) { this.prefs = prefs; }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                lock (changes) changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutInt(string key, int value)
            {
                lock (changes) changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor Remove(string key)
            {
                lock (changes) changes[key] = null;
                return this;
            }

            public void Apply() => Save(false);

            public bool Commit()
            {
                Save(true);
                return true;
            }

            private void Save(bool now)
            {
                lock (changes)
                {
                    prefs.Apply(changes, now);
                    changes.Clear();
                }
            }
        }
    }
}
