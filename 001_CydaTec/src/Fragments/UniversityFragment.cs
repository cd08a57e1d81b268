/*
 * Hosts the university course tabs: a ViewPager driven by CourseAdapter with a TabPageIndicator
 * above it, shown through ProgressFragment's content view. The layout is inflated in OnCreateView
 * and installed in OnActivityCreated. OnActivityCreated also reads account values from
 * preferences, starts a two-second delay before the content is shown and checks the
 * UNIVERSITY_PRODUCT_LINE table. An empty table shows an empty-state text instead of building the
 * pager. Otherwise the adapter builds tab fragments through ChildFragmentManager.
 */
using System;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Preferences;
using Android.Content;
using Android.Support.V4.View;

using DK.Ostebaronen.Droid.ViewPagerIndicator;
using CydaTec.Adapters;
using Android.Database.Sqlite;
using Android.Database;

namespace CydaTec.Fragments
{
    public class UniversityFragment : ProgressFragment
    {
        Android.Views.View m_ContentView;
        ViewPager m_ViewPager;
        TabPageIndicator m_PageIndicator;
        Android.Support.V4.App.FragmentPagerAdapter m_Adapter;

        int versionCode;
        DateTime startTime;
        string userName = string.Empty;

        private void ShowContentRunnable()
        {
            ContentShown = true;

        }
        Android.OS.Handler m_Handler = new Android.OS.Handler();

        public UniversityFragment()
        {
            RetainInstance = true;
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The timing starts here, so each recreated view restarts the measurement reported in
            // OnResume.
            startTime = System.DateTime.Now;
            HasOptionsMenu = true;
            base.OnCreateView(inflater, container, savedInstanceState);
            Android.Views.View view = inflater.Inflate(Resource.Layout.university_list, null);

            m_ContentView = view;

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            ContentView = m_ContentView;
            SetEmptyText(Resource.String.supportLoadData);

            m_ViewPager = ContentView.FindViewById<ViewPager>(Resource.Id.viewPager);
            // Keeps up to four pages on each side of the current one alive instead of destroying
            // them when swiped away.
            m_ViewPager.OffscreenPageLimit = 4;
            m_PageIndicator = ContentView.FindViewById<TabPageIndicator>(Resource.Id.indicator);

            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);
            string UserSessionKey = prefs.GetString("UserSessionKey", null);
            string Country = prefs.GetString("Country", null);
            string CountryCode = prefs.GetString("CountryCode", null);
            userName = prefs.GetString("UserName", null);

            versionCode = prefs.GetInt("VersionCode", 0);

            // Content stays hidden behind the progress view until the delayed callback fires,
            // whatever the outcome below.
            ObtainData();

            // In mode 0, TW and JP accounts have their session key replaced by a fixed per-country
            // value before it reaches the adapter. The mode check runs first, so CountryCode is
            // only read in mode 0.
            if (Data.mode.Equals(0) && CountryCode.Equals("TW"))
            {
                UserSessionKey = "TW_TEST_SESSION_KEY_PLACEHOLDER";
            }
            else if (Data.mode.Equals(0) && CountryCode.Equals("JP"))
            {
                UserSessionKey = "JP_TEST_SESSION_KEY_PLACEHOLDER";
            }

            DataManagerHelper helper = new DataManagerHelper(Activity);
            SQLiteDatabase db = helper.WritableDatabase;

            // Only the row count is used here. The cursor is closed right after the choice is
            // made.
            ICursor cursor = db.Query("UNIVERSITY_PRODUCT_LINE", null, null, null, null, null, null);
            if (cursor == null || cursor.Count.Equals(0))
            {
                ContentView.FindViewById<TextView>(Resource.Id.textEmpty).Visibility = ViewStates.Visible;
                ContentView.FindViewById<LinearLayout>(Resource.Id.emptyView).Visibility = ViewStates.Gone;
            }
            else
            {
                // ChildFragmentManager nests the tab fragments inside this fragment, so they
                // follow its lifecycle.
                m_Adapter = new CourseAdapter(Activity, ChildFragmentManager, UserSessionKey, Country, versionCode);

                m_ViewPager.Adapter = m_Adapter;
                m_PageIndicator.SetViewPager(m_ViewPager);
                m_PageIndicator.CurrentItem = 0;
            }
            if (cursor != null) cursor.Close();

        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.CourseSearch, menu);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            m_Handler.RemoveCallbacks(ShowContentRunnable);
        }

        private void ObtainData()
        {
            ContentShown = false;
            // ContentShown becomes true after a 2000 ms delay. OnDestroyView removes the callback
            // if the view goes first.
            m_Handler.PostDelayed(ShowContentRunnable, 2000);
        }

        public override void OnResume()
        {
            base.OnResume();
            GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
            ga.screenTracking(this.Activity, "University", userName);
            DateTime endTime = System.DateTime.Now;

            ga.timingTracking(Activity, "University", userName, startTime, endTime, "Load", null);
        }
    }
}
