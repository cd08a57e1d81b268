/*
 * Supplies course rows to a list view from an in-memory list, reusing recycled row views. Each row
 * shows the title, effective date, level and image, and hides the points or credits line when its
 * value is the string "0".
 */
#region

using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System.Net;
using UrlImageViewHelper;

#endregion

namespace CydaTec
{
    internal class UniversityCourseAdapter : BaseAdapter<UniversityCourseItem>
    {
        private List<UniversityCourseItem> items;
        private Activity context;

        public UniversityCourseAdapter(Activity context, List<UniversityCourseItem> items)
        {
            this.context = context;
            this.items = items;
        }

        /// <summary>
        /// The row ID is just the position, so it changes if the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override UniversityCourseItem this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Every field is set on every call, because a recycled view still holds the previous row's
        /// values.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            var view = convertView;
            if (view == null)
            {
                // Inflated without a parent, and only when no recycled view is passed in.
                view = context.LayoutInflater.Inflate(Resource.Layout.coursemain_list_item, null);
            }
            // Only the "&amp;" entity is decoded; any other HTML entity appears as is.
            view.FindViewById<TextView>(Resource.Id.title).Text = item.title.Replace("&amp;", "&");
            // Convert.ToDateTime parses with the current culture and throws on an unreadable date
            // string. The output is always yyyy/MM/dd.
            view.FindViewById<TextView>(Resource.Id.effectiveDate).Text = Convert.ToDateTime(item.effectivedate).ToString("yyyy/MM/dd");
            view.FindViewById<TextView>(Resource.Id.level).Text = item.level;
            // A point value of "0" hides the whole Points row; any other shows it again on a
            // reused view.
            if (!item.point.Equals("0"))
            { 
                view.FindViewById<TextView>(Resource.Id.point).Text = item.point;
                view.FindViewById<LinearLayout>(Resource.Id.Points).Visibility = ViewStates.Visible;
            }
            else
            {
                view.FindViewById<LinearLayout>(Resource.Id.Points).Visibility = ViewStates.Gone;
            }

            // Credits follow the same "0" rule as points.
            if (!item.credits.Equals("0"))
            {
                view.FindViewById<TextView>(Resource.Id.credits).Text = item.credits;
                view.FindViewById<LinearLayout>(Resource.Id.Credits).Visibility = ViewStates.Visible;
            }
            else
            {
                view.FindViewById<LinearLayout>(Resource.Id.Credits).Visibility = ViewStates.Gone;
            }

            // Loaded in the background, as the other lists load their images.
            view.FindViewById<ImageView>(Resource.Id.image).SetUrlDrawable(item.image);
            return view;
        }
    }
}
