/*
 * Shows one university course chosen by the "Id" extra. China accounts fetch the course JSON from
 * the server with the saved pKey, and other accounts read the row with that id from the local
 * University table. If no course is found the screen closes. Otherwise it fills the title, date,
 * level, description, points and credits, adds one download link per attachment, and wires the
 * video and test actions; each action opens a browser URL after a network check. OnResume reports
 * a screen hit and the time elapsed since OnCreate.
 */
#region

using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Net;
using Xamarin.ActionbarSherlockBinding.App;
using Android.Preferences;
using Android.OS;
using Android.Database;
using Android.Database.Sqlite;
using Xamarin.ActionbarSherlockBinding.Views;
using System.Collections.Generic;
using Newtonsoft.Json;
using UrlImageViewHelper;
using Android.Graphics;
using System.Net;

#endregion

namespace CydaTec
{
    [Activity(Theme = "@style/Theme.Cydatec", Icon = "@drawable/icon")]
    public class UniversityCourseContentActivity : SherlockActivity
    {
        #region  field

        /// <summary>
        /// Starts as an empty item whose viedo is null. That null is what marks "no course loaded"
        /// further down.
        /// </summary>
        private UniversityCourseItem datas = new UniversityCourseItem();
        private string userName = string.Empty;
        private GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
        private string strCourseTitle = string.Empty;
        /// <summary>
        /// Set once in OnCreate, and every OnResume measures from it.
        /// </summary>
        private DateTime startTime;
        
        #endregion

        #region  function 

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            startTime = System.DateTime.Now;
            SetContentView(Resource.Layout.coursemain_content);
            SupportActionBar.Title = this.Resources.GetString(Resource.String.CourseMain);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            var prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            string UserSessionKey = prefs.GetString("UserSessionKey", null);
            string Country = prefs.GetString("Country", null);
			string pKey = prefs.GetString ("pKey", null);
            string countryCode = prefs.GetString("CountryCode", null);
            userName = prefs.GetString("UserName", null);
            // With Data.mode 0 and country code TW or JP, the saved session key is replaced by a
            // fixed key for that country. That key is the one the attachment links send.
            if (Data.mode.Equals(0) && countryCode.Equals("TW"))
            {
                UserSessionKey = "<TW_TEST_SESSION_KEY>";
            }
            else if (Data.mode.Equals(0) && countryCode.Equals("JP"))
            {
                UserSessionKey = "<JP_TEST_SESSION_KEY>";
            }

			// A missing extra gives id 0. The id is used as text both in the server request and in
			// the SQL filter.
			int Id = this.Intent.GetIntExtra("Id", 0);
			string UniversityCourse = Id.ToString();

			string strData = string.Empty;
            // Starts empty, and each load path replaces it with the attachment list or null. Null
            // hides the attachment area.
            string[] Material =  {};
            if (Data.checkNetwork(this))
            {
                // Only China accounts go to the server. Other accounts read the local table
                // whether or not there is a network.
                if (Country.ToLower().Equals("china"))
                {
	                strData = Data.getCourseContentAcc(pKey, UniversityCourse);
                }
            }
            else
            {
                Toast.MakeText(this, this.Resources.GetString(Resource.String.Action_CheckNetworkAlert), ToastLength.Long).Show();
            }
            try
            {
                if (Country.ToLower().Equals("china"))
                {
                    // strData stays empty with no network, which gives a null course.
                    datas = JsonConvert.DeserializeObject<UniversityCourseItem>(strData);
                    // Takes the url of each attached file. No attached object gives null, which
                    // hides the attachment area.
                    Material = datas.attached == null ? null : Array.ConvertAll(datas.attached.file, f => f.url);
                }
                else
                {
                    DataManagerHelper helper = new DataManagerHelper(this);
                    SQLiteDatabase db = helper.WritableDatabase;
                    try
                    {
                        // Id is an int, so the filter text holds only its digits.
                        string where = "id = " + UniversityCourse;
                        ICursor Cursor = db.Query("University", new string[] { "ID", "TITLE", "DESCRIPTION", "CREDITS", "POINT", "EFFECTIVE_DATE", "LEVEL", "IMAGE", "COURSE_CONTENT", "COURSE_TEST", "COURSE_VIDEO", "COURSE_ATTACHED" }, where, null, null, null, null);

                        // With no matching row, MoveToFirst leaves the cursor past the end, the
                        // loop never runs, and datas keeps the field's empty item whose viedo is
                        // null.
                        Cursor.MoveToFirst();
                        while (!Cursor.IsAfterLast)
                        {
                            // A fresh item is built for each row with its nested objects created,
                            // so viedo.link.url can be read below even when the column is null. If
                            // several rows match, the last one wins.
                            datas = new UniversityCourseItem();
                            datas.attached = new Attached();
                            datas.viedo = new Viedo();
                            datas.viedo.link = new Link();

                            datas.id = Cursor.GetInt(Cursor.GetColumnIndex("ID"));
                            datas.title = Cursor.GetString(Cursor.GetColumnIndex("TITLE"));
                            datas.description = Cursor.GetString(Cursor.GetColumnIndex("DESCRIPTION"));
                            datas.credits = Cursor.GetString(Cursor.GetColumnIndex("CREDITS"));
                            datas.point = Cursor.GetString(Cursor.GetColumnIndex("POINT"));
                            datas.effectivedate = Cursor.GetString(Cursor.GetColumnIndex("EFFECTIVE_DATE"));
                            datas.level = Cursor.GetString(Cursor.GetColumnIndex("LEVEL"));
                            datas.image = Cursor.GetString(Cursor.GetColumnIndex("IMAGE"));
                            datas.test = Cursor.GetString(Cursor.GetColumnIndex("COURSE_TEST"));
                            datas.viedo.link.url = Cursor.GetString(Cursor.GetColumnIndex("COURSE_VIDEO"));
                            string attr = Cursor.GetString(Cursor.GetColumnIndex("COURSE_ATTACHED"));
                            Material = null;
                            // COURSE_ATTACHED holds comma-separated paths. Material is reset for
                            // each row, so a null column means no attachments.
                            if (attr != null) { Material = Cursor.GetString(Cursor.GetColumnIndex("COURSE_ATTACHED")).Split(','); }
                            
                            Cursor.MoveToNext();
                        }
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                    }
                }
                


            }
            catch (Exception e)
            {
                e.Message.ToString();
            }

