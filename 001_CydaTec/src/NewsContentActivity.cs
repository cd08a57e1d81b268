/*
 * Shows one news article and lets the user swipe between articles. Outside China the article body
 * is HTML read from the local "News" table, or fetched from the server when that table has none.
 * For the saved country CHINA a URL is loaded into the WebView instead. OnCreate sends the user to
 * MainActivity when there is no session key. Otherwise it waits briefly on a worker task and then
 * fills the views on the UI thread. OnFling steps through the guid list from the "NewsGuid" extra
 * with the same delayed load, and the fields guid, GuidList and newsItem are shared by both paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Database.Sqlite;
using Android.Database;

using Xamarin.ActionbarSherlockBinding.App;
using Xamarin.ActionbarSherlockBinding.Views;

using Threading = System.Threading;
using System.Threading.Tasks;

namespace CydaTec
{
	/// <summary>
	/// SingleInstance keeps one instance of this activity, so a later launch arrives through
	/// OnNewIntent instead of a new OnCreate.
	/// </summary>
	[Activity(Icon = "@drawable/icon", Theme = "@style/Theme.Cydatec", LaunchMode = LaunchMode.SingleInstance)]
	public class NewsContentActivity : SherlockActivity, GestureDetector.IOnGestureListener
	{
		/// <summary>
		/// Minimum horizontal travel in pixels for OnFling to treat a fling as a swipe; it is
		/// compared with the X difference of the two events.
		/// </summary>
		private int verticalMinDistance = 150;
		/// <summary>
		/// Minimum absolute X velocity, in pixels per second as reported by GestureDetector, for a
		/// swipe to count.
		/// </summary>
		private int minVelocity = 200;
		/// <summary>
		/// Maximum vertical drift in pixels; a fling whose Y travel is larger is ignored.
		/// </summary>
		private int maxOffPath = 200;
		/// <summary>
		/// Guid of the article on screen; OnFling finds it in GuidList to pick the next or previous
		/// one.
		/// </summary>
		string guid = string.Empty;
		string UserSessionKey = string.Empty;
		string Country = string.Empty;
		string userName = string.Empty;
		private GestureDetector _gestureDetector;
		/// <summary>
		/// Ordered guids from the "NewsGuid" extra, filled only after the first delayed load.
		/// Before that it is empty, so a fling gives an index of -1 and a count of 0, and neither
		/// swipe branch moves.
		/// </summary>
		List<string> GuidList = new List<string>();
		NewsItem newsItem = new NewsItem ();
		private int versionCode;
		GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
		/// <summary>
		/// Set in OnCreate and read by OnResume to report load timing.
		/// </summary>
		DateTime startTime;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate (bundle);

			ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences (this);
			UserSessionKey = pref.GetString ("UserSessionKey", null);
			Country = pref.GetString ("Country", null);
			userName = pref.GetString ("UserName", null);
			versionCode = pref.GetInt("VersionCode", 0);

			// With no session key the user is sent to MainActivity and the method returns before
			// any layout is set.
			if (UserSessionKey == null || UserSessionKey == "") {
				
				Intent intent = new Intent (this, typeof(MainActivity));
				intent.SetFlags (ActivityFlags.ClearTop);
				this.StartActivity (intent);
				Finish ();
				return;

			}

			startTime = DateTime.Now;
			SetContentView (Resource.Layout.news_content);

			SupportActionBar.SetHomeButtonEnabled (true);
			SupportActionBar.SetDisplayHomeAsUpEnabled (true);
			SupportActionBar.Title = this.Resources.GetString (Resource.String.product_news);

			WebView newsContent = FindViewById<WebView>(Resource.Id.newsContent);
			ProgressBar newsProgressBar = FindViewById<ProgressBar> (Resource.Id.progressBar);
			newsProgressBar.Visibility = ViewStates.Visible;

			// The worker task only waits, 500 ms normally or 1000 ms for CHINA. All view updates,
			// database reads and the getNewsItem network call then run in the posted UI-thread
			// callbacks.
			Task.Factory.StartNew (() => {

				if (!Country.ToUpper().Equals("CHINA")){
					Threading.Thread.Sleep (500);
				}

				else{
					Threading.Thread.Sleep(1000);
				}

				RunOnUiThread (() => {
					
					if (!Country.ToUpper().Equals("CHINA")){

						// The title and date come from the intent first; the stored title replaces
						// the intent title below when it is non-empty.
						string title = this.Intent.GetStringExtra ("Title") ?? "";
						TextView newsTitle = FindViewById<TextView>(Resource.Id.newsTitle);
						newsTitle.Text = title;

						string date = this.Intent.GetStringExtra ("Date") ?? "";
						TextView newsDate = FindViewById<TextView>(Resource.Id.newsDate); 
						newsDate.Text = date;

						guid = this.Intent.GetStringExtra ("Guid");

						newsItem = getNewsItem (guid);

						if (newsItem.title != null && newsItem.title != "") {
							newsTitle.Text = newsItem.title;
						}
						// newsItem.content already carries the appended style block from
						// getNewsItem; a null base URL loads it as plain HTML data.
						newsContent.LoadDataWithBaseURL(null, newsItem.content, "text/html", "utf-8", null);

					}

					else{
						// The CHINA path hides the title and date header and loads the "Content"
						// extra as a URL with JavaScript turned on.
						LinearLayout newsLayout = FindViewById<LinearLayout> (Resource.Id.news_header);
						newsLayout.Visibility = ViewStates.Gone;

						string content = this.Intent.GetStringExtra ("Content") ?? "";
						guid = this.Intent.GetStringExtra ("Guid");
						newsContent.LoadUrl (content);
						newsContent.Settings.JavaScriptEnabled = true;
					}

					// GuidList is set here, after the delay, so swipes only navigate once the
					// first article has been loaded.
					IList<string> arrayGuid = this.Intent.GetStringArrayListExtra("NewsGuid");

					if (arrayGuid !=  null){
						GuidList = arrayGuid.ToList ();
					}
					
				});

				// This is posted after the content callback, so the progress bar is hidden once
				// the article has been handed to the views.
				RunOnUiThread (() => {
					(FindViewById<ProgressBar>(Resource.Id.progressBar)).Visibility = ViewStates.Gone;
				});

			});

			// These settings run at once on the UI thread, before the delayed load starts.
			WebSettings web = newsContent.Settings;
			web.SetSupportZoom (true);
			web.UseWideViewPort = false;
			// The activity itself is the listener, so the IOnGestureListener methods below receive
			// the detected gestures.
			_gestureDetector = new GestureDetector (this);

		}

		/// <summary>
		/// The single instance is brought back by a later news notification: it shows that article.
		/// </summary>
		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);
			// The new intent is stored before Recreate so that the rebuilt OnCreate reads the new
			// extras.
			Intent = intent;
			Recreate();
		}

		public override bool  OnCreateOptionsMenu(Xamarin.ActionbarSherlockBinding.Views.IMenu menu)
		{
			// The session key is read fresh, so the menu reflects a login or logout done
			// elsewhere.
			ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences (this);
			string UserSessionKey = pref.GetString ("UserSessionKey", null);

			if (UserSessionKey != null && UserSessionKey != "") {

				this.SupportMenuInflater.Inflate (Resource.Menu.main_activity, menu);

			} else {
				this.SupportMenuInflater.Inflate (Resource.Menu.main_activity_login, menu);
			}

			return base.OnCreateOptionsMenu (menu);
		}

		public override bool OnOptionsItemSelected(Xamarin.ActionbarSherlockBinding.Views.IMenuItem item)
		{
			ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences (this);
			ISharedPreferencesEditor editor = pref.Edit ();

			switch (item.ItemId) {
			case Android.Resource.Id.Home:
				Finish ();
				return true;
			case Resource.Id.action_about:
				
				ga.eventTracking (this, this.SupportActionBar.Title, userName, "Click", "About");
				Intent aboutIntent = new Intent (this, typeof(AboutActivity));
				aboutIntent.SetFlags (ActivityFlags.SingleTop);
				this.StartActivity (aboutIntent);
				return true;

			// Commit writes synchronously, so the removed keys are on disk before KillProcess ends
			// the process.
			case Resource.Id.action_exit:

				ga.eventTracking (this, this.SupportActionBar.Title, userName, "Click", "Exit");
				editor.Remove ("UserSessionKey");
				editor.Remove ("Country");
				editor.Remove ("PasswordEncryption");
				editor.Commit ();
				Android.OS.Process.KillProcess (Android.OS.Process.MyPid());
				return true;

			case Resource.Id.action_logout:

				ga.eventTracking (this, this.SupportActionBar.Title, userName, "Click", "Logout");
				editor.Remove ("UserSessionKey");
				editor.Remove ("Country");
				editor.Remove ("PasswordEncryption");
				// Apply is asynchronous, which is enough here because the process keeps running.
				// ClearTask|NewTask then starts MainActivity as the root of a fresh task.
				editor.Apply ();
				Intent mainIntent = new Intent (this, typeof(MainActivity));
				mainIntent.SetFlags (ActivityFlags.ClearTask | ActivityFlags.NewTask);
				this.StartActivity (mainIntent);
				this.Finish ();
				return true;

			default:
				return base.OnOptionsItemSelected (item);
			}

		}

		#region IOnGestureListener implementation

		public bool OnDown(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// A fling with more than maxOffPath vertical drift returns false; every other fling
		/// returns true, even when nothing moves. Example: X from 600 to 400, Y drift 50, velocityX
		/// -900 gives 50 &lt;= 200, 200 &gt; 150 and 900 &gt; 200, so the next guid is loaded.
		/// </summary>
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{

			int currentProductGuidIndex;
			int count;
			float distance;

			// If guid is not in the list, IndexOf gives -1, and a right-to-left swipe then moves
			// to index 0 (-1 + 1).
			currentProductGuidIndex = GuidList.IndexOf (guid);
			count = GuidList.Count;

			distance = Math.Abs (e1.GetY () - e2.GetY ());

			// Offset verticle
			if (distance > maxOffPath) {

				return false;

				// Right to left
			} else if ((e1.GetX () - e2.GetX ()) > verticalMinDistance
				&& Math.Abs (velocityX) > minVelocity) {

				// On the last guid, a right-to-left swipe changes nothing.
				if (currentProductGuidIndex < count-1) {

					guid = GuidList [currentProductGuidIndex + 1];
					ProgressBar newsProgressBar = FindViewById<ProgressBar> (Resource.Id.progressBar);
					newsProgressBar.Visibility = ViewStates.Visible;

					// This repeats the OnCreate sequence: delay on a worker task, load on the UI
					// thread, then hide the progress bar.
					Task.Factory.StartNew (() => {

					if (!Country.ToUpper().Equals("CHINA")){
						Threading.Thread.Sleep (500);
					}

					else{
						Threading.Thread.Sleep(1000);
					} 

						RunOnUiThread (() => {
							
						if (!Country.ToUpper().Equals("CHINA")){

							// The date here comes from the stored create_date, not from the intent
							// as in OnCreate.
							newsItem = getNewsItem (guid);

							ga.eventTracking (this, "News/Content",userName, "Drag", newsItem.title);

							TextView newsTitle = FindViewById<TextView>(Resource.Id.newsTitle);
							newsTitle.Text = newsItem.title;
							TextView newsDate = FindViewById<TextView>(Resource.Id.newsDate);
							newsDate.Text = newsItem.create_date;

							WebView newsContent = FindViewById<WebView> (Resource.Id.newsContent);
							newsContent.LoadDataWithBaseURL (null, newsItem.content, "text/html", "utf-8", null);
							WebSettings web = newsContent.Settings;
							web.UseWideViewPort = false;

						}

						else{

							// In this branch the guid string itself is logged and passed to
							// LoadUrl.
							ga.eventTracking (this, "News/Content",userName, "Drag", guid);

							WebView newsContent = FindViewById<WebView>(Resource.Id.newsContent);
							newsContent.LoadUrl (guid);
							newsContent.Settings.JavaScriptEnabled = true;
						}

						});

						RunOnUiThread (() => {
							(FindViewById<ProgressBar>(Resource.Id.progressBar)).Visibility = ViewStates.Gone;
						});

					});

				}

				// Left to right
			} else if ((e2.GetX () - e1.GetX ()) > verticalMinDistance
				&& Math.Abs (velocityX) > minVelocity && currentProductGuidIndex > 0) {

				guid = GuidList [currentProductGuidIndex - 1];
				ProgressBar newsProgressBar = FindViewById<ProgressBar> (Resource.Id.progressBar);
				newsProgressBar.Visibility = ViewStates.Visible;

				Task.Factory.StartNew (() => {

					if (!Country.ToUpper().Equals("CHINA")){
						Threading.Thread.Sleep (500);
					}

					else{
						Threading.Thread.Sleep(1000);
					} 

					RunOnUiThread (() => {
						
						if (!Country.ToUpper().Equals("CHINA")){

							newsItem = getNewsItem(guid);

							ga.eventTracking (this, "News/Content",userName, "Drag", newsItem.title);

							TextView newsTitle = FindViewById<TextView>(Resource.Id.newsTitle);
							newsTitle.Text = newsItem.title;
							TextView newsDate = FindViewById<TextView>(Resource.Id.newsDate);
							newsDate.Text = newsItem.create_date;

							WebView newsContent = FindViewById<WebView> (Resource.Id.newsContent);
							newsContent.LoadDataWithBaseURL (null, newsItem.content, "text/html", "utf-8", null);
							WebSettings web = newsContent.Settings;
							web.UseWideViewPort = false;

						}

						else{
							ga.eventTracking (this, "News/Content",userName, "Drag", guid);

							WebView newsContent = FindViewById<WebView>(Resource.Id.newsContent);
							newsContent.LoadUrl (guid);
							newsContent.Settings.JavaScriptEnabled = true;
						}

					});

					RunOnUiThread (() => {
						(FindViewById<ProgressBar>(Resource.Id.progressBar)).Visibility = ViewStates.Gone;
					});
				});

			}

			return true;
		}

		public void OnLongPress(MotionEvent e)
		{
		}

		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			return false;
		}

		public void OnShowPress(MotionEvent e)
		{
		}

		public bool OnSingleTapUp(MotionEvent e)
		{
			return false;
		}

		#endregion

		public override bool OnTouchEvent( MotionEvent e)
		{
			// The event is passed to the detector, but false is returned so the activity reports
			// it unhandled.
			_gestureDetector.OnTouchEvent (e);
			return false;
		}

		public override bool DispatchTouchEvent( MotionEvent e)
		{
			// Base dispatch runs first so the WebView still scrolls and zooms; the same event then
			// goes to the detector, whose result is returned.
			base.DispatchTouchEvent (e);
			return _gestureDetector.OnTouchEvent (e);
		}

		/// <summary>
		/// Looks the guid up in the local News table, falls back to the server, and always returns
		/// a NewsItem. The item is empty when neither source has content, or when the request
		/// fails.
		/// </summary>
		public NewsItem getNewsItem(string guid){

			DataManagerHelper DataHelper = new DataManagerHelper (this);
			SQLiteDatabase DataDB = DataHelper.WritableDatabase;

			ICursor DataQuery = DataDB.Query (
				"News", new string[] { "GUID", "TITLE", "CREATE_DATE", "CONTENT" }, 
				" guid = ? ", new string[] { guid ?? "" }, null, null, null);

			string content = string.Empty;

			NewsItem newsItem = new NewsItem ();

			if (DataQuery.Count > 0) {

				DataQuery.MoveToNext ();

				newsItem.guid = DataQuery.GetString(DataQuery.GetColumnIndex("GUID"));
				newsItem.title = DataQuery.GetString(DataQuery.GetColumnIndex("TITLE"));
				newsItem.create_date = DataQuery.GetString(DataQuery.GetColumnIndex("CREATE_DATE"));
				newsItem.content = DataQuery.GetString(DataQuery.GetColumnIndex("CONTENT"));

			}

			// Cached content is returned with a style block appended for display; the stored row
			// is not changed.
			if (newsItem.content != "" && newsItem.content != null) {
				
				newsItem.content = newsItem.content +
					"<style> div, p, span, table {max-width: 100%; width:auto; height: auto;} " +
					"img {max-width: 100%; max-height: 100%; width:auto; height: auto;}</style>";
				return newsItem; 
			}

			// Server path: a first element of "0" means success, and element 2 is decompressed.
			// Any other code sends the user to MainActivity. Any exception is swallowed and the
			// item is returned as it is.
			if (Data.checkNetwork(this)) {

				try {
				
					string[] getNewsContent = Data.newsContent (UserSessionKey, guid, versionCode);

				if (getNewsContent [0].Equals ("0")) {
					content = Data.decompress (getNewsContent [2]);

					newsItem.content = content + "<style> div, p, span, table " +
						"{max-width: 100%; width:auto; height: auto;} img {max-width: 100%; max-height: 100%; width:auto; height: auto;}</style>";

					ContentValues values = new ContentValues ();
					values.Put ("CONTENT", content);
					// The row is stored without the style block. Update only changes an existing
					// row, so a guid with no row is not saved.
					DataDB.Update ("News", values, " GUID = ? ", new string[] { guid });
				}
				else{
					Intent intent = new Intent (this, typeof(MainActivity));
					intent.SetFlags (ActivityFlags.ClearTop);
					this.StartActivity (intent);

				}
				
				} catch (Exception e) {

				}

			}
			else 
			{
				// Offline with no cached content, the toast is shown and the returned item has no
				// content.
				Toast.MakeText (this, this.Resources.GetString (Resource.String.no_internet_connection), ToastLength.Long).Show ();
			}

			return newsItem;

		}

		protected override void OnResume(){
			base.OnResume ();
		
		// This runs on every resume, so the reported time is measured from the original startTime.
		ga.screenTracking (this, "News/Content", userName);
			DateTime contentLoaded = DateTime.Now;
			ga.timingTracking (this, "News/Content", userName, startTime, contentLoaded, "Load", null);
		}

	}

	/// <summary>
	/// Used both here and for the JSON list in NewsService; date and modified_date are not read by
	/// this activity.
	/// </summary>
	public class NewsItem {
		public string guid { get; set; }
		public string title { get; set; }
		public string date { get; set; }
		public string create_date { get; set; }
		public string modified_date { get; set; }
		public string content { get; set; }
	}

}
