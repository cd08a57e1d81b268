/*
 * Lists university courses from the local database for one course type, or for every type when
 * built with a null type, and opens a course's detail screen on tap. OnCreateView reads account
 * values from default preferences and, for accounts whose country is china, asks the server to
 * refresh course access. It then queries the University table and turns each row into a
 * UniversityCourseItem in CourseList. The list is bound to a ListView whose positions index
 * CourseList. Taps and load timing are both tracked under "University/" plus the type name or
 * "All".
 */
using System;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Content;
using Android.Widget;
using Android.Preferences;
using Android.Support.V4.App;
using Android.Database.Sqlite;
using Android.Database;
using System.Collections.Generic;

using Java.Util;


namespace CydaTec.Fragments
{
    class UniversityCourseListFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Starts empty and is only ever replaced by a new list, so the adapter below always
        /// receives a list, possibly empty or partial.
        /// </summary>
        List<UniversityCourseItem> CourseList = new List<UniversityCourseItem>();
        /// <summary>
        /// Null means the All tab: no filter in the query and "All" in analytics names.
        /// </summary>
        UniversityCourseTypeItem cti;
        ListView listView;

        int versionCode;
        DateTime startTime;

        string userName = string.Empty;

        GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();

        public UniversityCourseListFragment(UniversityCourseTypeItem i)
        {
            RetainInstance = true;
            // RetainInstance keeps this instance, and so this type, across configuration changes.
            cti = i;

        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            base.OnCreateView(inflater, container, savedInstanceState);
            Android.Views.View view = inflater.Inflate(Resource.Layout.OpenCourseList, null);

            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);
            string UserSessionKey = prefs.GetString("UserSessionKey", null);
            string PersonalKey = prefs.GetString("pKey", null);
            string Country = prefs.GetString("Country", null);
            string CountryCode = prefs.GetString("CountryCode", null);
            userName = prefs.GetString("UserName", null);

            versionCode = prefs.GetInt("VersionCode", 0);

            string query = string.Empty;
            string[] queryArgs = null;
            // A null stored Country makes ToLower throw at the first check. The catch below then
            // leaves CourseList as the empty initial list.
            try
            {
                // For China accounts the server is asked to refresh course access; then, as for the
                // other countries, the tab's cached courses are read.
                if (Country.ToLower().Equals("china"))
                {
                    if (Data.checkNetwork(Activity))
                    {
                        if (cti == null)
                        {
                            Data.getCourseAcc(PersonalKey);
                        }
                        else
                        {
                            // The tab's type id is sent along, while the All tab calls the
                            // overload without it.
                            Data.getCourseAcc(PersonalKey, cti.id);
                        }
                    }
                    else
                    {
                        // When offline the refresh is skipped, but cached rows are still read
                        // below.
                        Toast.MakeText(Activity, Resources.GetString(Resource.String.networkFailMain), ToastLength.Short).Show(); 
                    }
                }
                if (cti == null)//全部
                    query = null;
                else
                {
                    // Parameterized filter. For example, a type with id 3 gives PRODUCT_TYPE = ?
                    // with argument "3". A null selection returns every row.
                    query = " PRODUCT_TYPE = ?";
                    queryArgs = new string[] { cti.id.ToString() };
                }

                DataManagerHelper helper = new DataManagerHelper(Activity);
                SQLiteDatabase db = helper.WritableDatabase;

                // Rows are ordered by EFFECTIVE_DATE descending, and the columns listed here are
                // the ones mapped into each item below.
                ICursor cursor = db.Query("University", new string[] {"ID",
                    "TITLE",
                    "DESCRIPTION",
                    "CREDITS",
                    "POINT",
                    "EFFECTIVE_DATE",
                    "LEVEL",
                    "IMAGE"}, query, queryArgs, null, null, "EFFECTIVE_DATE desc");

                CourseList = new List<UniversityCourseItem>();
                // On an empty result MoveToFirst leaves the cursor after the last row, so the loop
                // body never runs and the list stays empty.
                cursor.MoveToFirst();
                while (!cursor.IsAfterLast)
                {
                    UniversityCourseItem item = new UniversityCourseItem
                    {
                        id = cursor.GetInt(cursor.GetColumnIndex("ID")),
                        title = cursor.GetString(cursor.GetColumnIndex("TITLE")),
                        description = cursor.GetString(cursor.GetColumnIndex("DESCRIPTION")),
                        credits = cursor.GetString(cursor.GetColumnIndex("CREDITS")),
                        point = cursor.GetString(cursor.GetColumnIndex("POINT")),
                        effectivedate = cursor.GetString(cursor.GetColumnIndex("EFFECTIVE_DATE")),
                        level = cursor.GetString(cursor.GetColumnIndex("LEVEL")),
                        image = cursor.GetString(cursor.GetColumnIndex("IMAGE"))
                    };
                    CourseList.Add(item);
                    cursor.MoveToNext();
                }
            }
            catch (System.Exception ex)
            {
                // Any error is swallowed. Rows read before it stay in CourseList and are still
                // shown.
                string s = ex.Message;
            }


            if (CourseList != null)
            {
                listView = view.FindViewById<ListView>(Resource.Id.OpenCourseList);
                listView.Adapter = new UniversityCourseAdapter(Activity, CourseList);
                listView.ItemClick += listView_ItemClick;
            }

            return view;
        }

        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (Data.checkNetwork(Activity))
            {
                string cname = string.Empty;
                if (cti == null)
                {
                    cname = "All";
                }
                else
                {
                    cname = cti.name;
                }

                // CourseList is the adapter's list, so the tapped position maps to the same course
                // here and in the id below.
                ga.eventTracking(Activity, "University/" + cname, userName, "Click", CourseList[e.Position].title);
                Intent intent = new Intent(Activity, typeof(UniversityCourseContentActivity));
                int id = CourseList[e.Position].id;
                intent.PutExtra("Id", id);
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

            // OnResume measures load time from this stamp, which is set once per instance.
            startTime = System.DateTime.Now;
        }

        public override void OnResume()
        {
            base.OnResume();

            GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
            string cname = string.Empty;
            if (cti == null)
            {
                cname = "All";
            }
            else
            {
                cname = cti.name;
            }

            DateTime endTime = System.DateTime.Now;

            ga.timingTracking(Activity, "University/" + cname, userName, startTime, endTime, "Load", null);
        }
    }
}
