// Stand-in for the installed APK's resource table and manifest: reads the app assembly's generated
// Resource class (made by Resource.targets) by reflection, and the Resources/** and
// Properties/AndroidManifest.xml files embedded in that assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.App;

namespace StandIn
{
    internal static class AppInfo
    {
        internal static Assembly Assembly;
        internal static string Package = "", VersionName = "", Label = "";
        internal static int VersionCode;
        internal static Type Launcher;
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        static readonly Dictionary<string, string[]> arrays = new Dictionary<string, string[]>();
        static readonly List<(Type type, string[] actions)> receivers = new List<(Type, string[])>();

        internal static void Load(Assembly asm)
        {
            Assembly = asm;
            names.Clear(); ids.Clear(); strings.Clear(); arrays.Clear(); receivers.Clear();
            var types = asm.GetTypes();
            var res = asm.GetType(asm.GetName().Name + ".Resource") ?? types.FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
            foreach (var kind in res?.GetNestedTypes() ?? new Type[0])
                foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                {
                    int v = (int)f.GetRawConstantValue();
                    names[v] = f.Name;
                    ids[kind.Name.ToLowerInvariant() + "/" + f.Name] = v;
                }
            foreach (var n in asm.GetManifestResourceNames().Where(n => n.StartsWith("Resources/values/") && n.EndsWith(".xml")))
                foreach (var e in Xml(n).Root.Elements())
                {
                    string name = (string)e.Attribute("name");
                    if (e.Name.LocalName == "string") strings[name] = Unescape(e.Value);
                    else if (e.Name.LocalName.EndsWith("array")) arrays[name] = e.Elements("item").Select(i => Unescape(i.Value)).ToArray();
                }
            Launcher = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Package = asm.GetName().Name.ToLowerInvariant();
            VersionName = "1.0";
            VersionCode = 1;
            Label = null;
            if (asm.GetManifestResourceInfo("Properties/AndroidManifest.xml") != null)
            {
                var m = Xml("Properties/AndroidManifest.xml").Root;
                Package = At(m, "package") ?? Package;
                VersionName = At(m, "versionName") ?? VersionName;
                VersionCode = int.TryParse(At(m, "versionCode"), out int vc) ? vc : VersionCode;
                var app = m.Element("application");
                Label = Text(At(app, "label"));
                foreach (var r in app?.Elements("receiver") ?? Enumerable.Empty<XElement>())
                {
                    string cls = At(r, "name");
                    var t = types.FirstOrDefault(x => string.Equals(x.FullName, cls, StringComparison.OrdinalIgnoreCase));
                    if (t != null) receivers.Add((t, r.Descendants("action").Select(a => At(a, "name")).ToArray()));
                }
            }
            Label ??= strings.TryGetValue("app_name", out var l) ? l : asm.GetName().Name;
        }

        internal static XDocument Xml(string resourceName)
        {
            using var s = Assembly.GetManifestResourceStream(resourceName) ?? throw new InvalidOperationException("Resource file not found: " + resourceName);
            return XDocument.Load(s);
        }

        /// <summary>The XML file of a layout or menu id (kind "layout" or "menu").</summary>
        internal static XElement Xml(string kind, int id)
        {
            string name = names.TryGetValue(id, out var n) && ids.TryGetValue(kind + "/" + n, out int v) && v == id ? n : null;
            // An id that is unknown, or that is not of this kind, throws InvalidOperationException
            // here. Android throws Resources.NotFoundException instead, and here only the message
            // names that exception.
            if (name == null) throw new InvalidOperationException($"Resources$NotFoundException: {kind} resource ID #0x{id:x}");
            return Xml("Resources/" + kind + "/" + name + ".xml").Root;
        }

        /// <summary>An attribute by its local name, whatever its namespace (android:, app:...).</summary>
        internal static string At(XElement e, string localName) => e?.Attributes().FirstOrDefault(a => a.Name.LocalName == localName)?.Value;

        internal static string NameOf(int id) => id != 0 && names.TryGetValue(id, out var n) ? n : null;

        internal static int IdOf(string kind, string name) => ids.TryGetValue(kind + "/" + name, out int v) ? v : 0;

        internal static string String(int id) => NameOf(id) is string n && IdOf("string", n) == id && strings.TryGetValue(n, out var s) ? s : null;

        internal static string[] Array(int id) => NameOf(id) is string n && IdOf("array", n) == id && arrays.TryGetValue(n, out var a) ? a.Select(Text).ToArray() : null;

        /// <summary>An attribute or item value: @string/name resolved, other text as written.</summary>
        internal static string Text(string value)
        {
            if (value != null && value.StartsWith("@string/")) return strings.TryGetValue(value.Substring(8), out var s) ? s : value;
            return value;
        }

        internal static Type[] ReceiversFor(string action) => receivers.Where(r => r.actions.Contains(action)).Select(r => r.type).ToArray();

        /// <summary>Android's string resource rules: surrounding quotes keep spaces, else spaces collapse; backslash escapes.</summary>
        internal static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
            else s = string.Join(" ", s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
            }
            return sb.ToString();
        }
    }
}
