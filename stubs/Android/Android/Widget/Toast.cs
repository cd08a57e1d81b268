// Stand-in for android.widget.Toast (Mono.Android): shown on the next screen the device prints.
using Android.Content;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => StandIn.Am.Toast(text);
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }
}
