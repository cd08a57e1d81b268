// Stand-in for android.graphics.drawable.Drawable (Mono.Android): only a parameter type here.
namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        internal Drawable() { }
    }
}
