/*
 * Shows product lines for the device's locale country in a grid and routes taps and searches to
 * other screens. When the view is created it checks the network, fetches the line list as JSON
 * through Data and deserializes it into ProductLineList. It binds that list to the grid only when
 * it has at least one entry. Grid taps pass the tapped line's level ids and name to
 * ProductListActivity, and a submitted search keyword opens ProductSearchActivity. Every analytics
 * call reuses the user name read from default preferences in OnCreateView, and the startTime set
 * in OnCreate is paired with each OnResume to report load timing.
 */
using System;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content;
using Android.Content.Res;
using Android.Preferences;
using Android.Support.V4.App;
using Android.Support.V4.View;
using DK.Ostebaronen.Droid.ViewPagerIndicator;

using System.Web;
using System.Linq;
using Java.Util;
using System.Collections.Generic;
using Newtonsoft.Json;
using Android.Media;
using Android.Database.Sqlite;
using Android.Support.V4.Widget;
using Android.Database;

namespace CydaTec.Fragments
{
    public class ProductFragment : Android.Support.V4.App.Fragment, SearchView.IOnQueryTextListener, SearchView.IOnCloseListener
    {
        /// <summary>
        /// Filled by loadProductData. Grid positions index directly into it because the same list
        /// is handed to the adapter.
        /// </summary>
        private List<ProductLineItem> ProductLineList;
        /// <summary>
        /// Filled only by loadProductSearchData and read by position in ListOnItemClick.
        /// </summary>
        private List<ProductSearchItem> ProductSearchList;
        SearchView searchView;
        Android.Views.View view;
        GridView grid;
        DateTime startTime;
        string userName = string.Empty;
        GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();

        public ProductFragment()
        {
            // The fragment instance survives configuration changes, so OnCreate and startTime are
            // not rerun then. OnCreateView and its fetch still run again for each new view.
            RetainInstance = true;
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            base.OnCreateView(inflater, container, savedInstanceState);
            view = inflater.Inflate(Resource.Layout.GridViewList, null);
            grid = view.FindViewById<GridView>(Resource.Id.gridview);

            // When offline, the list keeps whatever it held and a toast is shown. With a retained
            // instance, a list from an earlier view can still be bound below.
            if (Data.checkNetwork(Activity))
            {
                loadProductData();
            }
            else
            {
                Toast.MakeText(Activity, Resources.GetString(Resource.String.networkFailMain), ToastLength.Short).Show(); 
            }

            // Read after the fetch but before any tap or resume, so click, search and screen
            // tracking all see it. A missing key yields null.
            ISharedPreferences preference = PreferenceManager.GetDefaultSharedPreferences(Activity);
            userName = preference.GetString("UserName", null);

            // An empty or failed result leaves the grid without an adapter or click handler, so
            // the screen stays blank.
            if (ProductLineList != null && ProductLineList.Count > 0)
            {
                grid.Adapter = new ProductAdapter(Activity, ProductLineList);
                grid.ItemClick += GridOnItemClick;
            }

            return view;
        }

        private void GridOnItemClick(object sender, AdapterView.ItemClickEventArgs itemClickEventArgs)
        {
            // Logged before the network check, so taps are counted even when the navigation below
            // is refused.
            ga.eventTracking(Activity, "BriveriaProducts", userName, "Click", ProductLineList[itemClickEventArgs.Position].ProductLineName);

            if (Data.checkNetwork(Activity))
            {
                Intent intent = new Intent(Activity, typeof(ProductListActivity));
                intent.PutExtra("ProductLevel1Id", ProductLineList.ElementAt<ProductLineItem>(itemClickEventArgs.Position).ProductLevel1Id);
                intent.PutExtra("ProductLevel2Id", ProductLineList.ElementAt<ProductLineItem>(itemClickEventArgs.Position).ProductLevel2Id);
                intent.PutExtra("ProductLineName", ProductLineList.ElementAt<ProductLineItem>(itemClickEventArgs.Position).ProductLineName);
                StartActivity(intent);
            }
            else
            {
                Toast.MakeText(Activity, Resources.GetString(Resource.String.networkFailMain), ToastLength.Short).Show(); 
            }
        }

