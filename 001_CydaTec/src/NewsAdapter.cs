/*
 * Adapts a list of NewsItem to a list view: Count and the indexer read the list passed in, item
 * IDs are just positions, and GetView reuses a recycled row when it gets one, inflating
 * news_list_item only otherwise.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace CydaTec
{
	/// <summary>
	/// Binds news items to list rows showing the title and the creation date.
	/// </summary>
	class NewsAdapter : BaseAdapter<NewsItem>
	{
		/// <summary>
		/// Held by reference; later changes show only after the adapter is told the data changed.
		/// </summary>
		List<NewsItem> items;
		Activity context;
		public NewsAdapter(Activity context, List<NewsItem> items) : base()
		{
			this.context = context;
			this.items = items;
		}
		public override long GetItemId(int position)
		{
			return position;
		}
		public override NewsItem this[int position]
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
			// A recycled row still holds old text, so both fields are set below every time.
			if (view == null)
				view = context.LayoutInflater.Inflate(Resource.Layout.news_list_item, null);
			view.FindViewById<TextView>(Resource.Id.newsTitle).Text = item.title;
			view.FindViewById<TextView>(Resource.Id.newsDate).Text = item.create_date;
			return view;
		}
	}
}
