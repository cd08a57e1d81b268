/*
 * Drives a two-level territory and country picker and then routes the user into the right sign-up
 * flow. The region spinner's position selects one of six pairs of parallel resource arrays, one
 * with country names and one with country codes, and loads the names into the country spinner.
 * Choosing a country records its name and its index in the names array. Continue stores the
 * region, the country and the matching code in default shared preferences, then calls
 * Data.getRegistrationAccountType synchronously during the click. The reply's nextPage decides
 * which sign-up screen opens next.
 */
using System;
using System.Json;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.ActionbarSherlockBinding.App;
using Xamarin.ActionbarSherlockBinding.Views;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Text.Method;

using Java.Net;
using Org.Json;
using Xamarin.Android;
using System.Web;
using Java.IO;

using Javax.Crypto.Spec;
using Android.Util;

using Javax.Crypto;

using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V13.App;
using Android.Support.V4.View.Animation;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using System.Security.Cryptography;

using System.Text;

namespace CydaTec
{
	[Activity (Icon = "@drawable/icon", Theme = "@style/Theme.Cydatec", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode=SoftInput.AdjustResize)]			
	public class SignUpSelectCountryActivity : SherlockActivity
	{

		/// <summary>
		/// Tracker for click, exception and screen events under "SignUp/Territory&amp;Country".
		/// </summary>
		private GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker ();

		private string userName = String.Empty;

		/// <summary>
		/// Country names of the selected region; entry i has its code at countryCode[i], so the
		/// paired resource arrays must share order and length.
		/// </summary>
		private string[] country;
		/// <summary>
		/// Replaced whenever a region is selected; Continue reads it through countryIndex.
		/// </summary>
		private string[] countryCode;

		/// <summary>
		/// Position of SignUpCountry within country, found by name.
		/// </summary>
		private int countryIndex;

		private string SignUpRegion = String.Empty;
		private string SignUpCountry = String.Empty;
		private string SignUpCountryCode = String.Empty;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.SignUpSelectCountry);
			SupportActionBar.SetHomeButtonEnabled (true);
			SupportActionBar.SetDisplayHomeAsUpEnabled (true);
			SupportActionBar.Title = Resources.GetString (Resource.String.Registration);

			// The order of this array must match the switch cases 0 to 5 below, because positions
			// are mapped to region arrays by index.
			string[] datas = Resources.GetStringArray (Resource.Array.registration_array);

			List<string> items = new List<string> ();

			foreach (string data in datas) {
				items.Add (data);
			}

			var dataAdapter = new ArrayAdapter<string> (this, Android.Resource.Layout.SimpleSpinnerItem, items);
			dataAdapter.SetDropDownViewResource (Android.Resource.Layout.SimpleSpinnerDropDownItem);

			var spinner = FindViewById<Spinner> (Resource.Id.spinnerSignUpRegion);
			spinner.Adapter = dataAdapter;

			spinner.ItemSelected += (s, e) => {
				// The region is saved by its display text, not by its position.
				SignUpRegion = datas [e.Position].ToString ();

				// A position outside 0 to 5 leaves this empty and keeps the countryCode from the
				// previous region.
				string[] countries = new string[0];

				// For example, position 2 loads the Greater_China name and code arrays.
				switch (e.Position) {
				case 0:
					countries = Resources.GetStringArray (Resource.Array.SouthEastAsia_array);
					countryCode = Resources.GetStringArray (Resource.Array.SouthEastAsia_countryCode_array);
					break;

				case 1:
					countries = Resources.GetStringArray (Resource.Array.Australasia_array);
					countryCode = Resources.GetStringArray (Resource.Array.Australasia_countryCode_array);
					break;

				case 2:
					countries = Resources.GetStringArray (Resource.Array.Greater_China_array);
					countryCode = Resources.GetStringArray (Resource.Array.Greater_China_countryCode_array);
					break;

				case 3:
					countries = Resources.GetStringArray (Resource.Array.IndiaSriLanka_array);
					countryCode = Resources.GetStringArray (Resource.Array.IndiaSriLanka_countryCode_array);
					break;

				case 4:
					countries = Resources.GetStringArray (Resource.Array.EurAsia_array);
					countryCode = Resources.GetStringArray (Resource.Array.EurAsia_countryCode_array);
					break;

				case 5:
					countries = Resources.GetStringArray (Resource.Array.Europe_array);
					countryCode = Resources.GetStringArray (Resource.Array.Europe_countryCode_array);
					break;
				}

				List<string> items2 = new List<string> ();

				foreach (string country in countries) {
					items2.Add (country);
				}

				var dataAdapter2 = new ArrayAdapter<string> (this, Android.Resource.Layout.SimpleSpinnerItem, items2);
				dataAdapter2.SetDropDownViewResource (Android.Resource.Layout.SimpleSpinnerDropDownItem);
				var spinnerRegistrationCountry = FindViewById<Spinner> (Resource.Id.spinnerSignUpCountry);
				spinnerRegistrationCountry.Adapter = dataAdapter2;

				// Kept so the country handler can map the chosen name back to its index.
				country = countries;

				spinnerRegistrationCountry.ItemSelected += (s2, e2) => {
					SignUpCountry = spinnerRegistrationCountry.SelectedItem.ToString ();
					// If country is {"A","B","C"} and "B" is chosen, countryIndex becomes 1, and
					// Continue sends countryCode[1].
					countryIndex = Array.IndexOf (country, SignUpCountry);
				};

			};