            // No course came (no network, or the course is gone): there is nothing to show.
            if (datas == null || datas.viedo == null)
            {
                Finish();
                return;
            }

            ImageView image = this.FindViewById<ImageView>(Resource.Id.image);
            image.SetUrlDrawable(datas.image);

            TextView Title = this.FindViewById<TextView>(Resource.Id.Title);
            Title.Text = datas.title;
            strCourseTitle = datas.title;

            TextView Effect = this.FindViewById<TextView>(Resource.Id.effectiveDate);
            // Parsed with the current culture. An unreadable string throws here and stops
            // OnCreate.
            Effect.Text = Convert.ToDateTime(datas.effectivedate).ToString("yyyy/MM/dd");

            TextView Content = this.FindViewById<TextView>(Resource.Id.content);
            Content.Text = datas.description;

            TextView Level = this.FindViewById<TextView>(Resource.Id.level);
            Level.Text = datas.level;

            // A "0" value hides its whole row. This view is freshly inflated, so nothing needs to
            // be made visible again, unlike in UniversityCourseAdapter.
            if (!datas.point.Equals("0"))
            {
                TextView Point = this.FindViewById<TextView>(Resource.Id.point);
                Point.Text = datas.point;
            }
            else
            {
                this.FindViewById<LinearLayout>(Resource.Id.Points).Visibility = ViewStates.Gone;
            }

            if (!datas.credits.Equals("0"))
            {
                TextView Credits = this.FindViewById<TextView>(Resource.Id.credits);
                Credits.Text = datas.credits;
            }
            else
            {
                this.FindViewById<LinearLayout>(Resource.Id.Credits).Visibility = ViewStates.Gone;
            }



            SupportActionBar.Subtitle = datas.title;

            var layout = this.FindViewById<LinearLayout>(Resource.Id.linearLayout2);
            if (Material != null)
            {
                foreach (string url in Material)
                {
                // One link per attachment, all with the same label. Each handler opens its own
                // path.
                TextView attached = new TextView(this)
                {
                    Text = this.Resources.GetString(Resource.String.DownloadMaterial)
                };

                attached.SetTextColor(Android.Graphics.Color.ParseColor("#FF0071BC"));
                attached.SetTextSize(Android.Util.ComplexUnitType.Sp, 12);
                LinearLayout.LayoutParams layoutParame = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent) { RightMargin = 16 };

                attached.LayoutParameters = layoutParame;

                attached.Click += (sender, e) =>
                    {
						ga.eventTracking(this, "University/Content/" + strCourseTitle, userName, "Click", "Material");
						if (Data.checkNetwork(this))
						{
	                        // The path is appended to the site root, and the session key, which
	                        // may be the test key set above, is added after an "&".
	                        Android.Net.Uri uri = Android.Net.Uri.Parse("https://university.briveria.com/" + url + "&sessionKey=" + UserSessionKey);
	                        Intent intent = new Intent(Intent.ActionView, uri);
	                        this.StartActivity(intent);
						}
						else
						{
							Toast.MakeText(this, this.Resources.GetString(Resource.String.Action_CheckNetworkAlert), ToastLength.Long).Show();
						}
                    };

                layout.AddView(attached);
                }
            }
            else
            {
                layout.Visibility = ViewStates.Gone;
            }

