// Stand-in for android.util.Patterns (Mono.Android): the e-mail address pattern.
namespace Android.Util
{
    public class Patterns : Java.Lang.Object
    {
        internal Patterns() { }

        public static Java.Util.Regex.Pattern EmailAddress { get; } = new Java.Util.Regex.Pattern(
            "[a-zA-Z0-9\\+\\._%\\-]{1,256}@[a-zA-Z0-9][a-zA-Z0-9\\-]{0,64}(\\.[a-zA-Z0-9][a-zA-Z0-9\\-]{0,25})+");
    }
}