			Button buttonSignUpSelectCountryOk = FindViewById<Button> (Resource.Id.buttonSignUpSelectCountryOk);
			buttonSignUpSelectCountryOk.Click += delegate {
				ga.eventTracking (this, "SignUp/Territory&Country", userName, "Click", "Continue");

				if (Data.checkNetwork (this)) {
					// The code always comes from the most recently loaded region's code array.
					SignUpCountryCode = countryCode [countryIndex];

					ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences (this);
					ISharedPreferencesEditor editor = prefs.Edit ();
					editor.PutString ("SignUpRegion", SignUpRegion);
					editor.PutString ("SignUpCountry", SignUpCountry);
					editor.PutString ("SignUpCountryCode", SignUpCountryCode);
					// Saved before the network call; the next screens read these keys, such as
					// SignUpCountryCode on the individual step-two page.
					editor.Apply ();

					// Runs on the UI thread inside the click handler, so the screen waits for the
					// reply.
					string registrationAccountType = Data.getRegistrationAccountType (SignUpCountryCode);

					try {
						AccountTypeItem accounts = JsonConvert.DeserializeObject<AccountTypeItem> (registrationAccountType);

						if (accounts != null) {
							// "C" opens the account-type choice, "D" opens company step one and
							// "S" opens individual step one; any other value opens nothing and
							// shows no message.
							switch (accounts.nextPage) {
							case "C":
								Intent SignUpCompanyActivity = new Intent (this, typeof(SignUpSelectAccountTypeActivity));
								StartActivity (SignUpCompanyActivity);
								break;

							case "D":
								Intent SignUpCompanyStep1Activity = new Intent (this, typeof(SignUpCompanyStep1Activity));
								StartActivity (SignUpCompanyStep1Activity);
								break;

							case "S":
								Intent SignUpIndividualStep1Activity = new Intent (this, typeof(SignUpIndividualStep1Activity));
								StartActivity (SignUpIndividualStep1Activity);
								break;
							}
						}
					} catch (Exception e) {
						// Reached when the reply cannot be parsed as JSON; it is reported and
						// shown as the offline toast.
						ga.exceptionTracking (this, "SignUp/Territory&Country", "", "[Code] " + e.Message, true);
						Toast.MakeText (this, Resources.GetString (Resource.String.TC_ERROR_NETWORK_UNAVAILABLE_OFFLINE), ToastLength.Long).Show ();
					}
				} else {
					Toast.MakeText (this, Resources.GetString (Resource.String.TC_ERROR_NETWORK_UNAVAILABLE_OFFLINE), ToastLength.Long).Show ();
				}
			};

			Button buttonSignUpSelectCountryCancel = FindViewById<Button> (Resource.Id.buttonSignUpSelectCountryCancel);
			// Cancel leaves without saving anything to preferences.
			buttonSignUpSelectCountryCancel.Click += delegate {
				ga.eventTracking (this, "SignUp/Territory&Country", userName, "Click", "Cancel");
				Finish ();
			};
		}


		/// <summary>
		/// Handles the action bar and the info menu the same way as the other sign-up screens.
		/// </summary>
		public override bool OnOptionsItemSelected (Xamarin.ActionbarSherlockBinding.Views.IMenuItem item)
		{
			ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences (this);
			ISharedPreferencesEditor editor = prefs.Edit ();

			switch (item.ItemId) {
			case Android.Resource.Id.Home:
				Finish ();
				return true;

			case Resource.Id.Info_About:
				ga.eventTracking (this, SupportActionBar.Title, userName, "Click", "About");
				Intent aboutIntent = new Intent (this, typeof(AboutActivity));
				aboutIntent.SetFlags (ActivityFlags.SingleTop);
				StartActivity (aboutIntent);
				return true;

			case Resource.Id.Info_Exit:
				ga.eventTracking (this, SupportActionBar.Title, userName, "Click", "Exit");
				editor.Remove ("UserSessionKey");
				editor.Remove ("Country");
				editor.Remove ("PasswordEncryption");
				editor.Commit ();
                Process.KillProcess(Process.MyPid());
				return true;

			case Resource.Id.Info_Logout:
				ga.eventTracking (this, SupportActionBar.Title, userName, "Click", "Logout");
				editor.Remove ("UserSessionKey");
				editor.Remove ("Country");
				editor.Remove ("PasswordEncryption");
				editor.Apply ();

                Intent intent = new Intent(this, typeof(MainActivity));
                intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                StartActivity(intent);

                Finish ();
				return true;
			}

			return base.OnOptionsItemSelected (item);
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			// Sends a screen event on every resume, including when returning from the next sign-up
			// step.
			ga.screenTracking (this, "SignUp/Territory&Country", "");
		}
    }
}
