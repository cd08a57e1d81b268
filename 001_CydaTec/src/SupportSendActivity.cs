/*
 * Shows a support message whose subject and content arrive as Intent extras, under the shared
 * action bar. The menu handler offers about, exit and change-user actions; the last two clear the
 * saved session key, country and encrypted password. OnResume records a screen hit for the user
 * name read from preferences.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Xamarin.ActionbarSherlockBinding.App;
using Xamarin.ActionbarSherlockBinding.Views;
using UrlImageViewHelper;
using System.Text;

namespace CydaTec
{
    [Activity(Theme = "@style/Theme.Cydatec", Icon = "@drawable/icon")]
    public class SupportSendActivity : SherlockActivity
    {
        private GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
        /// <summary>
        /// Read in OnCreate and used as the user in menu event hits.
        /// </summary>
        private string userName = string.Empty;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.support_send);
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            userName = prefs.GetString("UserName", null);
            SupportActionBar.Title =this.Resources.GetString(Resource.String.Support_About);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // A missing extra shows the fixed text "Data not available" rather than an empty
            // field.
            string SupportSubject = Intent.GetStringExtra("SupportSubject") ?? "Data not available";
            string SupportContent = Intent.GetStringExtra("SupportContent") ?? "Data not available";

            TextView Title = FindViewById<TextView>(Resource.Id.subject);
            TextView Content = FindViewById<TextView>(Resource.Id.content);
            Title.Text = SupportSubject;
            Content.Text = SupportContent;
        }

        /// <summary>
        /// Home starts MainLogonActivity as a new launch instead of finishing this screen.
        /// </summary>
        public override bool OnOptionsItemSelected(Xamarin.ActionbarSherlockBinding.Views.IMenuItem item)
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            ISharedPreferencesEditor editor = prefs.Edit();
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    StartActivity(typeof(MainLogonActivity));
                    return true;
                case Resource.Id.Action_About:
                    ga.eventTracking(this, this.SupportActionBar.Title, userName, "Click", "About");
                    Intent aboutActivity = new Intent(this, typeof(AboutActivity));
                    aboutActivity.SetFlags(ActivityFlags.SingleTop);
                    this.StartActivity(aboutActivity);
                    return true;
                // Exit clears the credentials and kills the process, so the next launch reaches
                // the splash login check with nothing saved and goes to MainActivity.
                case Resource.Id.Action_Logout:
                    ga.eventTracking(this, this.SupportActionBar.Title, userName, "Click", "Exit");
                    editor.Remove("UserSessionKey");
                    editor.Remove("Country");
                    editor.Remove("PasswordEncryption");
                    editor.Commit();
                    // Commit writes at once, so killing the process right after keeps the
                    // removals.
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    return true;
                // Change user clears the same keys with Apply, which is enough because the process
                // keeps running, then returns to MainActivity with ClearTop and ends this screen.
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
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            // Read again from preferences. This local hides the field within OnResume.
            string userName = prefs.GetString("UserName", null);
            ga.screenTracking(this, "Support/Send", userName);
        }
    }
}
