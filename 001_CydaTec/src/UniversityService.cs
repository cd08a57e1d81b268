/*
 * Keeps a local SQLite copy of university courses and product lines in step with a remote source.
 * On start, the service reads the session key, country, country code, version code and pkey from
 * default shared preferences. DoStuff then sets a timer whose callback opens the writable
 * database, records today's date in preferences, and refreshes the product-line table through
 * GetProductLine before fetching courses. The country decides which Data call is used for both
 * fetches. Each parsed course becomes one University row, with its video and attachment URLs
 * flattened into comma-joined strings.
 */
using System;
using System.Threading;
using Android.Database.Sqlite;
using Android.Content;
using Android.OS;
using Android.App;
using Android.Util;
using Android.Preferences;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace CydaTec
{
	[Service]
	public class UniversityService : Service
	{
		private Timer _timer;
		private string UserSessionKey = string.Empty;
		private string Country = string.Empty;
		private string CountryCode = string.Empty;
		private string UniversityLastUpdated = string.Empty;
		private int versionCode = 0;
		private string pkey = string.Empty;
		private List<UniversityCourseItem> CourseList;
		private JArray jArray;
		private SQLiteDatabase db;

		public override void OnStart (Intent intent, int startId)
		{
			base.OnStart (intent, startId);

			ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences (this);
			UserSessionKey = pref.GetString ("UserSessionKey", null);
			Country = pref.GetString ("Country", null);
			CountryCode = pref.GetString ("CountryCode", null);
			versionCode = pref.GetInt ("VersionCode", 0);
			pkey = pref.GetString ("pKey", null);

			// In mode 0, the Taiwan and Japan country codes replace the stored session key with a
			// fixed key for that country; any other code keeps the stored one.
			if (Data.mode.Equals (0) && CountryCode.Equals ("TW")) {
				UserSessionKey = "TW_TEST_SESSION_KEY_PLACEHOLDER";
			} else if (Data.mode.Equals (0) && CountryCode.Equals ("JP")) {
				UserSessionKey = "JP_TEST_SESSION_KEY_PLACEHOLDER";
			}

			Log.Debug ("UniversityService", "UniversityService Started");
			DoStuff ();
		}

		public override void OnDestroy ()
		{
			base.OnDestroy ();
			// Disposing the timer stops further hourly refreshes; it does not wait for a tick
			// already running on a pool thread.
			_timer.Dispose ();
			Log.Debug ("UniversityService", "UniversityService Stopped");
		}

		public void DoStuff ()
		{
			// Runs on a thread-pool thread immediately (due time 0) and then every 3600000 ms,
			// which is one hour. A new start replaces the timer of the one before.
			if (_timer != null) _timer.Dispose ();
			_timer = new Timer (o => {
				DataManagerHelper dataBaseHelper = new DataManagerHelper (this);
				db = dataBaseHelper.WritableDatabase;

				ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences (this);
				UniversityLastUpdated = pref.GetString ("UniversityLastUpdated", "2001-01-01");
				ISharedPreferencesEditor editor = pref.Edit ();
				editor.PutString ("UniversityLastUpdated", System.DateTime.Now.ToString ("yyyy-MM-dd"));
				editor.Apply ();

				// This must run after db is assigned above, because GetProductLine writes through
				// that shared field.
				GetProductLine ();

				string result = string.Empty;
				if (Country.ToLower ().Equals ("china")) {
					result = Data.getCourseAcc (pkey);
				} else {
					// Rewriting "@url" to "url" lets each course's address be read under the url
					// key below, and "&amp;" is unescaped to a plain ampersand.
					result = CydaTec.Data.getCourse (UserSessionKey, versionCode).Replace ("@url", "url").Replace ("&amp;", "&");
				}

				try {
					jArray = null;
					// The literal {"data":null} reply skips parsing and leaves jArray null, so the
					// delete below runs and nothing is inserted.
					if (!result.Equals ("{\"data\":null}")) {
						jArray = JArray.Parse (result);
					}
				} catch (Exception ex) {
					string err = ex.Message;
					// A reply that is not a course list keeps the courses stored.
					return;
				}

				// The table is cleared when the reply says there are no courses.
				db.ExecSQL ("DELETE FROM University");

				if (jArray != null && jArray.Count > 0) {
					for (int i = 0; i < jArray.Count; i++) {
						Log.Debug ("UniversityService", "University Course Insert - " + jArray [i] ["id"]);
						ContentValues values = new ContentValues ();
						values.Put ("ID", jArray [i] ["id"].ToString ());
						values.Put ("TITLE", jArray [i] ["title"].ToString ().Replace ("&quot;", "\""));
						values.Put ("DESCRIPTION", jArray [i] ["description"].ToString ());
						values.Put ("STATUS", jArray [i] ["status"].ToString ());
						values.Put ("CREDITS", jArray [i] ["credits"].ToString ());
						values.Put ("POINT", jArray [i] ["point"].ToString ());
						values.Put ("UPLOADED", jArray [i] ["uploaded"].ToString ());
						// The effective date is parsed by Convert.ToDateTime using the current
						// culture and stored as yyyy/MM/dd.
						values.Put ("EFFECTIVE_DATE", Convert.ToDateTime (jArray [i] ["effectivedate"].ToString ()).ToString ("yyyy/MM/dd"));
						values.Put ("LEVEL", jArray [i] ["level"].ToString ());
						values.Put ("COURSE_CONTENT", jArray [i] ["url"].ToString ());
						values.Put ("IMAGE", jArray [i] ["image"].ToString ());
						values.Put ("COURSE_TEST", jArray [i] ["test"].ToString ());

						if (jArray [i] ["viedo"].HasValues) {
							JToken linkToken = jArray [i] ["viedo"] ["link"];
							var links = (JContainer)linkToken;

							List<string> urlvalues = new List<string> ();
							// When link has more than one child, the loop bound of 1 stores only
							// the url at index 0; otherwise link is read as a single object with
							// its own url.
							if (links.Count > 1) {
								for (int vi = 0; vi < 1; vi++) {
									urlvalues.Add (jArray [i] ["viedo"] ["link"] [vi] ["url"].ToString ());
								}
							} else {
								urlvalues.Add (jArray [i] ["viedo"] ["link"] ["url"].ToString ());
							}
							values.Put ("COURSE_VIDEO", string.Join (",", urlvalues.ToArray ()));
						}

						values.Put ("PRODUCT_TYPE", jArray [i] ["product_type"].ToString ());
						if (jArray [i] ["attached"].HasValues) {
							JToken filesToken = jArray [i] ["attached"] ["file"];
							var files = (JContainer)filesToken;

							List<string> fileValues = new List<string> ();
							// Every file url is kept, so two files with urls a and b give a
							// COURSE_ATTACHED value of "a,b".
							if (files.Count > 1) {
								for (int fi = 0; fi < files.Count; fi++) {
									fileValues.Add (jArray [i] ["attached"] ["file"] [fi] ["url"].ToString ());
								}
							} else {
								fileValues.Add (jArray [i] ["attached"] ["file"] ["url"].ToString ());
							}
							values.Put ("COURSE_ATTACHED", string.Join (",", fileValues.ToArray ()));
						}
						db.Insert ("University", null, values);
					}
				}
				return;
			}, null, 0, 3600000);
		}

		/// <summary>
		/// Returning null means clients cannot bind, so the service can only be started.
		/// </summary>
		public override IBinder OnBind (Intent intent)
		{
			return null;
		}

		public void GetProductLine ()
		{
			try {
				string result;
				if (Country.ToLower ().Equals ("china")) {
					result = Data.getCourseTypeAcc (UserSessionKey);
				} else {
					result = CydaTec.Data.getCourseType (UserSessionKey, versionCode);
				}

				// The product-line table is cleared before the reply is checked, so a
				// {"data":null} reply leaves it empty.
				db.ExecSQL ("DELETE FROM UNIVERSITY_PRODUCT_LINE");

				if (!result.Equals ("{\"data\":null}")) {
					List<UniversityCourseTypeItem> UniversityProductLine = JsonConvert.DeserializeObject<List<UniversityCourseTypeItem>> (result);
					if (UniversityProductLine.Count > 0) {
						for (int i = 0; i < UniversityProductLine.Count; i++) {
							Log.Debug ("UniversityService", "University Product Line Insert - " + UniversityProductLine [i].id);
							ContentValues values = new ContentValues ();
							values.Put ("PRODUCT_LINE_ID", UniversityProductLine [i].id);
							values.Put ("NAME", UniversityProductLine [i].name);
							db.Insert ("UNIVERSITY_PRODUCT_LINE", null, values);
						}
					}
				}
			} catch (Exception ex) {
				// Any failure, including a deserialization error, is swallowed here, so the course
				// refresh in the timer callback still runs.
				string s = ex.Message;
			}
		}
	}
}
