// Stand-in for Android's LayoutInflater and MenuInflater machinery: builds views from the app's
// Resources/layout XML and menu items from Resources/menu XML (the attributes the contract names).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace StandIn
{
    /// <summary>The options menu (both the native and the ActionBarSherlock interface).</summary>
    internal sealed class Menu : Java.Lang.Object, Android.Views.IMenu, Xamarin.ActionbarSherlockBinding.Views.IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();
        public Android.Views.IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
    }

    internal sealed class MenuItem : Java.Lang.Object, Android.Views.IMenuItem, Xamarin.ActionbarSherlockBinding.Views.IMenuItem
    {
        public int ItemId { get; internal set; }
        public View ActionView { get; internal set; }
        internal string Title;
    }

    /// <summary>A layout element that is not a class of the stand-in (ScrollView, TableRow...): a plain container.</summary>
    internal sealed class Container : ViewGroup
    {
        internal readonly string Tag;
        internal Container(string tag) { Tag = tag; }
        internal override string TypeName => Tag;
    }

    /// <summary>An item of an ArrayAdapter or a BaseAdapter&lt;T&gt; as a Java object (ToString gives its text).</summary>
    internal sealed class Item : Java.Lang.Object
    {
        readonly object value;
        internal Item(object value) { this.value = value; }
        public override string ToString() => value?.ToString();
    }

    internal static class Inflater
    {
        internal static View Inflate(Context c, int layout, ViewGroup root, bool attach)
        {
            View v = layout == Android.Resource.Layout.SimpleSpinnerItem || layout == Android.Resource.Layout.SimpleSpinnerDropDownItem
                ? new TextView(c)
                : Build(c, AppInfo.Xml("layout", layout));
            if (root == null || !attach) return v;
            root.AddView(v);
            return root;
        }

        static Type ViewType(string name)
        {
            var asms = new[] { typeof(View).Assembly, AppInfo.Assembly };
            if (!name.Contains('.'))
                return new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(ns => typeof(View).Assembly.GetType(ns + name)).FirstOrDefault(t => t != null);
            return asms.SelectMany(a => a.GetTypes()).FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase));
        }

        internal static View Create(Context c, string name)
        {
            var t = ViewType(name);
            // A tag that names no known view class, or an abstract one, becomes a plain Container.
            // Android's LayoutInflater throws InflateException for such a tag instead.
            var v = t != null && !t.IsAbstract ? (View)Activator.CreateInstance(t, true) : new Container(name);
            v.context = c;
            return v;
        }

        static View Build(Context c, XElement e)
        {
            var v = Create(c, e.Name.LocalName);
            foreach (var a in e.Attributes())
            {
                string val = a.Value;
                switch (a.Name.LocalName)
                {
                    case "id": v.id = Id(val); break;
                    case "text": if (v is TextView t) t.text = AppInfo.Text(val); break;
                    case "hint": if (v is TextView h) h.hint = AppInfo.Text(val); break;
                    case "visibility": v.Visibility = val == "gone" ? ViewStates.Gone : val == "invisible" ? ViewStates.Invisible : ViewStates.Visible; break;
                    case "src": if (v is ImageView i) i.src = val.StartsWith("@drawable/") ? val : null; break;
                    case "checked": if (v is CompoundButton cb) cb.Checked = val == "true"; break;
                    case "enabled": v.Enabled = val != "false"; break;
                    // Any value that contains neither Send nor Next, such as actionGo or
                    // actionSearch, becomes Done. Android keeps each of those actions as written.
                    case "imeOptions": if (v is TextView ime) ime.imeAction = val.Contains("Send") ? ImeAction.Send : val.Contains("Next") ? ImeAction.Next : ImeAction.Done; break;
                    case "entries":
                        if (v is AdapterView av && val.StartsWith("@array/"))
                            av.SetAdapter(new ArrayAdapter(c, Android.Resource.Layout.SimpleSpinnerItem, c.Resources.GetStringArray(AppInfo.IdOf("array", val.Substring(7)))));
                        break;
                }
            }
            if (v is ViewGroup g)
                foreach (var child in e.Elements()) g.AddView(Build(c, child));
            return v;
        }

        /// <summary>"@+id/name" or "@id/name" to its Resource.Id value (0 for framework ids).</summary>
        internal static int Id(string value) => AppInfo.IdOf("id", value.Substring(value.IndexOf('/') + 1));

        internal static void InflateMenu(Context c, int menuId, Menu m)
        {
            foreach (var e in AppInfo.Xml("menu", menuId).Descendants("item"))
            {
                var item = new MenuItem { ItemId = Id(AppInfo.At(e, "id") ?? "/"), Title = AppInfo.Text(AppInfo.At(e, "title")) ?? "" };
                string avc = AppInfo.At(e, "actionViewClass");
                if (avc != null) item.ActionView = Create(c, avc);
                m.Items.Add(item);
            }
        }
    }
}