        public void loadProductData()
        {
            // The country comes from the device locale (for example "TW"), not from the account
            // country stored in preferences.
            string CountryCode = Java.Util.Locale.Default.Country;
            string Result = Data.getProductLine(CountryCode);

            try
            {
                ProductLineList = JsonConvert.DeserializeObject<List<ProductLineItem>>(Result);
            }
            catch (Exception ex)
            {
                string se = ex.Message;
                Intent i = new Intent(this.Activity, typeof(MainActivity));
                i.SetFlags(ActivityFlags.ClearTop);
                StartActivity(i);
            }
        }
        public void loadProductSearchData(string keyword)
        {
            string CountryCode = Java.Util.Locale.Default.Country;
            // Same flow as loadProductData but for keyword search results. The third argument is
            // passed through as given.
            string Result = Data.getProductSearchResult(CountryCode, keyword,1);

            try
            {
                ProductSearchList = JsonConvert.DeserializeObject<List<ProductSearchItem>>(Result);
            }
            catch (Exception ex)
            {
                string se = ex.Message;
                Intent i = new Intent(this.Activity, typeof(MainActivity));
                i.SetFlags(ActivityFlags.ClearTop);
                StartActivity(i);
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // A non-empty session key picks the shopping-cart menu, otherwise the search menu. The
            // lookup below needs menu_search with a SearchView action view in both.
            ISharedPreferences preference = PreferenceManager.GetDefaultSharedPreferences(Activity);
            String UserSessionKey = preference.GetString("UserSessionKey", null);
            if (UserSessionKey != null && UserSessionKey != "")
                inflater.Inflate(Resource.Menu.CourseShoppingCart, menu);
            else
                inflater.Inflate(Resource.Menu.CourseSearch, menu);
            searchView = (SearchView)menu.FindItem(Resource.Id.menu_search).ActionView;
            searchView.SetOnQueryTextListener(this);
            searchView.SetOnCloseListener(this);
        }

        /// <summary>
        /// Returning true marks the change as handled, so typing alone triggers nothing and work
        /// only happens on submit.
        /// </summary>
        public bool OnQueryTextChange(string newText)
        {

            return true;
        }


        public bool OnQueryTextSubmit(string keyword)
        {
            // Collapsing the view and dropping focus closes the keyboard before the search screen
            // is pushed.
            searchView.SetIconifiedByDefault(true);
            searchView.ClearFocus();
            ga.eventTracking(Activity, "BriveriaProducts/Search", userName, "Input", keyword);
            Intent intent = new Intent(Activity, typeof(ProductSearchActivity));
            intent.PutExtra("Keyword", keyword);
            StartActivity(intent);
            return true;
        }

        /// <summary>
        /// Returning true tells SearchView the listener handled the close, which replaces its
        /// default clear-and-collapse behaviour.
        /// </summary>
        public bool OnClose()
        {
            return true;
        }

        /// <summary>
        /// Positions index ProductSearchList, so the search results must be loaded into that list
        /// before this handler serves a list.
        /// </summary>
        private void ListOnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (Data.checkNetwork(Activity))
            {
                Intent intent = new Intent(Activity, typeof(ProductContentActivity));
                intent.PutExtra("ProductName", ProductSearchList.ElementAt<ProductSearchItem>(e.Position).ProductMarketName);
                intent.PutExtra("ProductHashedId", ProductSearchList.ElementAt<ProductSearchItem>(e.Position).ProductHashedId);
                intent.PutExtra("Image", ProductSearchList.ElementAt<ProductSearchItem>(e.Position).ProductImg);
                StartActivity(intent);
            }
            else
            {
                Toast.MakeText(Activity, Resources.GetString(Resource.String.networkFailMain), ToastLength.Short).Show(); 
            }
        }

        public override void OnCreate(Bundle SavedInstanceState)
        {
            base.OnCreate(SavedInstanceState);

            // Stamped once per instance. Each OnResume measures from here, so later resumes report
            // the time since creation rather than since that resume.
            startTime = System.DateTime.Now;

        }

        public override void OnResume()
        {
            base.OnResume();

            ga.screenTracking(this.Activity, "BriveriaProducts", userName);

            DateTime endTime = System.DateTime.Now;

            ga.timingTracking(Activity, "BriveriaProducts", userName, startTime, endTime, "Load", null);
        }
    }
}
