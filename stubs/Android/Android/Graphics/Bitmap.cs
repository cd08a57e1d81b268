// Stand-in for android.graphics (Mono.Android): bitmaps know their size only (read from the image
// file's header); BitmapFactory decodes sizes with InJustDecodeBounds and InSampleSize; Color.
using System;
using System.IO;
using StandIn;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        Bitmap(int width, int height) { Width = width; Height = height; }

        internal static Bitmap Of(int width, int height) => new Bitmap(width, height);

        public int Width { get; }

        public int Height { get; }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height) => CreateBitmap(source, x, y, width, height, null, false);

        /// <summary>Android's checks: the area must lie inside the source.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            if (x < 0 || y < 0) throw new ArgumentException("x and y must be >= 0");
            if (width <= 0 || height <= 0) throw new ArgumentException("width and height must be > 0");
            if (x + width > source.Width || y + height > source.Height) throw new ArgumentException("x + width must be <= bitmap.width() and y + height must be <= bitmap.height()");
            return new Bitmap(width, height);
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeFile(string pathName, Options opts) => File.Exists(pathName) ? Decode(File.ReadAllBytes(pathName), 0, (int)new FileInfo(pathName).Length, opts) : null;

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => Decode(data, offset, length, null);

        static Bitmap Decode(byte[] data, int offset, int length, Options opts)
        {
            var size = Images.Size(data, offset, length);
            if (size == null) return null;
            int sample = 1;
            while (opts != null && sample * 2 <= opts.InSampleSize) sample *= 2;
            int w = size.Value.w / sample, h = size.Value.h / sample;
            if (opts != null) { opts.OutWidth = w; opts.OutHeight = h; }
            return opts != null && opts.InJustDecodeBounds ? null : Bitmap.Of(w, h);
        }

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutHeight { get; internal set; }
            public int OutWidth { get; internal set; }
        }
    }

    public class Matrix : Java.Lang.Object
    {
    }

    public struct Color
    {
        readonly int argb;

        Color(int argb) { this.argb = argb; }

        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));
        public static Color Gray => new Color(unchecked((int)0xFF888888));
        public static Color DarkOrange => new Color(unchecked((int)0xFFFF8C00));

        public static Color Rgb(int red, int green, int blue) => new Color(unchecked((int)0xFF000000) | (red & 255) << 16 | (green & 255) << 8 | (blue & 255));

        /// <summary>#RRGGBB or #AARRGGBB.</summary>
        public static Color ParseColor(string colorString)
        {
            // Only the # forms are accepted here; Android's parseColor also takes names such as
            // "red" or "gray".
            if (colorString != null && colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9)
                && uint.TryParse(colorString.Substring(1), System.Globalization.NumberStyles.HexNumber, null, out uint v))
                return new Color(unchecked((int)(colorString.Length == 7 ? v | 0xFF000000 : v)));
            throw new ArgumentException("Unknown color");
        }

        public int ToArgb() => argb;

        public static implicit operator int(Color c) => c.argb;
    }
}
