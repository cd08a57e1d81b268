/*
 * Feeds a list of ProductListItem into ProductListActivity's grid, with one inflated
 * ProductListItem layout per cell showing the name and an image loaded from its URL by
 * SetUrlDrawable. It keeps the caller's list reference, so the URL it rewrites on an item is also
 * what the activity later passes on.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.App;
using System.Net;
using UrlImageViewHelper;

namespace CydaTec
{
    class ProductListAdapter : BaseAdapter<ProductListItem>
    {
        private List<ProductListItem> items;
        private Activity context;

        public ProductListAdapter(Activity context, List<ProductListItem> items)
            : base()
        {
            try
            {
                this.context = context;
                this.items = items;
            }
            catch (Exception e)
            {
                string errorMessage = e.Message;
            }
        }

        public override long GetItemId(int position)
        {
            // The id is the position, so ids shift if the list order changes.
            return position;
        }

        public override ProductListItem this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            View view = convertView;
            // Only a null convertView is inflated; a recycled view has its text and image set
            // again below, so no stale data shows.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.ProductListItem, null);
            }
            view.FindViewById<TextView>(Resource.Id.textViewProductName).Text = item.ProductName;
            if (item.Image != null)
            {
                // Keeps everything up to the last underscore, adds 300, then the extension from
                // the last dot: .../a_48.jpg becomes .../a_300.jpg. Rerunning it gives the same
                // URL. The URL must contain a dot.
                item.Image = item.Image.Substring(0, item.Image.LastIndexOf("_") + 1) + 300 + item.Image.Substring(item.Image.LastIndexOf("."), item.Image.Length - item.Image.LastIndexOf("."));
            }
            view.FindViewById<ImageView>(Resource.Id.imageViewProductConcernImage).SetUrlDrawable(item.Image);
            return view;
        }

        private Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap bitmap = null;
            using (var webClient = new WebClient())
            {
                var imageBytes = webClient.DownloadData(url);
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    bitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }
            return bitmap;
        }
    }
}
