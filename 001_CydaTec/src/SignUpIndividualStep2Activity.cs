/*
 * Runs the second page of individual sign-up. It collects a state, a company name, an address and
 * a marketing opt-in, then submits them together with values that earlier screens saved in default
 * shared preferences. OnCreate reads SignUpCountryCode, fetches that country's states on a worker
 * thread and fills the state spinner on the UI thread; each spinner selection stores the state's
 * ID in SignUpStateID. The Done button checks the network and the required fields, then calls
 * Data.setSales in the background. On "Success", a dialog's OK button clears the sign-up keys and
 * restarts MainActivity in a fresh task.
 */
using System;
using System.Json;
using System.IO;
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
using System.Threading.Tasks;

using System.Text;


namespace CydaTec
{
	[Activity (Icon = "@drawable/icon", Theme = "@style/Theme.Cydatec", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode=SoftInput.AdjustResize)]			
	public class SignUpIndividualStep2Activity : SherlockActivity
	{
		/// <summary>
		/// Tracker for screen, click and exception events; the calls in OnCreate and OnResume tag
		/// them with the "SignUp/IndividualStep2" screen name.
		/// </summary>
		private GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker ();

		/// <summary>
		/// Nothing in this class assigns it, so click events carry an empty user label.
		/// </summary>
		private string userName = String.Empty;

		/// <summary>
		/// Read from preferences in OnCreate and passed both to Data.getState and to Data.setSales.
		/// </summary>
		private string SignUpCountryCode = String.Empty;
		/// <summary>
		/// Stays empty until the state spinner raises ItemSelected, and whatever it holds is what
		/// Data.setSales receives.
		/// </summary>
		private string SignUpStateID = String.Empty;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.SignUpIndividualStep2);
			SupportActionBar.SetHomeButtonEnabled (true);
			SupportActionBar.SetDisplayHomeAsUpEnabled (true);
			SupportActionBar.Title = Resources.GetString (Resource.String.Registration);
			SupportActionBar.Subtitle = Resources.GetString (Resource.String.TC_MY_LENOVO_REGISTERED_DESC_NEWPHONE);

			ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences (this);

			// Saved by the country selection screen; if the key is absent this is null, and the
			// null is passed on to Data.getState as is.
			SignUpCountryCode = prefs.GetString ("SignUpCountryCode", null);

			try {
				// Without a network the state list is never fetched, but the button and link setup
				// below still run.
				if (Data.checkNetwork (this)) {
					// The states are fetched on a worker thread and listed on the UI thread.
					Task.Factory.StartNew (() => {
						string stateArray = Data.getState (SignUpCountryCode);
						RunOnUiThread (() => {
							try {
								// This callback runs after OnCreate has returned, so the outer
								// catch cannot see its exceptions; this inner try reports parse
								// failures instead.
								StateItem states = JsonConvert.DeserializeObject<StateItem> (stateArray);

								if (states != null) {
									List<string> items = new List<string> ();

									// Items are added in the same order as states.state, so a
									// spinner position indexes straight back into that list:
									// picking position 2 sets SignUpStateID to states.state[2].ID.
									foreach (State state in states.state) {
										items.Add (Data.FirstCharToUpper (state.state));
									}

									var dataAdapter = new ArrayAdapter<string> (this, Android.Resource.Layout.SimpleSpinnerItem, items);
									dataAdapter.SetDropDownViewResource (Android.Resource.Layout.SimpleSpinnerDropDownItem);
									var spinner = FindViewById<Spinner> (Resource.Id.spinnerSignUpState);
									spinner.Adapter = dataAdapter;

									spinner.ItemSelected += (s, e) => {
										SignUpStateID = states.state [e.Position].ID;
									};
								}
							} catch (Exception e) {
								ga.exceptionTracking (this, "SignUp/IndividualStep2", "", "[Code] " + e.Message, true);
								Toast.MakeText (this, Resources.GetString (Resource.String.TC_ERROR_NETWORK_UNAVAILABLE_OFFLINE), ToastLength.Long).Show ();
							}
						});
					});
				} else {
					Toast.MakeText (this, Resources.GetString (Resource.String.TC_ERROR_NETWORK_UNAVAILABLE_OFFLINE), ToastLength.Long).Show ();
				}
			} catch (Exception e) {
				// Catches only what is thrown synchronously, such as from Data.checkNetwork or
				// from starting the task.
				ga.exceptionTracking (this, "SignUp/IndividualStep2", "", "[Code] " + e.Message, true);
				Toast.MakeText (this, Resources.GetString (Resource.String.TC_ERROR_NETWORK_UNAVAILABLE_OFFLINE), ToastLength.Long).Show ();
			}

