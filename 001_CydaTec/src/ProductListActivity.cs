/*
 * Shows the products of one product line in a grid and handles this screen's action-bar menu,
 * including an inline login panel. OnCreate reads the line name and id from the intent, fetches a
 * JSON list on a worker thread, and builds the grid on the UI thread. ProductListList is the one
 * list that both the adapter and the click handler index by position. Which menu appears depends
 * on whether a session key is stored: OnCreateOptionsMenu picks the menu, and a successful login
 * stores the key and calls InvalidateOptionsMenu so that choice is made again. A submitted search
 * opens ProductSearchActivity with the keyword.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Widget;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using Android.Graphics;
using System.Threading;
using Android.Views;
using Android.Views.InputMethods;
using Java.Util;
using Newtonsoft.Json;
using Android.Preferences;
using Android.Media;

namespace CydaTec
{
    [Activity(Icon = "@drawable/Icon", Theme = "@style/Theme.Cydatec")]
    public class ProductListActivity : Activity, SearchView.IOnQueryTextListener
    {
        /// <summary>
        /// Read from preferences in OnCreate and replaced after a successful inline login; it is
        /// passed as the user argument to every ga call in this class.
        /// </summary>
        private string userName = string.Empty;
        private GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
        /// <summary>
        /// Read from preferences and given unchanged to both the password encoding and the account
        /// check, so a missing key passes an empty string to both.
        /// </summary>
        private string imei = "";
        /// <summary>
        /// Null until the JSON is parsed; the grid adapter holds this same list, so a position from
        /// the grid indexes it directly.
        /// </summary>
        private List<ProductListItem> ProductListList;
        private GridView gridView;
        private SearchView searchView;
        private DateTime startTime;
        /// <summary>
        /// Instance state only, so a recreated activity attaches the login Click handler again on
        /// its first Login choice.
        /// </summary>
        private bool loginClickAdded;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // OnResume runs before the worker below finishes, so the first timing covers setup up
            // to the resume, not the fetch.
            startTime = DateTime.Now;
            //設定
            ActionBar.SetHomeButtonEnabled(true);
            ActionBar.SetDisplayHomeAsUpEnabled(true);
            // Both extras fall back to a placeholder text; the id is passed unchanged to
            // Data.getProductList.
            string productLineName = Intent.GetStringExtra("ProductLineName") ?? "Data not available";
            string productLevel2Id = Intent.GetStringExtra("ProductLevel2Id") ?? "Data not available";
            ActionBar.Title = Resources.GetString(Resource.String.app_name);
            ActionBar.Subtitle = productLineName;
            //顯示商品類型畫面
            SetContentView(Resource.Layout.ProductList);
            //shardPref
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            // A missing UserName gives null and a missing IMEI gives an empty string; both are
            // used exactly as read.
            userName = prefs.GetString("UserName", null);
            imei = prefs.GetString("IMEI", "");
            // Shown before the worker starts, and hidden by the second UI post below whether or
            // not the load worked.
            FindViewById<ProgressBar>(Resource.Id.progressBarLoading).Visibility = ViewStates.Visible;
            // The delay and the fetch run on a worker thread; the parse and the grid are done
            // back on the UI thread.
            Task.Factory.StartNew(delegate
            {
                Thread.Sleep(1000);
                // The query uses the device locale's country code, such as "US", not the Country
                // preference saved at login.
                string country = Java.Util.Locale.Default.Country;
                string json_result;
                // A blocking call on the worker thread; its string is parsed only after the hop to
                // the UI thread.
                json_result = Data.getProductList(country, productLevel2Id);
                RunOnUiThread(() =>
                {
                    try
                    {
                        // A parse failure is caught and leaves ProductListList null, so the grid
                        // below gets no adapter.
                        ProductListList = JsonConvert.DeserializeObject<List<ProductListItem>>(json_result);
                    }
                    catch (Exception err)
                    {
                        string b = err.Message;
                    }
                    gridView = FindViewById<GridView>(Resource.Id.GridView);
                    // A null or empty list leaves the grid empty with no click handler attached,
                    // so no click can index into a missing list.
                    if (ProductListList != null && ProductListList.Count > 0)
                    {
                        gridView.Adapter = new ProductListAdapter(this, ProductListList);
                        gridView.ItemClick += gridView_ItemClick;
                    }
                });
                // Posted after the first block, so the UI thread runs it once the grid is filled.
                RunOnUiThread(() =>
                {
                    FindViewById<ProgressBar>(Resource.Id.progressBarLoading).Visibility = ViewStates.Gone;
                });
            });
        }
        private void gridView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position matches the list index because the adapter shows ProductListList in
            // order.
            ga.eventTracking(this, "BriveriaProducts/Category", userName, "Click", ProductListList[e.Position].ProductName);
            Intent intent = new Intent(this, typeof(ProductContentActivity));
            intent.PutExtra("ProductName", ProductListList[e.Position].ProductName);
            intent.PutExtra("ProductHashedId", ProductListList[e.Position].ProductHashedId);
            // Image may already hold the 300-size URL, because ProductListAdapter.GetView rewrites
            // it in place on the shared item when the cell is drawn.
            intent.PutExtra("Image", ProductListList[e.Position].Image);
            this.StartActivity(intent);
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // An editor is created for every menu choice, but only Exit and Logout write to it.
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
                    about.SetFlags(ActivityFlags.ClearTask);
                    this.StartActivity(about);
                    return true;
                case Resource.Id.let_exit:
                    ga.eventTracking(this, this.ActionBar.Title, userName, "Click", "Exit");
                    // Only the session key, country and encoded password are removed; UserName
                    // stays in preferences.
                    editor.Remove("UserSessionKey");
                    editor.Remove("Country");
                    editor.Remove("PasswordEncryption");
                    // Commit writes at once, so the removal is on disk before the process is
                    // killed.
                    editor.Commit();
                    // Kills the app's own process, so every activity of the app ends with it.
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    return true;
                case Resource.Id.let_logout:
                    ga.eventTracking(this, this.ActionBar.Title, userName, "Click", "Logout");
                    // Removes the same three keys as Exit, but Apply writes in the background
                    // because the process keeps running.
                    editor.Remove("UserSessionKey");
                    editor.Remove("Country");
                    editor.Remove("PasswordEncryption");
                    editor.Apply();
                    Intent login = new Intent(this, typeof(MainActivity));
                    // ClearTask with NewTask empties the task before MainActivity starts, so Back
                    // from the login screen cannot return here.
                    login.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                    this.StartActivity(login);
                    this.Finish();
                    return true;
                case Resource.Id.let_Login:
                    ga.eventTracking(this, this.ActionBar.Title, userName, "Click", "Login");
                    // The login panel is part of this screen's layout and is only made visible
                    // here; a successful login hides it again.
                    LinearLayout mmLayoutLogin = FindViewById<LinearLayout>(Resource.Id.layoutLogin);
                    mmLayoutLogin.Visibility = ViewStates.Visible;
                    Spinner spinnerCountry = FindViewById<Spinner>(Resource.Id.spinnerCountry);
                    // The spinner adapter is rebuilt from the country_name array on each Login
                    // choice, so the selection starts again at the first entry.
                    var adapter = ArrayAdapter.CreateFromResource(
                            this, Resource.Array.country_name, Android.Resource.Layout.SimpleSpinnerItem);
                    adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                    spinnerCountry.Adapter = adapter;
                    FindViewById<RelativeLayout>(Resource.Id.LayoutLoginContext).Visibility = ViewStates.Visible;
                    Button buttonLogin = FindViewById<Button>(Resource.Id.buttonLogin);
                    Vibrator vb = (Vibrator)GetSystemService(Context.VibratorService);
                    ProgressBar progressBarLoading = FindViewById<ProgressBar>(Resource.Id.progressBarLoading);
                    // The Click handler is added on the first opening of the panel only, so one
                    // tap runs one check however often Login is chosen.
                    if (!loginClickAdded)
                    buttonLogin.Click += delegate
                    {
                        // Vibrates for 100 ms as tap feedback, then shows the same progress bar
                        // the product fetch uses.
                        vb.Vibrate(100);
                        progressBarLoading.Visibility = ViewStates.Visible;
                        Task.Factory.StartNew(delegate
                        {
                            Thread.Sleep(1000);
                            // The fields are read on the UI thread after a one second pause, and
                            // the account check runs in this same UI block.
                            RunOnUiThread(() =>
                            {
                                Spinner spinner = FindViewById<Spinner>(Resource.Id.spinnerCountry);
                                EditText fieldUserName = FindViewById<EditText>(Resource.Id.fieldUserName);
                                EditText fieldUserPw = FindViewById<EditText>(Resource.Id.fieldUserPw);
                                TextView login_state = FindViewById<TextView>(Resource.Id.login_state);
                                try
                                {
                                    string[] result = null;
                                    // The password is encoded with the IMEI before the check; the
                                    // same encoded value is what gets saved on success.
                                    string EncodePw = Data.pwEncode(imei, fieldUserPw.Text);
                                    result = Data.accountCheck(spinner.SelectedItem.ToString(), fieldUserName.Text, EncodePw, imei, this);
                                    // A first element of "0" means success, and the session key is
                                    // then taken from element 6, so a success array needs at least
                                    // seven elements; on failure element 1 holds the message
                                    // shown.
                                    if (result[0] == "0")
                                    {
                                        ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences(this);
                                        ISharedPreferencesEditor e = pref.Edit();
                                        e.PutString("UserSessionKey", result[6]);
                                        e.PutString("Country", spinner.SelectedItem.ToString());
                                        e.PutString("PasswordEncryption", EncodePw);
                                        // The next launch signs in with this user.
                                        e.PutString("UserName", userName = fieldUserName.Text);
                                        e.Apply();
                                        mmLayoutLogin.Visibility = ViewStates.Gone;
                                        // Apply updates the in-memory preferences at once, so the
                                        // rebuilt menu finds the session key and inflates Option1
                                        // instead of Option2.
                                        InvalidateOptionsMenu();
                                    }
                                    else
                                    {
                                        login_state.Text = "登入失敗: " + result[1];
                                    }
                                }
                                catch (Exception err)
                                {
                                    // Any exception, including an index past the end of the result
                                    // array, is shown in the status text instead of ending the
                                    // screen.
                                    login_state.Text = "登入失敗: " + err.Message;
                                }
                            });
                            RunOnUiThread(() =>
                            {
                                // Posted after the check block, so the bar is hidden only after
                                // the outcome is shown.
                                progressBarLoading.Visibility = ViewStates.Gone;
                            });
                        });
                    };
                    loginClickAdded = true;
                    return true;
            }
            // Ids not handled above go to the base implementation.
            return base.OnOptionsItemSelected(item);
        }
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences(this);
            String UserSessionKey = pref.GetString("UserSessionKey", null);
            // A stored non-empty session key counts as logged in and selects Option1; null or
            // empty selects Option2.
            if (UserSessionKey != null && UserSessionKey != "")
            { MenuInflater.Inflate(Resource.Menu.Option1, menu); }
            else
            { MenuInflater.Inflate(Resource.Menu.Option2, menu); }
            // Both menus must contain let_searchView, or FindItem returns null and this line
            // throws.
            searchView = (SearchView)(menu.FindItem(Resource.Id.let_searchView)).ActionView;
            searchView.SetOnQueryTextListener(this);
            return true;
        }
        public bool OnQueryTextSubmit(string keyword)
        {
            searchView.SetIconifiedByDefault(true);
            searchView.ClearFocus();
            ga.eventTracking(this, "BriveriaProducts/Category/Search", userName, "Input", keyword);
            Intent intent = new Intent(this, typeof(ProductSearchActivity));
            intent.PutExtra("Keyword", keyword);
            this.StartActivity(intent);
            // True tells SearchView the submit is handled, so it does not run its own default
            // search action.
            return true;
        }
        public bool OnQueryTextChange(string newText)
        {
            // False leaves text changes to SearchView's default handling; nothing here reacts to
            // typing.
            return false;
        }
        protected override void OnResume()
        {
            base.OnResume();
            ga.screenTracking(this, "BriveriaProductsCategory", userName);
            // startTime is never reset, so later resumes report the whole span since creation:
            // about 0.3 s on the first resume, and about 60.3 s after coming back from a minute on
            // a product page.
            DateTime endTime = DateTime.Now;
            ga.timingTracking(this, "BriveriaProducts/Category", userName, startTime, endTime, "Load", null);
        }
    }
}
