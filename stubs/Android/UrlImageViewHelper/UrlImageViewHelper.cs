// Stand-in for the UrlImageViewHelper binding: SetUrlDrawable fetches the image over HTTP (through
// the phone's proxy setting, so the server stand-in answers) and shows it in the ImageView.
using System.Collections.Generic;
using Android.Widget;
using StandIn;

namespace UrlImageViewHelper
{
    public static class ImageViewUrlExtensions
    {
        static readonly Dictionary<string, string> cache = new Dictionary<string, string>();

        internal static void Clear() { lock (cache) cache.Clear(); }

        /// <summary>Shows the image at url (null clears the view); the screen shows "src=URL [WxH]".</summary>
        public static void SetUrlDrawable(this ImageView imageView, string url)
        {
            if (string.IsNullOrEmpty(url)) { imageView.src = null; return; }
            lock (cache)
                if (cache.TryGetValue(url, out var shown)) { imageView.src = shown; return; }
            imageView.src = url + " (loading)";
            Io.Fetch(url, (body, error) =>
            {
                var size = error == null ? Images.Size(body, 0, body.Length) : null;
                string shown = url + (size != null ? " [" + size.Value.w + "x" + size.Value.h + "]" : " (failed: " + (error ?? "not an image") + ")");
                if (size != null) lock (cache) cache[url] = shown;
                if (imageView.src == url + " (loading)") imageView.src = shown;
            });
        }
    }
}