			Button buttonDone = FindViewById<Button> (Resource.Id.buttonSignUpStep2Done);
			// Click handler that validates the form and submits the whole sign-up.
			buttonDone.Click += delegate {

				ga.eventTracking (this, "SignUp/IndividualStep2", userName, "Click", "SignUp");

				if (Data.checkNetwork (this)) {
					string SignUpCompanyName = FindViewById<EditText> (Resource.Id.editTextSignUpCompanyName).Text;
					string SignUpAddress = FindViewById<EditText> (Resource.Id.editTextSignUpAddress).Text;

					// Only exact empty strings fail; whitespace-only text passes, and the state is
					// not checked here.
					if (SignUpCompanyName != "" && SignUpAddress != "") {

						FindViewById<TextView> (Resource.Id.textViewFieldsRequired).Visibility = ViewStates.Gone;
						// Disabled so that repeated taps cannot start more requests while one is
						// running; the UI callback re-enables it.
						buttonDone.Enabled = false;

						string strSalesMemberRegion = prefs.GetString ("SignUpRegion", null);
						string strSalesMemberCountry = prefs.GetString ("SignUpCountry", null);
						string strSalesMemberAccountType = prefs.GetString ("SignUpAccountType", null);
						// Contact details saved by an earlier sign-up step; any missing key comes
						// through as null.
						string FirstName = prefs.GetString ("FirstName", null);
						string LastName = prefs.GetString ("LastName", null);
						string Email = prefs.GetString ("Email", null);
						string PhoneMobile = prefs.GetString ("PhoneMobile", null);
						// The opt-in checkbox is sent as the flag "Y" or "N".
						string ReceiveFlag = FindViewById<CheckBox> (Resource.Id.checkBoxSignUpStep2Receive).Checked ? "Y" : "N";

						// Data.setSales runs on the background task; its answer is shown on the UI
						// thread.
						Task.Factory.StartNew (() => {

							string returnResult = null;
							// Blocks the worker thread, not the UI; the form values captured above
							// are what get sent.
							returnResult = Data.setSales (SignUpCountryCode, SignUpCompanyName, SignUpStateID, SignUpAddress, FirstName, LastName, Email, PhoneMobile, ReceiveFlag);
							RunOnUiThread (() => {

								try {

									// Only the exact string "Success" counts; any other reply,
									// including null, shows the offline toast.
									if (returnResult == "Success") {

										AlertDialog dialog = new AlertDialog.Builder (this).Create ();
										dialog.SetMessage (Resources.GetString (Resource.String.TC_SALES_ACCOUNT_GENERATED));

										// The sign-up keys are removed only inside this OK
										// handler, so closing the dialog any other way leaves them
										// stored.
										dialog.SetButton (Resources.GetString (Resource.String.TC_APP_PROMPT_OK), (sender, args) => {

											// Removes the keys written across the sign-up steps so
											// that a later sign-up starts empty.
											ISharedPreferencesEditor editor = prefs.Edit ();
											editor.Remove ("SignUpRegion");
											editor.Remove ("SignUpCountry");
											editor.Remove ("SignUpCountryCode");
											editor.Remove ("SignUpAccountType");
											editor.Remove ("SignUpCompanyName");
											editor.Remove ("SignUpTaxRegisteredNo");
											editor.Remove ("SignUpStateID");
											editor.Remove ("SignUpAddress");
											editor.Remove ("FirstName");
											editor.Remove ("LastName");
											editor.Remove ("Email");
											editor.Remove ("PhoneMobile");
											editor.Apply ();

											Intent intent = new Intent (this, typeof(MainActivity));
											// ClearTask with NewTask makes MainActivity the root
											// of a new task, so Back cannot return to the sign-up
											// screens.
											intent.SetFlags (ActivityFlags.ClearTask | ActivityFlags.NewTask);
											StartActivity (intent);
											Finish ();
										});

										dialog.Show ();

									} else {
										Toast.MakeText (this, Resources.GetString (Resource.String.TC_ERROR_NETWORK_UNAVAILABLE_OFFLINE), ToastLength.Long).Show ();
									}

								} catch (Exception e) {
									ga.exceptionTracking (this, "SignUp/IndividualStep2", "", "[Code] " + e.Message, true);
									Toast.MakeText (this, Resources.GetString (Resource.String.TC_ERROR_NETWORK_UNAVAILABLE_OFFLINE), ToastLength.Long).Show ();
								}

								// Runs after the success branch, the failure toast or a caught
								// exception; on success the dialog is still showing.
								buttonDone.Enabled = true;

							});

							RunOnUiThread (() => {
							});
						});

					} else {
						FindViewById<TextView> (Resource.Id.textViewFieldsRequired).Visibility = ViewStates.Visible;
						// Shown beneath the form when either required field is empty.
						FindViewById<TextView> (Resource.Id.textViewFieldsRequired).Text = Resources.GetString (Resource.String.TC_SOFTWARE_UPDATE_NA);
					}
				} else {
					Toast.MakeText (this, Resources.GetString (Resource.String.TC_ERROR_NETWORK_UNAVAILABLE_OFFLINE), ToastLength.Long).Show ();
				}
			};

