using Android.App;
using Android.OS;
using CydaTec.Fragments;

namespace CydaTec
{
	/// <summary>
	/// Home after sign-in: LogonFragment's tiles in MainTabHostContent, replaced there by the
	/// function a tile opens.
	/// </summary>
	[Activity(Icon = "@drawable/icon", Theme = "@style/Theme.Cydatec")]
	public class MainLogonActivity : Android.Support.V4.App.FragmentActivity
	{
		#region field

		// The reward-points pager, set by MileageFragment and refreshed by MileageInputFragment.
		public static Android.Support.V4.View.ViewPager m_ViewPager;
		// Set each time the tiles show; the scanning fragments read it and clear it.
		public static bool firstEnterScanner;

		#endregion

		#region function override

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.MainLogon);
			showTiles();
		}

		/// <summary>
		/// Back from a function brings the tiles back; Back on the tiles leaves as usual.
		/// </summary>
		public override void OnBackPressed()
		{
			foreach (Android.Support.V4.App.Fragment fragment in SupportFragmentManager.Fragments)
			{
				if (fragment is LogonFragment)
				{
					base.OnBackPressed();
					return;
				}
			}
			showTiles();
		}

		#endregion

		#region function

		private void showTiles()
		{
			SupportFragmentManager.BeginTransaction().Replace(Resource.Id.MainTabHostContent, new LogonFragment()).Commit();
			ActionBar.Title = Resources.GetString(Resource.String.Function_SignAccount);
		}

		#endregion
	}
}
