/*
 * Sets the Main layout, titles the action bar and places a new LoginFragment in
 * MainTabHostContent; the sign-up button opens SignUpSelectCountryActivity on top without
 * finishing this activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using CydaTec.Fragments;

namespace CydaTec
{
	/// <summary>
	/// Sign-in screen: the sign-in form (LoginFragment) and the way into the sign-up flow.
	/// </summary>
	[Activity(Icon = "@drawable/icon", Theme = "@style/Theme.Cydatec")]
	public class MainActivity : Android.Support.V4.App.FragmentActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.Main);
			ActionBar.Title = Resources.GetString(Resource.String.Function_SignAccount);
			// Runs on every OnCreate, so after recreation a new LoginFragment replaces any
			// restored one.
			SupportFragmentManager.BeginTransaction().Replace(Resource.Id.MainTabHostContent, new LoginFragment()).Commit();

			FindViewById<Button>(Resource.Id.buttonSignUp).Click += delegate
			{
				StartActivity(new Intent(this, typeof(SignUpSelectCountryActivity)));
			};
		}
	}
}
