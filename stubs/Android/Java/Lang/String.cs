// Stand-in for java.lang.CharSequence and java.lang.String as Mono.Android binds them.
namespace Java.Lang
{
    public interface ICharSequence : Android.Runtime.IJavaObject
    {
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string text;

        public String(string s) { text = s; }

        public override string ToString() => text;
    }
}