            RelativeLayout Video = this.FindViewById<RelativeLayout>(Resource.Id.video_content);
            // A null video URL hides both the video panel and its section.
            if (datas.viedo.link.url != null)
            {
                Video.Click += (sender, e) =>
                    {
						ga.eventTracking(this, "University/Content/" + strCourseTitle, userName, "Click", "Video");
						if (Data.checkNetwork(this))
						{
	                        Android.Net.Uri uri = Android.Net.Uri.Parse(datas.viedo.link.url);
	                        Intent intent = new Intent(Intent.ActionView, uri);
	                        this.StartActivity(intent);
						}
						else
						{
							Toast.MakeText(this, this.Resources.GetString(Resource.String.Action_CheckNetworkAlert), ToastLength.Long).Show();
						}
                    };
            }
            else
            {
                Video.Visibility = ViewStates.Gone;
				this.FindViewById<LinearLayout>(Resource.Id.layoutVideo).Visibility = ViewStates.Gone;
            }

            // A null or empty test URL leaves the button unwired.
            if (!string.IsNullOrEmpty(datas.test))
            {
                Button test = this.FindViewById<Button>(Resource.Id.test_content);  
                test.Click += (sender, e) =>
                    {
						ga.eventTracking(this, "University/Content/" + strCourseTitle, userName, "Click", "Testing");
						if (Data.checkNetwork(this))
						{
							string link = datas.test;
							// China links also carry the saved pKey, appended after an "&".
							if (Country.ToLower().Equals("china"))
							{
								link = link + "&pkey=" + pKey;
							}
	                        Android.Net.Uri uri = Android.Net.Uri.Parse(link);
	                        Intent intent = new Intent(Intent.ActionView, uri);
	                        this.StartActivity(intent);
						}
						else
						{
							Toast.MakeText(this, this.Resources.GetString(Resource.String.Action_CheckNetworkAlert), ToastLength.Long).Show();
						}
                    };
            }
        }

        /// <summary>
        /// Downloads the whole image synchronously on the calling thread and decodes it. An empty
        /// download gives null, and a failed download throws from DownloadData.
        /// </summary>
        private Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;
            using (var client = new WebClient())
            {
                var imageBytes = client.DownloadData(url);
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    imageBitmap = Android.Graphics.BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }
            return imageBitmap;
        }

        public override bool OnCreateOptionsMenu(Xamarin.ActionbarSherlockBinding.Views.IMenu menu)
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            string UserSessionKey = prefs.GetString("UserSessionKey", null);
            // A saved non-empty session key selects the global menu; otherwise the account menu is
            // used.
            if (UserSessionKey != null && UserSessionKey != "")
            {
                SupportMenuInflater.Inflate(Resource.Menu.global, menu);
            }
            else
            {
                SupportMenuInflater.Inflate(Resource.Menu.account, menu);
            }

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(Xamarin.ActionbarSherlockBinding.Views.IMenuItem item)
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            ISharedPreferencesEditor editor = prefs.Edit();
            switch (item.ItemId)
            {
                // Home just closes this screen, returning to whatever opened it.
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
                case Resource.Id.Action_About:
                    ga.eventTracking(this, this.SupportActionBar.Title, userName, "Click", "About");
                    Intent aboutActivity = new Intent(this, typeof(AboutActivity));
                    aboutActivity.SetFlags(ActivityFlags.SingleTop);
                    this.StartActivity(aboutActivity);
                    return true;
                // Same credential clearing as on the other screens. Commit finishes the write
                // before the process is killed.
                case Resource.Id.Action_Logout:
                    ga.eventTracking(this, this.SupportActionBar.Title, userName, "Click", "Exit");
                    editor.Remove("UserSessionKey");
                    editor.Remove("Country");
                    editor.Remove("PasswordEncryption");
                    editor.Commit();
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    return true;
                // Apply is enough here because the process keeps running. MainActivity then opens
                // with ClearTop.
                case Resource.Id.Action_Change_User:
                    ga.eventTracking(this, this.SupportActionBar.Title, userName, "Click", "Logout");
                    editor.Remove("UserSessionKey");
                    editor.Remove("Country");
                    editor.Remove("PasswordEncryption");
                    editor.Apply();
                    Intent intent = new Intent(this, typeof(MainActivity));
                    intent.SetFlags(ActivityFlags.ClearTop);
                    this.StartActivity(intent);
                    Finish();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // This local tracker hides the field within this method.
            GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
            ga.screenTracking(this, "University/Content", userName);

            DateTime endTime;
            endTime = System.DateTime.Now;
            // startTime is set only in OnCreate, so a resume after returning from the browser
            // reports the whole time since creation, not just the load.
            ga.timingTracking(this, "University/Content/" + strCourseTitle, userName, startTime, endTime, "Load", null);
        }

        #endregion
    }
}
