/*
 * Shows a list of news items inside a ProgressFragment. The items are loaded once per view in
 * OnActivityCreated from one of two Data calls, chosen by the stored Country preference. The
 * parsed items fill datas, and GuidList holds their guids in the same order. Tapping an item opens
 * NewsContentActivity with that item and every guid. Loaded items are written to the News table,
 * rows no longer listed are pruned, and NewsService is started. ObtainData hides the content and
 * posts a callback that shows it again, and OnDestroyView removes that callback.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Content;
using Android.Widget;
using Android.Preferences;
using System.Collections.Generic;
using Android.Database.Sqlite;
using Android.Database;
using Newtonsoft.Json;

namespace CydaTec.Fragments
{
    class NewsFragment : ProgressFragment
    {
        private View m_ContentView;
        private ListView listView;
        public static string sqlLiteFilePath;
        private int versionCode;

        public NewsFragment()
            : base()
        {
            this.RetainInstance = true;
        }

        void ShowContentRunnable()
        {
            this.ContentShown = true;
        }

        Handler m_Handler = new Handler();
        private List<NewsItem> datas = new List<NewsItem>();
        private List<string> GuidList = new List<string>();
        private string userName = string.Empty;
        private GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            base.OnCreateView(inflater, container, savedInstanceState);
            // The inflated layout is only kept here and attached as ContentView in
            // OnActivityCreated; the view returned is the base class's own.
            View V = inflater.Inflate(Resource.Layout.News_Layout, null);
            m_ContentView = V;
            ISharedPreferences _prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);
            userName = _prefs.GetString("UserName", null);
            // Defaults to 0 when no version code is stored; it is sent along with the news
            // request.
            versionCode = _prefs.GetInt("VersionCode", 0);

            return base.OnCreateView(inflater, container, savedInstanceState);
        }
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            ContentView = m_ContentView;
            SetEmptyText(Resource.String.noNews);
            ISharedPreferences _prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);
            string session = _prefs.GetString("UserSessionKey", null);
            string country = _prefs.GetString("Country", null);
            // The instance is retained, so a new view (after a rotation) starts the lists anew.
            datas = new List<NewsItem>();
            GuidList = new List<string>();
            if (Data.checkNetwork(Activity))
            {
                try
                {
                    // A missing Country preference makes ToUpper throw; the catch below then shows
                    // the empty-news layout.
                    if (!country.ToUpper().Equals("CHINA"))
                    {
                        string[] ArticlesStr = Data.newsList(session, versionCode);

                        // A first element of "0" is the only case parsed. Element 2 is
                        // decompressed, and the sequences \'' and \^ are turned into ' and ^
                        // before the JSON is deserialized.
                        if (ArticlesStr[0].Equals("0"))
                        {
                            ArticlesStr[2] = Data.decompress(ArticlesStr[2]);
                            datas = JsonConvert.DeserializeObject<List<NewsItem>>(ArticlesStr[2].Replace("\\''", "'").Replace("\\^", "^"));
                            foreach (NewsItem Articles in datas)
                            {
                                GuidList.Add(Articles.guid);
                            }
                        }
                    }
                    else 
                    {
                        string[][] result = Data.newsListAcc(session);

                        if (result.Length > 0)
                        {
                            // Each row supplies the title at 0 and the date at 2, and index 1
                            // fills both guid and content. modified_date stays null until
                            // setNewsCache fills it.
                            foreach (string[] item in result)
                            {
                                NewsItem news = new NewsItem();
                                news.guid = item[1];
                                news.title = item[0];
                                news.content = item[1];
                                news.create_date = item[2];
                                datas.Add(news);
                                GuidList.Add(news.guid);
                            }
                        }
                    }

                    // setNewsCache is only reached with at least one item, so its NOT IN list is
                    // never empty.
                    if (datas.Count > 0)
                    {
                        listView = ContentView.FindViewById<ListView>(Resource.Id.lstItems);
                        listView.Adapter = new NewsAdapter(this.Activity, datas);
                        listView.ItemClick += new System.EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(listView_ItemClick);
                        setNewsCache();
                    }
                    else
                    {
                        ContentView.FindViewById<LinearLayout>(Resource.Id.setting_layout).Visibility = ViewStates.Visible;
                        ContentView.FindViewById<ListView>(Resource.Id.lstItems).Visibility = ViewStates.Gone;
                    }
                }
                catch (System.Exception Exce)
                {
                    string error = Exce.Message;
                    ContentView.FindViewById<LinearLayout>(Resource.Id.setting_layout).Visibility = ViewStates.Visible;
                    ContentView.FindViewById<ListView>(Resource.Id.lstItems).Visibility = ViewStates.Gone;
                }
            }
            else
            {
                Android.Widget.Toast.MakeText(Activity, Resources.GetString(Resource.String.sw_not_connection), Android.Widget.ToastLength.Long).Show();
            }

            ObtainData();
        }
        /// <summary>
        /// e.Position indexes datas directly, because the adapter was built from the same list in
        /// the same order.
        /// </summary>
        void listView_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            Intent intent = new Intent(Activity, typeof(NewsContentActivity));
            intent.PutExtra("Title",datas[e.Position].title);
            intent.PutExtra("Date", datas[e.Position].create_date);
            intent.PutExtra("Guid", datas[e.Position].guid);
            intent.PutExtra("Content", datas[e.Position].content);
            intent.PutStringArrayListExtra("NewsGuid", GuidList);
            ga.eventTracking(Activity, "News", userName, "Click", datas[e.Position].title);
            StartActivity(intent);
        }
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.Refresh_Menu, menu);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            m_Handler.RemoveCallbacks(ShowContentRunnable);
        }

        /// <summary>
        /// Content is hidden first and shown by a posted callback with zero delay, so it appears on
        /// the next pass of the message loop.
        /// </summary>
        void ObtainData()
        {
            this.ContentShown = false;
            m_Handler.PostDelayed(ShowContentRunnable, 0);
        }

        /// <summary>
        /// Swaps in create_date for a modified_date that is null or the text "null". Each item is
        /// inserted, then rows whose GUID is not in the current list are deleted. With three items
        /// the clause is "GUID not in (?, ?, ?)". Errors are only logged.
        /// </summary>
        private void setNewsCache()
        {
            DataManagerHelper helper = new DataManagerHelper(Activity);
            SQLiteDatabase db = helper.WritableDatabase;

            try
            {
                List<string> guidStr = new List<string>();
                List<string> guidArgs = new List<string>();

                foreach (NewsItem iData in datas)
                {
                    if (iData.modified_date == null || iData.modified_date.Equals("null")) { iData.modified_date = iData.create_date; }

                    ContentValues values = new ContentValues();
                    values.Put("GUID", iData.guid.Trim());
                    values.Put("TITLE", iData.title.Trim());
                    values.Put("CREATE_DATE", iData.create_date);
                    values.Put("MODIFIED_DATE", iData.modified_date);
                    values.Put("CONTENT", iData.content);
                    db.Insert("News", null, values);
                    guidStr.Add("?");
                    guidArgs.Add(iData.guid.Trim());
                }
                db.Delete("News", "GUID not in (" + string.Join(", ", guidStr.ToArray()) + ")", guidArgs.ToArray());

                Activity.StartService(new Intent(Activity, typeof(NewsService)));
            }
            catch (System.Exception Exce)
            {
                Android.Util.Log.Debug("NewsFragment", Exce.Message);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            ga.screenTracking(Activity, "News", userName);
        }
    }
}
