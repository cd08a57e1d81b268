// Stand-in for android.widget ImageView, ImageButton, ProgressBar and the layouts (Mono.Android).
using Android.Graphics;
using Android.Views;
using StandIn;

namespace Android.Widget
{
    public class ImageView : View
    {
        /// <summary>What the view shows: @drawable/name, "bitmap WxH" or a URL (UrlImageViewHelper).</summary>
        internal string src;

        public void SetImageBitmap(Bitmap bm) => src = bm == null ? null : "bitmap " + bm.Width + "x" + bm.Height;

        public void SetImageResource(int resId) => src = resId == 0 ? null : "@drawable/" + (AppInfo.NameOf(resId) ?? resId.ToString());
    }

    public class ImageButton : ImageView
    {
    }

    public class ProgressBar : View
    {
    }

    public class LinearLayout : ViewGroup
    {
        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class RelativeLayout : ViewGroup
    {
    }

    public class FrameLayout : ViewGroup
    {
    }
}
