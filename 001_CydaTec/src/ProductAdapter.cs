/*
 * Binds a list of product lines to rows that show each product line's name and a thumbnail. The
 * thumbnail is loaded from its URL through UrlImageViewHelper's SetUrlDrawable. The image URL is
 * rewritten from its "100" variant to the "300" variant, and rows are reused through convertView.
 */
using System;
using System.Collections.Generic;
using System.Net;

using UrlImageViewHelper;

using Android.Widget;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Graphics;

namespace CydaTec
{
	class ProductAdapter : BaseAdapter<ProductLineItem> {

		List<ProductLineItem> items;
		Activity context;
		public ProductAdapter(Activity context, List<ProductLineItem> items)
		{
			this.context = context;
			this.items = items;
		}

		public override long GetItemId(int position)
		{
			// The row id is just the position.
			return position;
		}

		public override ProductLineItem this[int position]
		{
			get { return items[position]; }
		}

		public override int Count
		{
			get { return items.Count; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			ProductLineItem item = items[position];

			View view = convertView; // re-use an existing view, if one is available
			if (view == null) // otherwise create a new one
				view = context.LayoutInflater.Inflate(Resource.Layout.productItem, null);

			view.FindViewById<TextView>(Resource.Id.productName).Text = item.ProductLineName;
			// For example, "p_100.png" becomes "p_300.png"; URLs without those endings are used
			// unchanged.
			view.FindViewById<ImageView>(Resource.Id.productThumb).SetUrlDrawable(item.ProductLineImg.Replace("100.png", "300.png").Replace("100.jpg", "300.jpg"));
	
			return view;

		}

		private Bitmap GetImageBitmapFromUrl(string url)
		{
			// Downloads synchronously on the calling thread and returns null when the response is
			// empty.
			Bitmap imageBitmap = null;

			using (var webClient = new WebClient())
			{
				var imageBytes = webClient.DownloadData(url);
				if (imageBytes != null && imageBytes.Length > 0)
				{
					imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
				}
			}
			return imageBitmap;
		}
	}

}
