/*
 * Feeds a list view with one row per SerialNoInfo record, showing its title, date, a colored
 * status label with an icon, and an optional thumbnail. The adapter keeps the list reference the
 * activity passes in, so Count and the indexer follow any later changes to that list. GetView
 * reads the record at the requested position each time a row is drawn. Rows are recycled, so
 * GetView sets the status text, color, icon and thumbnail frame visibility on every call, not only
 * when a row is first inflated.
 */
using System;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Net;
using Android.Graphics;

namespace CydaTec
{
	class SerialNoAdapter : BaseAdapter<SerialNoInfo>
	{
		List<SerialNoInfo> items;
		/// <summary>
		/// The activity supplies the layout inflater and the string resources used for every row.
		/// </summary>
		Activity context;
		public SerialNoAdapter(Activity context, List<SerialNoInfo> items) : base()
		{
			this.context = context;
			this.items = items;
		}
		/// <summary>
		/// Row ids are just positions, so an id names a record only while the list order stays the
		/// same.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}
		public override SerialNoInfo this[int position]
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
            // A recycled row is reused as it is, and only a null convertView leads to inflating a
            // new SerialNoRecord layout.
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.SerialNoRecord, null);
			// Fill our data
			view.FindViewById<TextView>(Resource.Id.Title).Text = item.Title;
			view.FindViewById<TextView>(Resource.Id.Date).Text = item.Date;
			// Status is matched as a string. "1" shows the SerialNoStatus1 text in blue with the
			// success icon. "3" shows the record's ERROR_MEMO in dark orange. "2" shows the
			// SerialNoStatus0 text in gray. "0" and any other value, null included, show the
			// SerialNoStatus0 text in red. Every case except "1" uses the processing icon.
			switch (item.Status)
			{
			    case "0":
				    view.FindViewById<TextView>(Resource.Id.Status).Text = context.Resources.GetString(Resource.String.SerialNoStatus0);
				    view.FindViewById<TextView>(Resource.Id.Status).SetTextColor(Android.Graphics.Color.Red);
				    view.FindViewById<ImageView>(Resource.Id.StatusImage).SetImageResource(Resource.Drawable.SerialNoStatusProcessing);
				    break;
			    case "1":
				    view.FindViewById<TextView>(Resource.Id.Status).Text = context.Resources.GetString(Resource.String.SerialNoStatus1);
				    view.FindViewById<TextView>(Resource.Id.Status).SetTextColor(Android.Graphics.Color.Rgb(0, 113, 188));
				    view.FindViewById<ImageView>(Resource.Id.StatusImage).SetImageResource(Resource.Drawable.SerialNoStatusSuccess);
				    break;
			    case "2":
				    view.FindViewById<TextView>(Resource.Id.Status).Text = context.Resources.GetString(Resource.String.SerialNoStatus0);
				    view.FindViewById<TextView>(Resource.Id.Status).SetTextColor(Android.Graphics.Color.Rgb(140, 140, 140));
				    view.FindViewById<ImageView>(Resource.Id.StatusImage).SetImageResource(Resource.Drawable.SerialNoStatusProcessing);
				    break;
			    case "3":
				    view.FindViewById<TextView>(Resource.Id.Status).Text = item.ERROR_MEMO;
				    view.FindViewById<TextView>(Resource.Id.Status).SetTextColor(Android.Graphics.Color.DarkOrange);
				    view.FindViewById<ImageView>(Resource.Id.StatusImage).SetImageResource(Resource.Drawable.SerialNoStatusProcessing);
				    break;
			    default:
				    view.FindViewById<TextView>(Resource.Id.Status).Text = context.Resources.GetString(Resource.String.SerialNoStatus0);
				    view.FindViewById<TextView>(Resource.Id.Status).SetTextColor(Android.Graphics.Color.Red);
				    view.FindViewById<ImageView>(Resource.Id.StatusImage).SetImageResource(Resource.Drawable.SerialNoStatusProcessing);
				    break;
			}
			// Image
			if (item.Image != "" && item.Image != null)
            {
                // A recycled row's old picture is cleared and a gray background set before the new
                // bitmap is loaded, with 100 and 100 passed as the target size.
                view.FindViewById<ImageView>(Resource.Id.Image).SetImageResource(0);
				view.FindViewById<ImageView>(Resource.Id.Image).SetBackgroundColor(Android.Graphics.Color.Gray);
                using (var bitmap = BitmapHelpers.LoadAndResizeBitmap(item.Image, 100, 100))
                    view.FindViewById<ImageView>(Resource.Id.Image).SetImageBitmap(bitmap);
				view.FindViewById<ImageView>(Resource.Id.ImageFrame).Visibility = ViewStates.Visible;
			}
			else
			{
				view.FindViewById<ImageView>(Resource.Id.ImageFrame).Visibility = ViewStates.Gone;
			}
			return view;
		}
        /// <summary>
        /// Downloads the bytes at url synchronously with WebClient and decodes them into a Bitmap.
        /// It returns null when the download yields no bytes and does not catch exceptions from the
        /// download or the decode. Called on the UI thread, it holds that thread for the whole
        /// download.
        /// </summary>
        Bitmap GetImageBitmapFromUrl(string url)
        {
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
	/// <summary>
	/// One list row's data, all strings. Status carries the code the adapter switches on,
	/// ERROR_MEMO is displayed only when Status is "3", and the adapter does not read Time.
	/// </summary>
	class SerialNoInfo
	{
		public string Title { get; set; }
		public string Date { get; set; }
		public string Time { get; set; }
		public string Status { get; set; }
        public string Image { get; set; }
        public string ERROR_MEMO { get; set; }
	}
}
