/*
 * First of two screens for signing up as a company. It collects company name, tax registered
 * number, address and a state, and hands them to the second screen through the default shared
 * preferences. OnCreate reads the country code saved earlier under SignUpCountryCode, fetches and
 * parses that country's state list, and fills the state spinner. Picking a state stores its ID in
 * a field that the Next handler later writes out. Next needs a network connection and three
 * non-empty text fields before it saves the values and starts SignUpCompanyStep2Activity.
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
    public class SignUpCompanyStep1Activity : SherlockActivity
    {
        GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
        /// <summary>
        /// Starts empty and is passed as the label of each analytics event on this screen.
        /// </summary>
        string userName = string.Empty;
        string SignUpCountryCode = string.Empty;
        /// <summary>
        /// Holds the ID of the state last picked in the spinner. It stays empty if no selection
        /// event has fired, and that empty value is then what Next saves.
        /// </summary>
        string SignUpStateID = string.Empty;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Create your application here
            SetContentView(Resource.Layout.SignUpCompanyStep1);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = base.Resources.GetString(Resource.String.SignUp);
            SupportActionBar.Subtitle = base.Resources.GetString(Resource.String.SignUpAsCompany);
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            // A missing key gives null, which is passed on to Data.getState as it is.
            SignUpCountryCode = prefs.GetString("SignUpCountryCode", null);
            // The try covers wiring Next and loading the states. The click handler's body runs
            // later, outside this try. A failure fetching or parsing the states shows the error
            // toast and leaves the spinner without items.
            try
            {
                Button buttonNext = FindViewById<Button>(Resource.Id.buttonNext);
                buttonNext.Click += delegate
                {
                    ga.eventTracking(this, "SignUp/CompanyStep1", userName, "Click", "Continue");
                    if (Data.checkNetwork(this))
                    {
                        // Data
                        string SignUpCompanyName = FindViewById<EditText>(Resource.Id.CompanyName).Text;
                        string SignUpTaxRegisteredNo = FindViewById<EditText>(Resource.Id.TaxRegisteredNo).Text;
                        string SignUpAddress = FindViewById<EditText>(Resource.Id.Address).Text;

                        // Both null and empty text are rejected, but text of only spaces passes.
                        if (SignUpCompanyName != null && SignUpTaxRegisteredNo != null && SignUpAddress != null && SignUpCompanyName != "" && SignUpTaxRegisteredNo != "" && SignUpAddress != "")
                        {
                            FindViewById<TextView>(Resource.Id.ErrorMessage).Visibility = ViewStates.Gone;
                            // Store
                            ISharedPreferencesEditor prefsEditor = prefs.Edit();
                            prefsEditor.PutString("SignUpCompanyName", SignUpCompanyName);
                            prefsEditor.PutString("SignUpTaxRegisteredNo", SignUpTaxRegisteredNo);
                            // The state ID goes into the same preferences as the text fields, so
                            // step 2 finds all four values under their SignUp keys.
                            prefsEditor.PutString("SignUpStateID", SignUpStateID);
                            prefsEditor.PutString("SignUpAddress", SignUpAddress);
                            // Apply updates the in-memory preferences at once and writes to disk
                            // in the background, so step 2 can read these values right away.
                            prefsEditor.Apply();
                            // Next activity
                            Intent intent = new Intent(this, typeof(SignUpCompanyStep2Activity));
                            StartActivity(intent);
                        }
                        else
                        {
                            FindViewById<TextView>(Resource.Id.ErrorMessage).Visibility = ViewStates.Visible;
                            FindViewById<TextView>(Resource.Id.ErrorMessage).Text = Resources.GetString(Resource.String.SignUpEmptyAlert);
                        }
                    }
                    else
                    {
                        Toast.MakeText(this, Resources.GetString(Resource.String.SignUpErrorAlert), ToastLength.Long).Show();
                    }
                };
                // Get state list
                String getState = Data.getState(SignUpCountryCode);
                StateItem states = JsonConvert.DeserializeObject<StateItem>(getState);
                // A null parse result leaves the spinner empty. A non-null result whose state list
                // is null throws in the loop below and is caught by the outer catch.
                if (states != null)
                {
                var listStates = new List<string>();
                // The display list keeps the order of states.state, so spinner position N maps to
                // states.state[N]. For example, picking the third entry (position 2) stores
                // states.state[2].ID.
                foreach (var data in states.state)
                {
                    // Names pass through Data.FirstCharToUpper for display only; the ID stored on
                    // selection comes from the raw record.
                    listStates.Add(Data.FirstCharToUpper(data.state));
                }
			    var adapter = new ArrayAdapter<string>(this,  Android.Resource.Layout.SimpleSpinnerItem, listStates);
			    adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
			    var spinner = FindViewById<Spinner>(Resource.Id.StateSpinner);
			    spinner.Adapter = adapter;	
				spinner.ItemSelected += (s, e) =>
				{
                    SignUpStateID = states.state[e.Position].ID;
				};
                }
            }
            catch (Exception exceptionMessage)
            {
                ga.exceptionTracking(this, "SignUp/CompanyStep1", "", "[Code] " + exceptionMessage.Message, true);
                Toast.MakeText(this, Resources.GetString(Resource.String.SignUpErrorAlert), ToastLength.Long).Show();
            }
            // Cancal
            Button buttonCancal = FindViewById<Button>(Resource.Id.buttonCancal);
            buttonCancal.Click += delegate
            {
                ga.eventTracking(this, "SignUp/CompanyStep1", userName, "Click", "Cancel");
                Finish();
            };
        }
        public override bool OnOptionsItemSelected(Xamarin.ActionbarSherlockBinding.Views.IMenuItem item)
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            ISharedPreferencesEditor prefsEditor = prefs.Edit();
            // Home closes this screen, About brings up AboutActivity with SingleTop, and Exit and
            // Logout both remove UserSessionKey, Country and PasswordEncryption.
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
                    // Commit writes synchronously, which matters because the next line kills the
                    // process.
                    prefsEditor.Commit();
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
                    // ClearTask with NewTask drops every activity in the task, both sign-up steps
                    // included, leaving MainActivity alone on the back stack.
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
            ga.screenTracking(this, "SignUp/CompanyStep1", "");
        }
    }
}
