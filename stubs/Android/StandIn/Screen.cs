// Stand-in for the phone's display: renders what the user sees as plain text, one view per line in
// tree order (type, id, text, hint, checked), adapter rows, the open dialog, toasts, outside apps.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using DK.Ostebaronen.Droid.ViewPagerIndicator;

namespace StandIn
{
    internal static class Screen
    {
        const int MaxRows = 50;

        internal static string Render()
        {
            var sb = new StringBuilder();
            var a = Am.Top;
            if (!Am.Alive) sb.Append("app: not running" + (Am.Ended != null ? " (" + Am.Ended + ")" : "") + "\n");
            else if (a == null) sb.Append("app: running, no activity on screen\n");
            else if (a is Outside o) sb.Append("outside: " + o.Kind + " " + o.intent + "\n");
            else
            {
                sb.Append("activity: " + a.GetType().Name + "\n");
                sb.Append("title: " + a.TitleText + (a.subtitle != null ? " | subtitle: " + a.subtitle : "") + "\n");
                if (a.upEnabled || a.homeEnabled) sb.Append("home: " + (a.upEnabled ? "up" : "on") + "\n");
                if (a.menu != null && a.menu.Items.Count > 0)
                    sb.Append("menu: " + string.Join(" | ", a.menu.Items.Select(i => AppInfo.NameOf(i.ItemId) + " " + Q(i.Title) + (i.ActionView != null ? " [" + i.ActionView.TypeName + "]" : ""))) + "\n");
                if (a.content != null) Tree(sb, a.content, 0);
            }
            if (Am.TopDialog is AlertDialog d)
                sb.Append("dialog: " + (string.IsNullOrEmpty(d.title) ? "" : d.title + ": ") + Q(d.message) + " " + string.Join(" ", d.buttons.OrderByDescending(b => b.which).Select(b => "[" + b.text + "]")) + "\n");
            lock (Am.Toasts)
            {
                foreach (var t in Am.Toasts) sb.Append("toast: " + t + "\n");
                Am.Toasts.Clear();
            }
            lock (Am.Shade) if (Am.Shade.Count > 0) sb.Append("notifications: " + Am.Shade.Count + "\n");
            return sb.ToString().TrimEnd('\n');
        }

        internal static string Notifications()
        {
            lock (Am.Shade)
                return Am.Shade.Count == 0 ? "notifications: none" : "notifications:\n" + string.Join("\n", Am.Shade.Select((x, i) =>
                    "  [" + i + "] " + (x.n.title ?? AppInfo.Label) + ": " + x.n.text + (x.n.max > 0 || x.n.indeterminate ? " (progress " + (x.n.indeterminate ? "?" : x.n.progress + "/" + x.n.max) + ")" : "")));
        }

        static string Q(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";

        static void Tree(StringBuilder sb, View v, int depth)
        {
            if (v.Visibility != ViewStates.Visible) return;
            string line = Line(v);
            if (line != null) { sb.Append(' ', depth * 2).Append(line).Append('\n'); depth++; }
            if (v is AdapterView av)
                for (int i = 0; i < av.rows.Count && i < MaxRows; i++)
                    sb.Append(' ', depth * 2).Append("[" + i + "] " + Row(av.rows[i]) + (av is Spinner && i == av.selected ? " *" : "")).Append('\n');
            if (v is AdapterView av2 && av2.rows.Count > MaxRows) sb.Append(' ', depth * 2).Append("... " + (av2.rows.Count - MaxRows) + " more rows\n");
            else if (v is ViewPager p) { if (p.CurrentPage() is View page) Tree(sb, page, depth); }
            else if (v is ViewGroup g) foreach (var c in g.children.ToList()) Tree(sb, c, depth);
        }

        /// <summary>A list row on one line: its views' lines joined with " | ".</summary>
        static string Row(View row)
        {
            var sb = new StringBuilder();
            if (row != null) Tree(sb, row, 0);
            return string.Join(" | ", sb.ToString().Split('\n').Select(l => l.Trim()).Where(l => l != ""));
        }

        internal static string Line(View v)
        {
            var p = new List<string> { v.TypeName };
            string id = AppInfo.NameOf(v.id);
            bool show = id != null;
            if (id != null) p.Add(id);
            switch (v)
            {
                case TextView t:
                    if (t.text != "" || t is EditText || t is Button) { p.Add(Q(t.text)); show = true; }
                    if (t.text == "" && t.hint != null) p.Add("hint=" + Q(t.hint));
                    if (t is CompoundButton c) p.Add(c.Checked ? "[x]" : "[ ]");
                    break;
                case ImageView i:
                    if (i.src != null) p.Add("src=" + i.src);
                    break;
                case WebView w:
                    show = true;
                    p.Add(w.Describe());
                    break;
                case Spinner s:
                    show = true;
                    p.Add(Q(s.SelectedItem?.ToString() ?? ""));
                    break;
                case AdapterView av:
                    show = true;
                    p.Add("(" + av.rows.Count + " rows)");
                    break;
                case ViewPager vp:
                    show = true;
                    p.Add("page " + vp.current + " of " + (vp.adapter?.Count ?? 0));
                    break;
                case TabPageIndicator ti:
                    show = true;
                    p.Add("tabs: " + string.Join(" | ", ti.tabs.Select((x, k) => "[" + k + "] " + x + (k == ti.pager?.current ? " *" : ""))));
                    break;
                case SearchView sv:
                    show = true;
                    p.Add(Q(sv.query));
                    break;
            }
            if (!v.Enabled) p.Add("(disabled)");
            return show ? string.Join(" ", p) : null;
        }
    }
}
