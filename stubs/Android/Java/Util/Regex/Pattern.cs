// Stand-in for java.util.regex.Pattern and Matcher (Mono.Android), on System.Text.RegularExpressions.
namespace Java.Util.Regex
{
    public sealed class Pattern : Java.Lang.Object
    {
        private readonly System.Text.RegularExpressions.Regex whole;

        internal Pattern(string regex)
        {
            // The pattern is parsed as a .NET regex, so syntax that Java reads differently may
            // match otherwise than on Android.
            whole = new System.Text.RegularExpressions.Regex("^(?:" + regex + ")\\z");
        }

        public Matcher Matcher(string input) => new Matcher(whole, input);
    }

    public sealed class Matcher : Java.Lang.Object
    {
        private readonly System.Text.RegularExpressions.Regex whole;
        private readonly string input;

        internal Matcher(System.Text.RegularExpressions.Regex whole, string input)
        {
            this.whole = whole;
            this.input = input;
        }

        /// <summary>True when the whole input matches the pattern.</summary>
        public bool Matches() => whole.IsMatch(input);
    }
}
