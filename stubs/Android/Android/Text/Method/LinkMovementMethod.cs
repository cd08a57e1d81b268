// Stand-in for android.text.method.LinkMovementMethod (Mono.Android).
namespace Android.Text.Method
{
    public interface IMovementMethod : Android.Runtime.IJavaObject
    {
    }

    /// <summary>
    /// LinkMovementMethod has no behaviour here; Android's follows taps on links and scrolls the
    /// text.
    /// </summary>
    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        LinkMovementMethod() { }

        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}
