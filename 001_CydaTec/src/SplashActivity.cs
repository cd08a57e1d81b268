/*
 * Runs the launch screen. It stores a device ID, then stops to show a prompt when the store lists
 * a newer version. Otherwise it checks the saved login again through checkLoginStatus, which saves
 * the session key, country data and push tags. A valid login starts the university cache service,
 * fetches news (a compressed JSON feed, or rows from a separate call for China accounts), writes
 * the news to the News table through setNewsCache and opens MainLogonActivity. A failed login or
 * no network sends the user to MainActivity instead. OnCreate must fill the imei field before
 * checkLoginStatus reads it, and checkVersion runs first, so an outdated app never reaches the
 * login check.
 */
#region

using Android.App;
using Android.Content;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Telephony;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Xamarin.ActionbarSherlockBinding.App;
using Xamarin.ActionbarSherlockBinding.Views;
using Newtonsoft.Json;
using System.IO;
using CN.Jpush.Android.Api;

#endregion

namespace CydaTec
{
    /// <summary>
    /// Launcher entry point. NoHistory keeps the splash out of the back stack once another activity
    /// starts, and the screen is locked to portrait.
    /// </summary>
    [Activity(Theme = "@style/Theme.Cydatec.Splash", MainLauncher = true, NoHistory = true, Icon = "@drawable/artwork", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]
    public class SplashActivity : Activity
    {
		#region field

        private string userName = string.Empty;
        private string userSessionKey = string.Empty;
        private string sessionKey = string.Empty;
    	private string passwordEncryption = string.Empty;
        private string country = string.Empty;
		private ListView listView;
		private ISharedPreferences prefs;
		private string accountType = string.Empty;	
		private string isECash = string.Empty;
        /// <summary>
        /// Set at the start of OnCreate. checkLoginStatus sends it with the account check, so it
        /// must be filled before that call.
        /// </summary>
        private string imei = "";
        /// <summary>
        /// News items from the current fetch. setNewsCache writes exactly these and drops every
        /// other cached row.
        /// </summary>
        List<NewsItem> datas = new List<NewsItem>();
        /// <summary>
        /// GUIDs of the fetched items, collected in step with datas.
        /// </summary>
        List<string> GuidList = new List<string>();

        /// <summary>
        /// Sends the update-button event hit from checkVersion.
        /// </summary>
        private GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
		
		#endregion
		
		#region function override
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
			prefs = PreferenceManager.GetDefaultSharedPreferences (this);
			ISharedPreferencesEditor editor = prefs.Edit ();
			TelephonyManager m = (TelephonyManager)GetSystemService(Context.TelephonyService);
			// A null device ID falls back to a fixed string, so neither the IMEI preference nor
			// the account check ever gets null.
			imei = m.DeviceId != null ? m.DeviceId : "000000000";
			editor.PutString ("IMEI", imei);
			// Apply writes in the background, but later reads of "IMEI" from the same preferences
			// in this process see the new value at once.
			editor.Apply ();

			string UserSessionKey = prefs.GetString("UserSessionKey", null);
			string Country = prefs.GetString("Country", null);
            // Version code stored earlier, or 0 when absent. Only the non-China news request sends
            // it.
            int VersionCode = prefs.GetInt("VersionCode", 0);
            // The saved user, for the update prompt's hit (checkLoginStatus runs after it).
            userName = prefs.GetString("UserName", null);

			if (Data.checkNetwork(this))
			{
                // checkVersion returns false only after it has shown the update dialog. In that
                // case the login check and navigation are skipped by the early return below.
                if (checkVersion())
                {
                    // Besides returning the result, checkLoginStatus saves the session key,
                    // country code and push tags. False covers missing saved credentials, a
                    // rejected check and any error during the check.
                    if(checkLoginStatus())
                    {
                        // The news request below uses the session key this check just saved.
                        UserSessionKey = prefs.GetString("UserSessionKey", null);
				        try
				        {
                            // 先做一 cache 大學
					        setUniversityCache();
                            // 先做一 cache 公告
                            try
				            {
                                // Country is non-null here, because checkLoginStatus returns true
                                // only when the saved Country is set. ToUpper against "CHINA"
                                // matches any casing, just as the lower-case test in
                                // checkLoginStatus does.
                                if (!Country.ToUpper().Equals("CHINA"))
                                {
                                    string[] newsList = Data.newsList(UserSessionKey, VersionCode);
                                    // Element 0 equal to "0" marks success, and element 2 holds
                                    // the compressed JSON list of news items.
                                    if (newsList[0].Equals("0"))
                                    {
                                        newsList[2] = Data.decompress(newsList[2]);
                                        // Undoes two escapes before parsing: a backslash followed
                                        // by two single quotes becomes one single quote, and
                                        // backslash-caret becomes a caret.
                                        datas = JsonConvert.DeserializeObject<List<NewsItem>>(newsList[2].Replace("\\''", "'").Replace("\\^", "^"));

                                        foreach (NewsItem item in datas)
                                        {
                                            GuidList.Add(item.guid);
                                        }
                                    }
                                }
                                else
                                {
                                    // Each row is read by position. Element 0 is the title,
                                    // element 1 serves as both the GUID and the content, and
                                    // element 2 is the creation date. modified_date stays null,
                                    // and setNewsCache fills it.
                                    string[][] newsList = Data.newsListAcc(UserSessionKey);
                                    if (newsList.Length > 0)
                                    {
                                        foreach (string[] item in newsList)
                                        {
                                            NewsItem data = new NewsItem();
                                            data.guid = item[1];
                                            data.title = item[0];
                                            data.content = item[1];
                                            data.create_date = item[2];

                                            datas.Add(data);
                                            GuidList.Add(data.guid);
                                        }
                                    }    
                                }
                                
                                // An empty or failed fetch skips setNewsCache, so news cached on
                                // an earlier launch is left as it was.
                                if (datas.Count > 0)
                                {
                                    setNewsCache();
                                }
					        }
					        catch(Exception e)
					        {
					            // Any news error is dropped, so the user still reaches
					            // MainLogonActivity below.
					            e.Message.ToString();
					        }

						    // ClearTop plus Finish leaves MainLogonActivity as the only screen of
						    // this flow.
						    Intent intent = new Intent (this, typeof(MainLogonActivity));   
						    intent.SetFlags (ActivityFlags.ClearTop);				
						    StartActivity (intent);
						    this.Finish ();
				        } catch (Exception ex)
				        {
				            // Only errors outside the inner news block reach here, such as a
				            // failure to start the next activity. The splash then stays open and
				            // shows the message.
				            Toast.MakeText(this, ex.Message.ToString(), ToastLength.Long).Show();
				        }
				    }
                    else
                    {
                        // 本機密碼無效
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.SetFlags(ActivityFlags.ClearTop);
                        StartActivity(intent);
                        this.Finish();
                        return;
                    }
                }
                else
                {
                    // The update dialog stays over the splash screen, and nothing else runs until
                    // the user acts on it.
                    return;
                }
			}
			else
            {
				// With no network the login check is skipped, and the user goes to MainActivity
				// after the alert.
				Toast.MakeText (this, this.Resources.GetString (Resource.String.Action_CheckNetworkAlert) , ToastLength.Long).Show ();
				Intent intent = new Intent(this, typeof(MainActivity));	
				intent.SetFlags(ActivityFlags.ClearTop);
				StartActivity(intent);
				Finish();
			}
        }

		#endregion
	
		#region function

        /// <summary>
        /// 檢查是否有開啟網路連線
        /// </summary>
        /// <returns></returns>
	    public bool checkNetwork()
		{
			// Returns true only when an active network exists and reports itself available. A null
			// active network gives false.
			ConnectivityManager connectivityManager = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
            NetworkInfo networkInfo = connectivityManager.ActiveNetworkInfo;
            if (networkInfo != null && networkInfo.IsAvailable)
            {
                return true;
            }
            else 
            {
                return false;
            }
        }

        /// <summary>
        /// 檢查本機密碼是否正確
        /// </summary>
        /// <returns></returns>
        public bool checkLoginStatus()
        {
            // Stays false unless the server accepts the saved credentials and every preference
            // write below has run.
            bool loginStatus = false;
            prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            country = prefs.GetString("Country", null);
            userName = prefs.GetString("UserName", null);
            passwordEncryption = prefs.GetString("PasswordEncryption", null);
            string[] tags = null;
            // If the country, user name or encrypted password is missing, the method returns false
            // without calling the server.
            if (country != null && userName != null && passwordEncryption != null)
            {
                string[] user = null;
                try
                {
                    // Element 0 is the result code. On "0", the fixed positions below carry the
                    // session key, flags and country data. The imei sent here is the field
                    // OnCreate filled.
                    user = Data.accountCheck(country, userName, passwordEncryption, imei, this);
                    if (user != null && user[0].Equals("0"))
                    {
                        // This local hides the prefs field but opens the same default preferences.
                        ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
                        ISharedPreferencesEditor editor = prefs.Edit();
                        string UserSessionKey = user[6];
                        string isAGP = user[7];
                        editor.PutString("UserSessionKey", UserSessionKey);
                        editor.PutString("IsAGP", isAGP);
                        
                        // Account type and the e-cash flag are present only when the reply has at
                        // least 11 elements. Shorter replies leave any earlier stored values in
                        // place.
                        if(user.Length >= 11){
                            accountType = user[9];
                            editor.PutString("AccountType", accountType);
                            isECash = user[10];
                            editor.PutString("IsECash", isECash);
                        }

                        // For China the country code is fixed to "CN", element 8 is stored as
                        // pKey, and the single push tag is "CN".
                        if (country.ToLower().Equals("china"))
                        {
                            editor.PutString("CountryCode", "CN");
                            editor.PutString("pKey", user[8]);
                            tags = new String[] { "CN" } ;
                        }
                        else
                        {
                            editor.PutString("CountryCode", user[4]);
                            // With more than 8 elements, element 8 is a comma-separated product
                            // list. Each product becomes a tag, with spaces turned into
                            // underscores and the country code as a prefix, and the bare code is
                            // added last. For example, code "TW" with "Life Plan,Health" gives
                            // "TW_Life_Plan", "TW_Health" and "TW". With 8 or fewer elements no
                            // tags are built and tags stays null.
                            if (user.Length > 8)
                            {
                                editor.PutString("ProductType", user[8]);
                                List<string> temp = new List<string>();
                                foreach (string data in user[8].Replace(" ", "_").Split(','))
                                {
                                    temp.Add(user[4] + "_" + data);
                                }
                                temp.Add(user[4]);
                                tags = temp.ToArray();
                            }
                        }

                        // Preferences are saved before the push setup, so a push failure cannot
                        // lose them.
                        editor.Apply();

                        try
                        {
                            // Initializes push, keeps only the latest notification and registers
                            // the tags built above. Java exceptions here are ignored and do not
                            // change the login result.
                            JPushInterface.SetDebugMode(false);
                            JPushInterface.Init(this);
                            JPushInterface.SetLatestNotificationNumber(this, 1);
                            JPushInterface.SetTags(this.ApplicationContext, tags, null);
                        }
                        catch (Java.Lang.Exception)
                        {
                        }
                        loginStatus = true;
                    }
                    else
                    {
                        // 本機登入資訊無效
                        loginStatus = false;
                    }
                }catch(Exception){
                    // Any error from the account check or from reading the reply lands here.
                    // loginStatus is still false at that point, so the toast shows false and the
                    // method returns false.
                    Toast.MakeText(this, "userName: " + userName + ", loginStatus: " + loginStatus.ToString(), ToastLength.Long).Show();
                }   
            }
            return loginStatus;
        }

        private void setUniversityCache()
        {
    		try
    		{
    			// Starts UniversityService. A failure to start is only logged, so the splash flow
    			// carries on.
    			StartService (new Intent (this, typeof(UniversityService)));
    		}
    		catch (Exception e)
    		{
    			Log.Debug ("SplashActivity", e.Message);
    		}
    	}

        private void setNewsCache()
        {
            // Writes the fetched news into the News table, then deletes every row whose GUID is
            // not in this batch, so the table ends up holding only the latest fetch. NewsService
            // starts only if all of that succeeds.
            DataManagerHelper helper = new DataManagerHelper(this);
            SQLiteDatabase db = helper.WritableDatabase;
            try
            {
                List<string> News = new List<string>();
                List<Java.Lang.Object> NewsArgs = new List<Java.Lang.Object>();
                foreach (NewsItem item in datas)
                {
                    // The server sends the literal text "null" for an unset modified date, and
                    // China rows have none; the create date is used instead.
                    if (item.modified_date == null || item.modified_date.Equals("null"))
                    {
                        item.modified_date = item.create_date;
                    }
                    ContentValues values = new ContentValues();
                    // The GUID and title are trimmed, and the same trimmed GUID goes into the
                    // delete list, so the two always match.
                    values.Put("GUID", item.guid.Trim());
                    values.Put("TITLE", item.title.Trim());
                    values.Put("CREATE_DATE", item.create_date);
                    values.Put("MODIFIED_DATE", item.modified_date);
                    values.Put("CONTENT", item.content);

                    db.Insert("News", null, values);
                    // One placeholder per item. With two items the statement reads "DELETE FROM
                    // News WHERE GUID not in (?, ?)" with both GUIDs bound. This method runs only
                    // when datas is non-empty, so the list always has at least one placeholder.
                    News.Add("?");
                    NewsArgs.Add(new Java.Lang.String(item.guid.Trim()));
                }

                db.ExecSQL("DELETE FROM News WHERE GUID not in (" + string.Join(", ", News) + ")", NewsArgs.ToArray());

                StartService(new Intent(this, typeof(NewsService)));
            }
            catch (Exception e)
            {
                // Any database error is logged here, and NewsService is then not started.
                Log.Debug("SplashAcrivity", e.Message);
            }
        }
        
        /// <summary>
        /// Compares the store version with the installed VersionName part by part: major, then
        /// minor, then patch. It returns false, after showing the update dialog, only when the
        /// store version is newer. For example, store "2.4.0" against installed "2.3.9" shows the
        /// prompt, while an equal or older store version returns true. A store string that is not
        /// three parts makes GPVersion null and skips the comparison.
        /// </summary>
        public bool checkVersion()
        {
            string versionName = string.Empty;
            int[] GPVersion = null;
            int[] AppVersion = null;

            GPVersion = strToInt(Data.getGooglePlayAppVersion().Split('.'));

            versionName = PackageManager.GetPackageInfo(PackageName, 0).VersionName;
            AppVersion = strToInt(versionName.Split('.'));

            if (GPVersion != null)
            {
                if (GPVersion[0] > AppVersion[0] || (GPVersion[0] == AppVersion[0] && GPVersion[1] > AppVersion[1]) || (GPVersion[0] == AppVersion[0] && GPVersion[1] == AppVersion[1] && GPVersion[2] > AppVersion[2]))
                {
                    // The dialog cannot be dismissed by touching outside it. Its single button
                    // tracks the click, then opens the store page, or shows the network alert when
                    // offline.
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);
                    AlertDialog alertDialog = alert.Create();
                    alertDialog.SetMessage(this.Resources.GetString(Resource.String.Version_Alert));
                    alertDialog.SetButton(this.Resources.GetString(Resource.String.Version_Update), (sender, args) =>
                        {
                            ga.eventTracking(this, "Splash", userName, "Click", "AppUpdate");
                            if (Data.checkNetwork(this))
                            {
                                Android.Net.Uri uri = Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=com.briveria.advantage&referrer=utm_source%3DAPP");
                                Intent intent = new Intent(Intent.ActionView, uri);
                                StartActivity(intent);
                            }
                            else
                            {
                                Toast.MakeText(this, this.Resources.GetString(Resource.String.Action_CheckNetworkAlert), ToastLength.Long).Show();
                            }
                        });

                    alertDialog.SetCanceledOnTouchOutside(false);
                    alertDialog.Show();
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }

        }
        /// <summary>
        /// Returns the three parts as integers, or null for any other part count. A non-numeric
        /// part makes int.Parse throw a FormatException. For example, {"1","2","3"} gives {1,2,3}
        /// and {"1","2"} gives null.
        /// </summary>
        public int[] strToInt(string[] s)
        {
            int[] intArray = null;
            if (s.Length == 3)
            {
                intArray = Array.ConvertAll<string, int>(s, int.Parse);
            }
            return intArray;
        }
		#endregion    
    }
}
