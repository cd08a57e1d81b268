/*
 * Second company sign-up screen. It collects the contact person's names, email, mobile phone and a
 * mail opt-in, joins them with the company data that step 1 and earlier screens left in the
 * default shared preferences, and sends the whole set through Data.setDelear. Done needs a network
 * connection, non-empty fields and an email that matches Android's address pattern. It then
 * disables itself, makes the call on a worker thread and handles the answer on the UI thread. Only
 * the answer "Success" opens a dialog whose button clears the saved sign-up keys and restarts at
 * MainActivity in a fresh task.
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
    public class SignUpCompanyStep2Activity : SherlockActivity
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
            SetContentView(Resource.Layout.SignUpCompanyStep2);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = base.Resources.GetString(Resource.String.SignUp);
            SupportActionBar.Subtitle = base.Resources.GetString(Resource.String.SignUpAsCompany);
            Button buttonDone = FindViewById<Button>(Resource.Id.buttonDone);
            buttonDone.Click += delegate
            {
                ga.eventTracking(this, "SignUp/CompanyStep2", userName, "Click", "SignUp");
                if (Data.checkNetwork(this))
                {
                    // Data
                    string FirstName = FindViewById<EditText>(Resource.Id.FirstName).Text;
                    string LastName = FindViewById<EditText>(Resource.Id.LastName).Text;
                    string Email = FindViewById<EditText>(Resource.Id.Email).Text;
                    string PhoneMobile = FindViewById<EditText>(Resource.Id.PhoneMobile).Text;
                    // The checkbox is turned into "Y" or "N", the form passed to Data.setDelear.
                    string ReceiveFlag = FindViewById<CheckBox>(Resource.Id.ReceiveFlag).Checked ? "Y" : "N";

                    // Each field must be non-empty, but text of only spaces passes. The email
                    // format gets its own check and message below.
                    if (FirstName != null && LastName != null && Email != null && PhoneMobile != "" && FirstName != "" && LastName != "" && Email != "" && PhoneMobile != "")
                    {
                        if (Android.Util.Patterns.EmailAddress.Matcher(Email).Matches())
                        {
                            FindViewById<TextView>(Resource.Id.ErrorMessage).Visibility = ViewStates.Gone;
                            // buttonNext is clickable when progress is showing
                            buttonDone.Enabled = false;
                            // Preferences are read once here on the UI thread, and the lambdas
                            // below capture these locals. The worker therefore uses the values as
                            // they were at this click.
                            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
                            String SignUpRegion = prefs.GetString("SignUpRegion", null);
                            String SignUpCountry = prefs.GetString("SignUpCountry", null);
                            // Any missing key gives null, which reaches Data.setDelear unchanged.
                            String SignUpCountryCode = prefs.GetString("SignUpCountryCode", null);
                            String SignUpAccountType = prefs.GetString("SignUpAccountType", null);
                            String SignUpCompanyName = prefs.GetString("SignUpCompanyName", null);
                            String SignUpTaxRegisteredNo = prefs.GetString("SignUpTaxRegisteredNo", null);
                            String SignUpStateID = prefs.GetString("SignUpStateID", null);
                            String SignUpAddress = prefs.GetString("SignUpAddress", null);
                            // The network call runs on a worker thread; its answer is shown on the
                            // UI thread.
                            System.Threading.Tasks.Task.Factory.StartNew(() =>
                            {
                                string ReturnMessage;
                                // The call returns its message synchronously on this worker
                                // thread. Its arguments run country code, tax number, company
                                // name, state ID, address, then the contact fields and flag, and
                                // that order must match Data.setDelear's parameters.
                                ReturnMessage = Data.setDelear(SignUpCountryCode, SignUpTaxRegisteredNo, SignUpCompanyName, SignUpStateID, SignUpAddress, FirstName, LastName, Email, PhoneMobile, ReceiveFlag);
                                RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        // The answer is compared exactly with "Success". Any other
                                        // text, null included, shows nothing and only re-enables
                                        // the button.
                                        if (ReturnMessage == "Success")
                                        {
                                            AlertDialog alert = new AlertDialog.Builder(this).Create();
                                            alert.SetMessage(Resources.GetString(Resource.String.SignUpSuccess));
                                            alert.SetButton(Resources.GetString(Resource.String.Leave), delegate(object sender, DialogClickEventArgs args)
                                            {
                                                // The eight keys written during sign-up are removed,
                                                // so a later sign-up starts without them.
                                                ISharedPreferencesEditor prefsEditor = prefs.Edit();
                                                prefsEditor.Remove("SignUpRegion");
                                                prefsEditor.Remove("SignUpCountry");
                                                prefsEditor.Remove("SignUpCountryCode");
                                                prefsEditor.Remove("SignUpAccountType");
                                                prefsEditor.Remove("SignUpCompanyName");
                                                prefsEditor.Remove("SignUpTaxRegisteredNo");
                                                prefsEditor.Remove("SignUpStateID");
                                                prefsEditor.Remove("SignUpAddress");
                                                prefsEditor.Apply();
                                                Intent intent = new Intent(this, typeof(MainActivity));
                                                // ClearTask with NewTask drops both sign-up steps
                                                // from the task, so Back from MainActivity cannot
                                                // return to them.
                                                intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                                                StartActivity(intent);
                                                Finish();
                                            });
                                            alert.Show();
                                        }
                                    }
                                    catch (Exception exceptionMessage)
                                    {
                                        // The catch covers only the UI-thread part; it sends the
                                        // exception message to analytics and shows the generic
                                        // error toast.
                                        ga.exceptionTracking(this, "SignUp/CompanyStep2", "", "[Code] " + exceptionMessage.Message, true);
                                        Toast.MakeText(this, Resources.GetString(Resource.String.SignUpErrorAlert), ToastLength.Long).Show();
                                    }
                                    // Sits after the try/catch, so the button is re-enabled
                                    // whether the dialog opened, the answer was something else, or
                                    // an exception was caught.
                                    buttonDone.Enabled = true;
                                });
                            });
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
            // Terms
            TextView textTerms = FindViewById<TextView>(Resource.Id.Terms);
			// The Privacy and Term string resources are the link targets, and Privacy1Caption and
			// Terms are the visible link texts. The result reads: SignUpRead, link, SignUpAndThe,
			// link, period.
			string TermsHtml = Resources.GetString(Resource.String.SignUpRead) + " <a href=\"" + Resources.GetString(Resource.String.Privacy) + "\">" + Resources.GetString(Resource.String.Privacy1Caption) + "</a> " + Resources.GetString(Resource.String.SignUpAndThe) + " <a href=\"" + Resources.GetString(Resource.String.Term) + "\">" + Resources.GetString(Resource.String.Terms) + "</a>.";
			// FromHtml turns the anchors into URL spans. Without LinkMovementMethod on the next
			// line they would display but not respond to taps.
			textTerms.TextFormatted = Android.Text.Html.FromHtml(TermsHtml);
			textTerms.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
        }
        public override bool OnOptionsItemSelected(Xamarin.ActionbarSherlockBinding.Views.IMenuItem item)
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            ISharedPreferencesEditor prefsEditor = prefs.Edit();
            // Exit saves the removals with Commit before killing the process; Logout uses Apply
            // because the app keeps running.
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
                case Resource.Id.menuAbout:
                    ga.eventTracking(this, this.SupportActionBar.Title, userName, "Click", "About");
                    Intent intentAbout = new Intent(this, typeof(AboutActivity));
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
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    return true;
                case Resource.Id.menuLogout:
                    ga.eventTracking(this, this.SupportActionBar.Title, userName, "Click", "Logout");
                    // Remove UserSessionKey
                    prefsEditor.Remove("UserSessionKey");
                    prefsEditor.Remove("Country");
                    prefsEditor.Remove("PasswordEncryption");
                    prefsEditor.Apply();
                    Intent intentLogout = new Intent(this, typeof(MainActivity));
                    // ClearTask with NewTask leaves MainActivity as the only activity in the task.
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
            // Runs on every resume, so returning from About counts as another screen view.
            base.OnResume();
            // Google Analytics
            ga.screenTracking(this, "SignUp/CompanyStep2", "");
        }
    }
}
