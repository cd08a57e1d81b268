/*
 * Shows search results in ProductSearchActivity's list, with one ProductSearchListItem row per
 * item holding the market name and an image loaded by SetUrlDrawable. It reads the caller's list
 * by reference and, unlike the product grid adapter, leaves the items unchanged.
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
    class ProductSearchAdapter : BaseAdapter<ProductSearchItem>
    {
        private List<ProductSearchItem> items;
        private Activity context;

        public ProductSearchAdapter(Activity context, List<ProductSearchItem> items)
            : base()
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            // The id is the position, so ids shift if the list order changes.
            return position;
        }

        public override ProductSearchItem this[int position]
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
            // Only a null convertView is inflated; a recycled row gets its text and image set
            // again below.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.ProductSearchListItem, null);
            }
            view.FindViewById<TextView>(Resource.Id.ProductSearchItem).Text = item.ProductMarketName;

            // Swaps the 48 size for 300 in .png and .jpg URLs, so .../p_48.png becomes
            // .../p_300.png, while other URLs pass unchanged; the item keeps its own URL.
            view.FindViewById<ImageView>(Resource.Id.imageViewConcernImage).SetUrlDrawable(item.ProductImg.Replace("48.png", "300.png").Replace("48.jpg", "300.jpg"));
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
