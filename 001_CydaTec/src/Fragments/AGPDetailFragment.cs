/*
 * Shows the one AGPItem it was built with: the constructor keeps the item, and OnCreateView
 * inflates the detail layout and copies each of the item's label and value strings into its
 * matching TextView, with no formatting of its own.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

namespace CydaTec.Fragments
{
    /// <summary>
    /// One product's AGP figures, each label with its value, as the service sends them.
    /// </summary>
    class AGPDetailFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Set once by the constructor and only read in OnCreateView, so the page always shows the
        /// figures it was created with.
        /// </summary>
        AGPItem item;

        public AGPDetailFragment(AGPItem item)
        {
            this.item = item;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Inflated without a parent, so the view comes back unattached and the fragment
            // manager adds it to the container itself.
            View view = inflater.Inflate(Resource.Layout.fragment_agp_detail, null);

            // Each pair below fills a label view and a value view straight from the item's
            // strings, so any units or rounding must already be in the item.
            view.FindViewById<TextView>(Resource.Id.period).Text = item.period;
            view.FindViewById<TextView>(Resource.Id.targetText).Text = item.targetText;
            view.FindViewById<TextView>(Resource.Id.targetValue).Text = item.targetValue;
            view.FindViewById<TextView>(Resource.Id.resultText).Text = item.resultText;
            view.FindViewById<TextView>(Resource.Id.resultValue).Text = item.resultValue;
            view.FindViewById<TextView>(Resource.Id.hitRateText).Text = item.hitRateText;
            view.FindViewById<TextView>(Resource.Id.hitRateValue).Text = item.hitRateValue;
            view.FindViewById<TextView>(Resource.Id.nextRebateText).Text = item.nextRebateText;
            view.FindViewById<TextView>(Resource.Id.nextRebateValue).Text = item.nextRebateValue;
            view.FindViewById<TextView>(Resource.Id.potentialRebateText).Text = item.potentialRebateText;
            view.FindViewById<TextView>(Resource.Id.potentialRebateValue).Text = item.potentialRebateValue;
            view.FindViewById<TextView>(Resource.Id.rebateEarnedText).Text = item.rebateEarnedText;
            view.FindViewById<TextView>(Resource.Id.rebateEarnedValue).Text = item.rebateEarnedValue;
            return view;
        }
    }
}
