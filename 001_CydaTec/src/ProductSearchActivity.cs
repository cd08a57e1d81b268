/*
 * Shows search results for a keyword in a list and lets the user search again from the action bar.
 * The keyword arrives as an intent extra, and OnCreateOptionsMenu puts it in the SearchView and
 * calls OnQueryTextSubmit itself, so the first search starts when the menu is built rather than in
 * OnCreate. Each submit hides the old results, then waits and fetches on a worker thread through
 * loadProductSearchData into ProductSearchList. It then shows either the list or a no-data text on
 * the UI thread. Tapping a row opens ProductContentActivity for that product.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Net;
using Android.Runtime;
using Android.Views.InputMethods;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Threading;
using Android.Content.PM;
using Android.Text;
using Android.Views;
using Android.Text.Style;
using Android.Preferences;
using Android.Media;

namespace CydaTec
{
    /// <summary>
    /// SingleTop makes a start of this activity while it is already on top reuse that instance
    /// instead of stacking another.
    /// </summary>
    [Activity(Icon = "@drawable/icon", Theme = "@style/Theme.Cydatec",
        LaunchMode = LaunchMode.SingleTop,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProductSearchActivity : Activity, SearchView.IOnQueryTextListener, SearchView.IOnCloseListener
    {
        private string userName = string.Empty;
        private GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
        /// <summary>
        /// Written by loadProductSearchData on a worker thread and read on the UI thread; the
        /// adapter and ListOnItemClick index this same list.
        /// </summary>
        private List<ProductSearchItem> ProductSearchList;
        private SearchView searchView;
        private View view;
        private ListView list;
        private DateTime startTime;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            startTime = DateTime.Now;
            //設定
            SetContentView(Resource.Layout.ProductSearch);
            ActionBar.Title = this.Resources.GetString(Resource.String.app_name);
            ActionBar.SetHomeButtonEnabled(true);
            ActionBar.SetDisplayHomeAsUpEnabled(true);
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            userName = prefs.GetString("UserName", null);
        }
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences(this);
            String UserSessionKey = pref.GetString("UserSessionKey", null);
            if (UserSessionKey != null && UserSessionKey != "")
            { MenuInflater.Inflate(Resource.Menu.Option1, menu); }
            else
            { MenuInflater.Inflate(Resource.Menu.Option2, menu); }
            searchView = (SearchView)(menu.FindItem(Resource.Id.let_searchView)).ActionView;
            // Without an extra, the placeholder text itself becomes the search keyword.
            string keyword = Intent.GetStringExtra("Keyword") ?? "Data not available";
            // False sets the text without submitting; the direct call below starts the search
            // instead.
            searchView.SetQuery(keyword, false);
            // Keeps the search field expanded rather than collapsed to an icon.
            searchView.SetIconifiedByDefault(false);
            // The direct call runs the search before the listener is even set, and it runs again
            // each time this method runs.
            OnQueryTextSubmit(keyword);
            searchView.SetOnQueryTextListener(this);
            searchView.SetOnCloseListener(this);
            return true;
        }
        public bool OnQueryTextChange(string keyword)
        {
            // True marks text changes as handled, so SearchView does not show suggestions of its
            // own.
            return true;
        }
        public bool OnQueryTextSubmit(string keyword)
        {
            searchView.ClearFocus();
            list = FindViewById<ListView>(Resource.Id.listView);
            // The old list and the no-data text are hidden first, so nothing stale shows during
            // the wait.
            list.Visibility = ViewStates.Gone;
            FindViewById<TextView>(Resource.Id.txNoData).Visibility = ViewStates.Gone;
            // Without a network only a toast is shown, and the list stays hidden.
            if (Data.checkNetwork(this))
            {
                FindViewById<ProgressBar>(Resource.Id.progressBarLoading).Visibility = ViewStates.Visible;
                Task.Factory.StartNew(delegate
                {
                    // The search waits four seconds and fetches on a worker thread, then shows
                    // the results on the UI thread.
                    Thread.Sleep(4000);
                    loadProductSearchData(keyword);
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            // A null list shows neither the list nor the no-data text, only the
                            // cleared screen.
                            if (ProductSearchList != null)
                            {
                                // A search with no match returns one item with an empty hashed id
                                // (or no item), so an empty first id means no results.
                                if (ProductSearchList.Count > 0 && ProductSearchList[0].ProductHashedId != null && !ProductSearchList[0].ProductHashedId.Equals("")) //skin 沒有搜尋到時會有一個空物件
                                {
                                    list.Visibility = ViewStates.Visible;
                                    list.Adapter = new ProductSearchAdapter(this, ProductSearchList);
                                    // Removing before adding keeps exactly one handler on the
                                    // list, however many searches run.
                                    list.ItemClick -= ListOnItemClick;
                                    list.ItemClick += ListOnItemClick;
                                }
                                else
                                {
                                    list.Visibility = ViewStates.Gone;
                                    FindViewById<TextView>(Resource.Id.txNoData).Visibility = ViewStates.Visible;
                                }
                            }
                        }
                        catch (Exception err)
                        {
                            string a = err.Message;
                        }
                    });
                    // Posted after the results block, so the bar goes away once the outcome is on
                    // screen.
                    RunOnUiThread(() =>
                    {
                        FindViewById<ProgressBar>(Resource.Id.progressBarLoading).Visibility = ViewStates.Gone;
                    });
                });
            }
            else
            { Toast.MakeText(this, this.Resources.GetString(Resource.String.ErrorC01), ToastLength.Long).Show(); }
            return true;
        }

        public bool OnClose()
        {
            // True overrides the default close action, so the close button does not clear or
            // collapse the field.
            return true;
        }
        private void ListOnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The event is logged before the network check, so a click without a network is still
            // tracked; the market name is passed on as the product name.
            ga.eventTracking(this, "BriveriaProducts/Search", userName, "Click", ProductSearchList[e.Position].ProductMarketName);
            if (Data.checkNetwork(this))
            {
                Intent intent = new Intent(this, typeof(ProductContentActivity));
                intent.PutExtra("ProductName", ProductSearchList[e.Position].ProductMarketName);
                intent.PutExtra("ProductHashedId", ProductSearchList[e.Position].ProductHashedId);
                // ProductImg goes on unchanged, because the adapter changes only the URL it
                // displays.
                intent.PutExtra("Image", ProductSearchList[e.Position].ProductImg);
                this.StartActivity(intent);
            }
            else
            { Toast.MakeText(this, this.Resources.GetString(Resource.String.ErrorC01), ToastLength.Long).Show(); }
        }

        /// <summary>
        /// Runs on the worker thread started by OnQueryTextSubmit; it only sets ProductSearchList,
        /// and the caller updates the views.
        /// </summary>
        public void loadProductSearchData(string keyword)
        {
            // The country comes from the device locale, as on the product list screen.
            string country = Java.Util.Locale.Default.Country;
            try
            {
                string json_result = Data.getProductSearchResult(country, keyword, 1);
                ProductSearchList = JsonConvert.DeserializeObject<List<ProductSearchItem>>(json_result);
            }
            catch (Exception err)
            {
                string a = err.Message;
                // On a fetch or parse failure, ProductSearchList keeps its previous value, and
                // MainActivity is started with ClearTop, which finishes the activities above an
                // existing MainActivity instance.
                Intent intent = new Intent(this, typeof(MainActivity));
                intent.SetFlags(ActivityFlags.ClearTop);
                this.StartActivity(intent);
            }
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            ISharedPreferencesEditor editor = prefs.Edit();
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    this.Finish();
                    return true;
                case Resource.Id.let_about:
                    ga.eventTracking(this, this.ActionBar.Title, userName, "Click", "About");
                    Intent about = new Intent(this, typeof(AboutActivity));
                    // SingleTop reuses an AboutActivity that is already on top instead of starting
                    // another.
                    about.SetFlags(ActivityFlags.SingleTop);
                    this.StartActivity(about);
                    return true;
                case Resource.Id.let_exit:
                    ga.eventTracking(this, this.ActionBar.Title, userName, "Click", "Exit");
                    editor.Remove("UserSessionKey");
                    editor.Remove("Country");
                    editor.Remove("PasswordEncryption");
                    // As on the product list screen, the three login keys are removed and
                    // committed before the process ends.
                    editor.Commit();
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    return true;
                case Resource.Id.let_logout:
                    ga.eventTracking(this, this.ActionBar.Title, userName, "Click", "Logout");
                    editor.Remove("UserSessionKey");
                    editor.Remove("Country");
                    editor.Remove("PasswordEncryption");
                    editor.Apply();
                    Intent login = new Intent(this, typeof(MainActivity));
                    login.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                    this.StartActivity(login);
                    this.Finish();
                    return true;
            }
            // This switch has no let_Login case, so that id, like any other unhandled one, goes to
            // the base implementation.
            return base.OnOptionsItemSelected(item);
        }
        protected override void OnResume()
        {
            base.OnResume();
            ga.screenTracking(this, "BriveriaProducts/Search", userName);
            // startTime is set only in OnCreate, so later resumes report the whole time since
            // creation.
            DateTime endTime = DateTime.Now;
            ga.timingTracking(this, "BriveriaProducts/Search", userName, startTime, endTime, "Load", null);
        }
    }
}
