/*
 * Runs an hourly background refresh of cached news bodies. Each run fetches the news list and
 * picks items modified after the stored NewsLastUpdated day. It downloads each picked item's
 * content into the News table. The day is advanced only when the list and every content request
 * succeeded. OnStart loads the session fields the timer uses and restarts the timer through
 * DoStuff, and OnDestroy disposes it.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Database.Sqlite;
using Android.OS;
using Android.Preferences;
using Android.Util;

using Newtonsoft.Json;

namespace CydaTec
{
	[Service]
	public class NewsService : Service
	{
		private System.Threading.Timer _timer;
		string UserSessionKey = string.Empty;
		string Country = string.Empty;
		private int versionCode;

		/// <summary>
		/// Preferences are re-read on each start so the timer uses the current session key and
		/// version code.
		/// </summary>
		public override void OnStart(Intent intent, int startId)
		{
			base.OnStart(intent, startId);

			ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences (this);
			UserSessionKey = pref.GetString ("UserSessionKey", null);
			Country = pref.GetString ("Country", null);
			versionCode = pref.GetInt("VersionCode", 0);

			Android.Util.Log.Debug ("NewsService", "NewsService Started");
			DoStuff ();
		}

		public override void OnDestroy()
		{
			base.OnDestroy ();
			_timer.Dispose();
			Android.Util.Log.Debug ("NewsService", "NewsService Stopped");
		}

		/// <summary>
		/// Read from preferences at each tick; the default "2001-01-01" makes every item count as
		/// newer on the first run.
		/// </summary>
		string NewsLastUpdated = string.Empty;

		public void DoStuff()
		{
			// A new start replaces the timer of the one before.
			if (_timer != null) _timer.Dispose();
			// A due time of 0 runs the callback at once, then every 3600000 ms (one hour), on a
			// thread-pool thread.
			_timer = new System.Threading.Timer ((o) =>
				{

				DataManagerHelper DataHelper = new DataManagerHelper (this);
				SQLiteDatabase DataDB = DataHelper.WritableDatabase;

				ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences (this);
				NewsLastUpdated = pref.GetString ("NewsLastUpdated", "2001-01-01");


				// Update NewsLastUpdated (saved below once the refresh got through)
				ISharedPreferencesEditor pref_editor = pref.Edit ();

				// The value is only a day, so items modified during the stored day compare greater
				// than its midnight and are fetched again on the next run.
				pref_editor.PutString ("NewsLastUpdated", DateTime.Now.ToString ("yyyy-MM-dd"));


					// Any exception ends the run before Apply, so the date is not advanced.
					try {

							string[] getNewsList = Data.newsList (UserSessionKey, versionCode);

							List<string> NewsUpdatedGUID = new List<string> ();
							// A null list or a first element other than "0" leaves refreshed
							// false, and then nothing is fetched and the date stays.
							bool refreshed = getNewsList != null && getNewsList[0].Equals ("0");

							if (refreshed) { 

								getNewsList [2] = Data.decompress (getNewsList [2]);
							
								// Escape sequences in the decompressed text are unescaped before
								// it is parsed as a JSON array of NewsItem.
								List<NewsItem> newsLines = JsonConvert.DeserializeObject<List<NewsItem>> (getNewsList [2].Replace ("\\''", "'").Replace("\\^", "^"));
								foreach (var newsItem in newsLines) {

								// A literal "null" modified date falls back to the create date
								// before parsing.
								if (newsItem.modified_date == "null") {
									newsItem.modified_date = newsItem.create_date;
								}

								if (DateTime.Parse (newsItem.modified_date) > DateTime.Parse (NewsLastUpdated)) {
										NewsUpdatedGUID.Add (newsItem.guid);
									}
								}

							}

							foreach (var GUID in NewsUpdatedGUID) {

								string[] getNewsContent = Data.newsContent (UserSessionKey, GUID, versionCode);

								if (getNewsContent [0].Equals ("0")) {

									Log.Debug ("NewsService", "News Content Update - " + GUID);
									string content = Data.decompress(getNewsContent [2]);

									content = content +
										"<style> div, p, span, table " +
										"{max-width: 100%; width:auto; height: auto;} " +
										"img {max-width: 100%; max-height: 100%; width:auto; height: auto;}</style>";

									ContentValues values = new ContentValues ();
									values.Put ("CONTENT", content);
									// Stored content here already includes the style block.
									DataDB.Update ("News", values, " guid = ? ", new string[] { GUID });

								} 
								else {
									refreshed = false;
								}

							}

							// A failed refresh leaves the date, so the next one fetches what it missed.
							if (refreshed) {
								pref_editor.Apply (); 
							}


						} catch (Exception e) {
						}

				}, null, 0, 3600000); 
		}

		/// <summary>
		/// The service cannot be bound; it is only started.
		/// </summary>
		public override IBinder OnBind(Intent intent)
		{
			return null;
		}
	}
}
