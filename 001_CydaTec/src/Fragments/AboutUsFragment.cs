using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace CydaTec.Fragments
{
    /// <summary>
    /// The About page as a home function: the version name and the terms of use and privacy
    /// links, which open in the browser when the network is on.
    /// </summary>
    public class AboutUsFragment : Android.Support.V4.App.Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.About, null);

            view.FindViewById<TextView>(Resource.Id.textVersion).Text = Activity.PackageManager.GetPackageInfo(Activity.PackageName, 0).VersionName;
            view.FindViewById<TextView>(Resource.Id.textSoftwareTermOfUse).Click += delegate { openUrl(Resource.String.url_SoftwareTermOfUse); };
            view.FindViewById<TextView>(Resource.Id.textPrivacyPolicy).Click += delegate { openUrl(Resource.String.url_PrivacyPolicy); };
            return view;
        }

        private void openUrl(int urlResId)
        {
            if (!Data.checkNetwork(Activity))
            {
                Toast.MakeText(Activity, Resources.GetString(Resource.String.toast_network_unavailable), ToastLength.Long).Show();
            }
            else
            {
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(Resources.GetString(urlResId))));
            }
        }
    }
}
