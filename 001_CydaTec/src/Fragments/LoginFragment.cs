/*
 * Fills the country spinner from a string-array resource and, on the login button, checks the
 * account with Data.accountCheck. The password is first encoded by Data.pwEncode with the IMEI
 * from preferences, and that encoded form is both sent and saved. A reply whose first element is
 * "0" counts as success; any other reply shows its second element, and no reply shows a network
 * message.
 */
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Views;
using Android.Widget;

namespace CydaTec.Fragments
{
    /// <summary>
    /// Sign-in form. On success it saves what a saved sign-in needs and hands over to
    /// SplashActivity, which checks it, stores the rest of the reply, sets the push tags and
    /// opens the home tiles.
    /// </summary>
    public class LoginFragment : Android.Support.V4.App.Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.fragment_login, null);

            Spinner spinnerCountry = view.FindViewById<Spinner>(Resource.Id.spinnerCountry);
            var adapter = ArrayAdapter.CreateFromResource(Activity, Resource.Array.country_name, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinnerCountry.Adapter = adapter;

            view.FindViewById<Button>(Resource.Id.buttonLogin).Click += delegate
            {
                ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);
                // If no IMEI was saved, the empty default goes to both pwEncode and accountCheck.
                string imei = prefs.GetString("IMEI", "");
                // The item is the spinner's display text, so the country name itself is what is
                // sent and saved.
                string country = spinnerCountry.SelectedItem.ToString();
                string userName = view.FindViewById<EditText>(Resource.Id.fieldUserName).Text;
                // Encoded once here; the same string goes to accountCheck and, on success, into
                // preferences, so the typed password is not stored.
                string encodePw = Data.pwEncode(imei, view.FindViewById<EditText>(Resource.Id.fieldUserPw).Text);
                // Null when the request failed, e.g. with no network.
                string[] result = Data.accountCheck(country, userName, encodePw, imei, Activity);
                // The null check comes first so result[0] is never read after a failed request;
                // "0" is the only code treated as success.
                if (result != null && result[0] == "0")
                {
                    ISharedPreferencesEditor editor = prefs.Edit();
                    editor.PutString("UserName", userName);
                    editor.PutInt("VersionCode", Activity.PackageManager.GetPackageInfo(Activity.PackageName, 0).VersionCode);
                    editor.PutString("Country", country);
                    editor.PutString("PasswordEncryption", encodePw);
                    // Apply updates the in-memory values at once and writes to disk later, so the
                    // activity started next already reads them.
                    editor.Apply();
                    StartActivity(new Intent(Activity, typeof(SplashActivity)));
                    // Finishing removes the sign-in screen from the back stack, so Back from the
                    // next screen does not return here.
                    Activity.Finish();
                }
                else
                {
                    view.FindViewById<TextView>(Resource.Id.login_state).Text = result != null ? result[1] : Resources.GetString(Resource.String.Toast_CheckNetworkSetting);
                }
            };
            return view;
        }
    }
}
