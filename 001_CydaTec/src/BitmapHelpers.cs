using System;

using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace CydaTec
{
    public static class BitmapHelpers
    {
        /// <summary>
        /// Decodes an image already downsampled to roughly fit the requested size, to keep memory
        /// use low.
        /// </summary>
        public static Bitmap LoadAndResizeBitmap(this string fileName, int width, int height)
        {
            // First we get the the dimensions of the file on disk
            BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeFile(fileName.Replace("file://", ""), options);

            // Next we calculate the ratio that we need to resize the image by
            // in order to fit the requested dimensions.
            int outHeight = options.OutHeight;
            int outWidth = options.OutWidth;
            int inSampleSize = 1;

            // Only shrink; smaller images load at full size.
            if (outHeight > height || outWidth > width)
            {
                // Ratio is taken on the shorter side, e.g. 4000x3000 to 800x600 gives 3000/600 =
                // 5.
                inSampleSize = outWidth > outHeight
                                   ? outHeight / height
                                   : outWidth / width;
            }

            // Now we will load the image and have BitmapFactory resize it for us.
            options.InSampleSize = inSampleSize;
            options.InJustDecodeBounds = false;
            Bitmap resizedBitmap = BitmapFactory.DecodeFile(fileName.Replace("file://", ""), options);

            // Wide images are copied through an identity matrix, which leaves their orientation
            // unchanged.
            if ((resizedBitmap != null) && (resizedBitmap.Height < resizedBitmap.Width))
            {
                Matrix matrix = new Matrix();

                resizedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix, true);
            }

            return resizedBitmap;
        }
    }
}