			TextView textViewTaC = FindViewById<TextView> (Resource.Id.textViewTaC);
			// Builds HTML with two anchors whose href and link text both come from string
			// resources.
			string strMessage = Resources.GetString (Resource.String.TC_ADVANTAGE_SIGNUP_PRIVACY1) + " " + "<a href=\"" + Resources.GetString (Resource.String.TC_ADVANTAGE_SIGNUP_TNC) + "\">" + Resources.GetString (Resource.String.TC_SUPPORTED_OS_ANDROID) + "</a> "
			                    + Resources.GetString (Resource.String.TC_ADVANTAGE_SIGNUP_PRIVACY2) + " " + "<a href=\"" + Resources.GetString (Resource.String.TC_ADVANTAGE_SIGNUP_PRIVACY_SHORT) + "\">" + Resources.GetString (Resource.String.TC_ADVANTAGE_SIGNUP_PRIVACY_SHORT_DESC) + "</a>" + ".";
			// Html.FromHtml turns the anchors into link spans, and LinkMovementMethod makes those
			// spans respond to taps.
			textViewTaC.TextFormatted = Html.FromHtml (strMessage);
			textViewTaC.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
		}

		/// <summary>
		/// Handles the action bar and the info menu, returning true for the four items it knows and
		/// deferring to the base class otherwise.
		/// </summary>
		public override bool OnOptionsItemSelected (Xamarin.ActionbarSherlockBinding.Views.IMenuItem item)
		{
			ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences (this);
			ISharedPreferencesEditor editor = prefs.Edit ();

			switch (item.ItemId) {
			// Up navigation just finishes, so the previous sign-up screen shows again.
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
				// Exit removes the session keys and then ends the whole process.
				editor.Remove ("UserSessionKey");
				editor.Remove ("Country");
				editor.Remove ("PasswordEncryption");
				editor.Commit ();
                // Commit writes to disk at once, so killing the process right after it keeps the
                // removals.
                Process.KillProcess(Process.MyPid());
				return true;

			case Resource.Id.Info_Logout:
				ga.eventTracking (this, SupportActionBar.Title, userName, "Click", "Logout");
				editor.Remove ("UserSessionKey");
				editor.Remove ("Country");
				editor.Remove ("PasswordEncryption");
				// Apply writes in the background, which is enough here because the process keeps
				// running after Logout.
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
			// Sends a screen event on every resume, including when returning from About.
			ga.screenTracking (this, "SignUp/IndividualStep2", "");
		}
    }
}
