// Stand-in for android.text.Html and android.text.Spanned (Mono.Android): the stand-in's screen shows
// plain text, so FromHtml gives the text of the HTML (white space collapsed, tags dropped,
// <br> a line break, entities decoded).
using System.Text.RegularExpressions;

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public class Html : Java.Lang.Object
    {
        internal Html() { }

        public static ISpanned FromHtml(string source)
        {
            string text = Regex.Replace(Regex.Replace(source ?? "", "\\s+", " "), "<br\\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            return new PlainSpanned(System.Net.WebUtility.HtmlDecode(text));
        }

        private sealed class PlainSpanned : Java.Lang.Object, ISpanned
        {
            private readonly string text;

            internal PlainSpanned(string text) { this.text = text; }

            public override string ToString() => text;
        }
    }
}
