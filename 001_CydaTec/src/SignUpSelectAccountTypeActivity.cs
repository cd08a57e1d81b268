/*
 * Lets the user choose between Company and Individual sign-up. Each choice is tracked, and when
 * Data.checkNetwork reports a connection it stores "Company" or "Individual" under
 * "SignUpAccountType" in default shared preferences and opens the first step of the matching flow.
 * Without a network, a toast is shown and nothing is stored. The options menu handles Up, About,
 * Exit and Logout; Exit and Logout remove the session keys from preferences.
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
	public class SignUpSelectAccountTypeActivity : SherlockActivity
	{
		
		/// <summary>
		/// Tracker for screen and click events; the calls in OnCreate and OnResume tag them with
		/// "SignUp/MemberType".
		/// </summary>
		private GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker ();

		/// <summary>
		/// Never assigned here, so click events carry an empty user label.
		/// </summary>
		private string userName = String.Empty;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.SignUpSelectAccountType);
			SupportActionBar.SetHomeButtonEnabled (true);
			SupportActionBar.SetDisplayHomeAsUpEnabled (true);
			SupportActionBar.Title = Resources.GetString (Resource.String.Registration);			

			LinearLayout layoutAdvantageCompany = FindViewById<LinearLayout> (Resource.Id.layoutAdvantageCompany);
			// Tapping the company panel starts the company flow.
			layoutAdvantageCompany.Click += delegate {
				ga.eventTracking (this, "SignUp/MemberType", userName, "Click", "Company");

				if (Data.checkNetwork (this)) {

					ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences (this);
					ISharedPreferencesEditor editor = prefs.Edit ();
					// Later steps read this key; the individual step-two screen reads
					// "SignUpAccountType" and removes it after a successful submit.
					editor.PutString ("SignUpAccountType", "Company");
					editor.Apply ();

					Intent SignUpCompanyStep1Activity = new Intent (this, typeof(SignUpCompanyStep1Activity));
					// This screen is not finished, so Back from the company step returns here.
					StartActivity (SignUpCompanyStep1Activity);

				} else {
					Toast.MakeText (this, Resources.GetString (Resource.String.TC_ERROR_NETWORK_UNAVAILABLE_OFFLINE), ToastLength.Long).Show ();
				}
			};

			LinearLayout layoutAdvantageIndividual = FindViewById<LinearLayout> (Resource.Id.layoutAdvantageIndividual);
			// Tapping the individual panel starts the individual flow, with the same network
			// check.
			layoutAdvantageIndividual.Click += delegate {
				ga.eventTracking (this, "SignUp/MemberType", userName, "Click", "Individual");
				if (Data.checkNetwork (this)) {

					ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences (this);
					ISharedPreferencesEditor editor = prefs.Edit ();
					editor.PutString ("SignUpAccountType", "Individual");
					editor.Apply ();

					Intent SignUpIndividualActivity = new Intent (this, typeof(SignUpIndividualStep1Activity));
					StartActivity (SignUpIndividualActivity);
				} else {
					Toast.MakeText (this, Resources.GetString (Resource.String.TC_ERROR_NETWORK_UNAVAILABLE_OFFLINE), ToastLength.Long).Show ();
				}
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

			// Commit finishes writing before the process is killed on the next line.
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
                // Restarts MainActivity as the root of a new task, clearing the sign-up screens
                // below it.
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
			// Sends a screen event on every resume, so returning from a sign-up step counts again.
			ga.screenTracking (this, "SignUp/MemberType", "");
		}
    }
}
