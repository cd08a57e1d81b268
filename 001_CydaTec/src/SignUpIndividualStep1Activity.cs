/*
 * First screen of the individual sign-up. It collects first and last name, email and mobile phone,
 * and stores them in the default shared preferences under FirstName, LastName, Email and
 * PhoneMobile for SignUpIndividualStep2Activity. Continue needs a network connection, four
 * non-empty fields and an email that matches Android's address pattern. Each failed check shows
 * its own message, in the ErrorMessage view or a toast. Cancel closes the screen, the options menu
 * handles up navigation, About, Exit and Logout, and OnResume reports the screen view to
 * analytics.
 */
using Xamarin.ActionbarSherlockBinding.App;

using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Preferences;
using Android.Runtime;
using Android.Webkit;

using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CydaTec
{
    [Activity(Icon = "@drawable/icon", Theme = "@style/Theme.Cydatec", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class SignUpIndividualStep1Activity : SherlockActivity
    {
        GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
        /// <summary>
        /// Starts empty and is passed as the label of each analytics event on this screen.
        /// </summary>
        string userName = string.Empty;
        string SignUpRegion = string.Empty;
        string SignUpCountry = string.Empty;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Create your application here
            SetContentView(Resource.Layout.SignUpIndividualStep1);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = base.Resources.GetString(Resource.String.SignUp);
            SupportActionBar.Subtitle = base.Resources.GetString(Resource.String.SignUpAsIndividual);
            Button buttonNext = FindViewById<Button>(Resource.Id.buttonNext);
            buttonNext.Click += delegate
            {
                ga.eventTracking(this, "SignUp/IndividualStep1", userName, "Click", "Continue");
                // The network check comes first, so with no connection nothing is validated or
                // saved and only the toast appears.
                if (Data.checkNetwork(this))
                {
                    // Data
                    string FirstName = FindViewById<EditText>(Resource.Id.FirstName).Text;
                    string LastName = FindViewById<EditText>(Resource.Id.LastName).Text;
                    string Email = FindViewById<EditText>(Resource.Id.Email).Text;
                    string PhoneMobile = FindViewById<EditText>(Resource.Id.PhoneMobile).Text;

                    // Blank fields are checked before the email format, so a form with an empty
                    // name shows SignUpEmptyAlert even when the email is malformed as well. Text
                    // of only spaces passes.
                    if (FirstName != null && LastName != null && Email != null && PhoneMobile != "" && FirstName != "" && LastName != "" && Email != "" && PhoneMobile != "")
                    {
                        // Matches tests the whole string, so extra text around a valid address
                        // fails.
                        if (Android.Util.Patterns.EmailAddress.Matcher(Email).Matches())
                        {
                            // Hides any message left from an earlier failed attempt.
                            FindViewById<TextView>(Resource.Id.ErrorMessage).Visibility = ViewStates.Gone;
                            // Store
                            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
                            ISharedPreferencesEditor prefsEditor = prefs.Edit();
                            // Unlike the company flow's keys, these carry no SignUp prefix.
                            prefsEditor.PutString("FirstName", FirstName);
                            prefsEditor.PutString("LastName", LastName);
                            prefsEditor.PutString("Email", Email);
                            prefsEditor.PutString("PhoneMobile", PhoneMobile);
                            // Apply updates the in-memory preferences at once, so step 2 can read
                            // the values immediately while the disk write finishes in the
                            // background.
                            prefsEditor.Apply();
                            // Next activity
                            Intent intent = new Intent(this, typeof(SignUpIndividualStep2Activity));
                            // This screen is not finished, so Back from step 2 returns here with
                            // the fields still filled in.
                            StartActivity(intent);
                        }
                        else
                        {
                            FindViewById<TextView>(Resource.Id.ErrorMessage).Visibility = ViewStates.Visible;
                            FindViewById<TextView>(Resource.Id.ErrorMessage).Text = Resources.GetString(Resource.String.SignUpEmailAlert);
                        }
                    }
                    else {
                        FindViewById<TextView>(Resource.Id.ErrorMessage).Visibility = ViewStates.Visible;
                        FindViewById<TextView>(Resource.Id.ErrorMessage).Text = Resources.GetString(Resource.String.SignUpEmptyAlert);
                    }
                }
                else
                {
                    Toast.MakeText(this, Resources.GetString(Resource.String.SignUpErrorAlert), ToastLength.Long).Show();
                }
            };
            // Cancal
            Button buttonCancal = FindViewById<Button>(Resource.Id.buttonCancal);
            buttonCancal.Click += delegate
            {
                ga.eventTracking(this, "SignUp/IndividualStep1", userName, "Click", "Cancel");
                // Cancel only closes this screen; values saved by an earlier Continue stay in
                // preferences.
                Finish();
            };
        }
        public override bool OnOptionsItemSelected(Xamarin.ActionbarSherlockBinding.Views.IMenuItem item)
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            ISharedPreferencesEditor prefsEditor = prefs.Edit();
            switch (item.ItemId)
            {
                // Home behaves like Back and closes only this screen.
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
                case Resource.Id.menuAbout:
                    ga.eventTracking(this, this.SupportActionBar.Title, userName, "Click", "About");
                    Intent intentAbout = new Intent(this, typeof(AboutActivity));
                    // SingleTop reuses an AboutActivity already on top instead of stacking a
                    // second one.
                    intentAbout.SetFlags(ActivityFlags.SingleTop);
                    StartActivity(intentAbout);
                    return true;
                case Resource.Id.menuExit:
                    ga.eventTracking(this, this.SupportActionBar.Title, userName, "Click", "Exit");
                    // Remove UserSessionKey
                    prefsEditor.Remove("UserSessionKey");
                    prefsEditor.Remove("Country");
                    prefsEditor.Remove("PasswordEncryption");
                    prefsEditor.Commit();
                    // The preference changes are written before the process is killed, so the
                    // logged-out state outlasts the exit.
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    return true;
                case Resource.Id.menuLogout:
                    ga.eventTracking(this, this.SupportActionBar.Title, userName, "Click", "Logout");
                    // Remove UserSessionKey
                    prefsEditor.Remove("UserSessionKey");
                    prefsEditor.Remove("Country");
                    prefsEditor.Remove("PasswordEncryption");
                    // Logout keeps the process running, so the asynchronous Apply is enough here.
                    prefsEditor.Apply();
                    Intent intentLogout = new Intent(this, typeof(MainActivity));
                    // ClearTask with NewTask drops every activity in the task, leaving
                    // MainActivity alone on the back stack.
                    intentLogout.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                    StartActivity(intentLogout);
                    Finish();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        protected override void OnResume()
        {
            // Runs on every resume, so coming back from step 2 or About counts as another screen
            // view.
            base.OnResume();
            // Google Analytics
            ga.screenTracking(this, "SignUp/IndividualStep1", "");
        }
    }
}
