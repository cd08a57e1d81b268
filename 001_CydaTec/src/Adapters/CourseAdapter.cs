/*
 * Builds course tabs from the local UNIVERSITY_PRODUCT_LINE table: a leading All tab, then one tab
 * per row, each paging to a UniversityCourseListFragment for that product line. Titles in Content
 * sit one index ahead of the rows in datas because of the All tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.OS;
using Newtonsoft.Json;
using CydaTec.Fragments;
using Java.Lang;
using Android.Database.Sqlite;
using Android.Database;
using Android.App;

namespace CydaTec.Adapters
{
    class CourseAdapter : FragmentPagerAdapter
    {
        /// <summary>
        /// Static, so shared by every instance and reset by each new adapter.
        /// </summary>
        private static string[] Content;
        private List<UniversityCourseTypeItem> datas = new List<UniversityCourseTypeItem>();

        public CourseAdapter(Activity act, Android.Support.V4.App.FragmentManager fm, string sessionKey, string country, int versionCode)
            : base(fm)
        {
            // No tabs until the product lines are read: an empty table or a failed query gives none.
            Content = new string[0];
            try
            {
                DataManagerHelper helper = new DataManagerHelper(act);
                SQLiteDatabase db = helper.WritableDatabase;
                // No selection or ordering, so tabs follow the order in which the database returns
                // rows.
                ICursor cursor = db.Query("UNIVERSITY_PRODUCT_LINE", new string[] { "PRODUCT_LINE_ID", "NAME" }, null, null, null, null, null);

                // An empty table gives no tabs at all, not even All.
                if (cursor.Count > 0)
                {
                    ArrayList strs = new ArrayList();
                    // For rows A and B this yields tabs All, A, B while datas holds A, B.
                    strs.Add("All");

                    cursor.MoveToFirst();

                    while (!cursor.IsAfterLast)
                    {
                        strs.Add(cursor.GetString(cursor.GetColumnIndex("NAME")));
                        UniversityCourseTypeItem courseGroup = new UniversityCourseTypeItem();
                        courseGroup.id = cursor.GetString(cursor.GetColumnIndex("PRODUCT_LINE_ID"));
                        courseGroup.name = cursor.GetString(cursor.GetColumnIndex("NAME"));
                        datas.Add(courseGroup);
                        cursor.MoveToNext();
                    }

                    Content = (string[])strs.ToArray(typeof(string));
                }
                cursor.Close();
            }
            catch (System.Exception e)
            {
                string msg = e.Message;
            }
        }

        public override int Count
        {
            get { return Content.Length; }
        }

        public override Android.Support.V4.App.Fragment GetItem(int index)
        {
            // Index 0 passes null to list every course; index 2 maps to datas[1], the second row.
            if (index == 0)
            {
                return new UniversityCourseListFragment(null);
            }
            else
            {
                return new UniversityCourseListFragment(datas[index - 1]);
            }
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(Content[position % Content.Length].ToUpper());
        }

        public override int GetItemPosition(Java.Lang.Object @object)
        {
            // PositionNone makes the pager drop and recreate every page on each data-set change.
            return PagerAdapter.PositionNone;
        }
    }
}
