/*
 * Shows the about screen: the installed version name and two links to web pages taken from string
 * resources. Each link opens in a viewing app only when Data.checkNetwork reports a connection,
 * else a toast appears. The options menu is picked by whether a non-empty UserSessionKey is stored
 * in default shared preferences, and its items can reopen this screen, log out to MainActivity or
 * kill the process. Every click and each resume is reported through the tracker with the stored
 * UserName.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CydaTec;
using Android.Preferences;
using Android.Net;

namespace CydaTec
{
    [Activity(Label = "關於 CydaTec", LaunchMode = LaunchMode.SingleTop, Icon = "@drawable/icon", Theme = "@style/Theme.Cydatec", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AboutActivity : Activity
    {
        /// <summary>
        /// Read once in OnCreate and reused by the click handlers and menu tracking; null when no
        /// name has been stored.
        /// </summary>
        String userName = string.Empty;
        /// <summary>
        /// One tracker per activity instance, shared by OnCreate, the menu and OnResume.
        /// </summary>
        GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.About);

            ActionBar.SetHomeButtonEnabled(true);
            ActionBar.SetDisplayHomeAsUpEnabled(true);
            ActionBar.Title = this.Resources.GetString(Resource.String.about_title);

            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            userName = prefs.GetString("UserName", null);

            // VersionName of this installed package, shown as is.
            string version = this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionName;
            FindViewById<TextView>(Resource.Id.textVersion).Text = version;

            FindViewById<TextView>(Resource.Id.textSoftwareTermOfUse).Click += delegate
            {
                ga.eventTracking(this, "AboutAA", userName, "Click", "SoftwareTermOfUse");

                // Checked on every click, so going offline after the screen opened still gives the
                // toast instead of a browser launch.
                if (!Data.checkNetwork(this))
                {
                    Toast.MakeText(this, Resources.GetString(Resource.String.toast_network_unavailable), ToastLength.Long).Show();
                }
                else
                {
                    Android.Net.Uri uri = Android.Net.Uri.Parse(this.Resources.GetString(Resource.String.url_SoftwareTermOfUse));
                    Intent intent = new Intent(Intent.ActionView, uri);
                    this.StartActivity(intent);
                }
            };

            FindViewById<TextView>(Resource.Id.textPrivacyPolicy).Click += delegate
            {
                ga.eventTracking(this, "AboutAA", userName, "Click", "PrivacyPolicy");

                if (!Data.checkNetwork(this))
                {
                    Toast.MakeText(this, Resources.GetString(Resource.String.toast_network_unavailable), ToastLength.Long).Show();
                }
                else
                {
                    Android.Net.Uri uri = Android.Net.Uri.Parse(this.Resources.GetString(Resource.String.url_PrivacyPolicy));
                    Intent intent = new Intent(Intent.ActionView, uri);
                    this.StartActivity(intent);
                }
            };
        }

        /// <summary>
        /// The editor is taken before the switch, but only the quit and switch-account branches
        /// write through it.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            ISharedPreferencesEditor editor = prefs.Edit();

            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    this.Finish();
                    return true;
                case Resource.Id.menu_about:
                    // Tracking uses the current action bar title as the screen label, here the
                    // about title set in OnCreate.
                    ga.eventTracking(this, this.ActionBar.Title, userName, "Click", "About");

                    Intent intent = new Intent(this, typeof(AboutActivity));
                    intent.SetFlags(ActivityFlags.ClearTask);
                    this.StartActivity(intent);
                    return true;
                case Resource.Id.menu_quit:
                    ga.eventTracking(this, this.ActionBar.Title, userName, "Click", "Exit");
                    
                    // Session key, country and stored password are removed before the process is
                    // killed; Commit writes them at once, so the kill cannot race it.
                    editor.Remove("UserSessionKey");
                    editor.Remove("Country");
                    editor.Remove("PasswordEncryption");
                    editor.Commit();
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    return true;
                // Clears the same three keys as quit but keeps UserName, then starts MainActivity
                // as a fresh task and finishes this screen.
                case Resource.Id.menu_switchAccount:
                    ga.eventTracking(this, this.ActionBar.Title, userName, "Click", "Logout");
                    
                    editor.Remove("UserSessionKey");
                    editor.Remove("Country");
                    editor.Remove("PasswordEncryption");
                    // Apply writes in the background; the process keeps running here, unlike the
                    // quit branch, so the write still completes.
                    editor.Apply();
                    Intent intent2 = new Intent(this, typeof(MainActivity));
                    intent2.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                    this.StartActivity(intent2);
                    this.Finish();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            string sessionKey = prefs.GetString("UserSessionKey", null);

            // An empty string counts as logged out, the same as a missing key.
            if ((sessionKey != null) && (sessionKey != ""))
                this.MenuInflater.Inflate(Resource.Menu.menu_after_login, menu);
            else
                this.MenuInflater.Inflate(Resource.Menu.menu_before_login, menu);
            return true;
        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // Back closes this screen and reports the key as handled.
            if (keyCode == Keycode.Back)
            {
                this.Finish();
                return true;
            }

            return base.OnKeyDown(keyCode, e);
        }

        protected override void OnResume()
        {
            base.OnResume();

            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            // Re-read on every resume into a local that shadows the field, so tracking sees a name
            // saved since OnCreate.
            String userName = prefs.GetString("UserName", null);
            ga.screenTracking(this, "AboutAA", userName);
        }
    }
}
