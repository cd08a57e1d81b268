/*
 * Builds the AGP screen: a ViewPager whose pages come from an AGPAdapter given the session key
 * saved in default shared preferences, and a TabPageIndicator bound to that pager to draw one tab
 * per page.
 */
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Support.V4.View;
using Android.Views;
using CydaTec.Adapters;
using DK.Ostebaronen.Droid.ViewPagerIndicator;

namespace CydaTec.Fragments
{
    /// <summary>
    /// AGP figures: one tab per product from the AGP service (AGPAdapter).
    /// </summary>
    public class AGPFragment : Android.Support.V4.App.Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.fragment_agp, null);

            // GetString gives null when no session key has been saved, and that null is passed to
            // AGPAdapter as is.
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);
            ViewPager viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);
            // The child fragment manager is used because the pager's pages are fragments nested
            // inside this one.
            viewPager.Adapter = new AGPAdapter(ChildFragmentManager, prefs.GetString("UserSessionKey", null));
            // SetViewPager needs the pager to have its adapter already, so this must follow the
            // line above.
            view.FindViewById<TabPageIndicator>(Resource.Id.indicator).SetViewPager(viewPager);
            return view;
        }
    }
}
