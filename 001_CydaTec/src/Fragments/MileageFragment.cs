/*
 * Hosts a tabbed pager inside a progress-style container and briefly shows the loading state
 * before revealing it. OnCreateView inflates the tab layout and keeps it aside while returning the
 * base container. OnActivityCreated installs that layout as the content, wires a MileageAdapter
 * into a ViewPager published through the static MainLogonActivity.m_ViewPager, and binds the tab
 * indicator. Activity results trigger a media-scan broadcast and are then passed to a child
 * fragment.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware.Camera2;
using Android.Net;
using Android.Nfc;
using Android.OS;
using Android.Preferences;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using CydaTec.Adapters;
using CydaTec.Fragments;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using Java.Lang;
using Java.Util;
using Org.Json;
using PermissionChecker = Android.Support.V4.App.ActivityCompat;

namespace CydaTec.Fragments
{
    public class MileageFragment : ProgressFragment
    {
        View m_ContentView;
        private ViewPager m_ViewPager;

        public MileageFragment()
        {
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            
            base.OnCreateView(inflater, container, savedInstanceState);
            // The inflated layout is only stored here; the view actually returned comes from the
            // base class, and OnActivityCreated later sets ContentView to the stored layout.
            View view = inflater.Inflate(Resource.Layout.Layout_AddMileageTab, null);
            m_ContentView = view;
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            var mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
            // Every result, whatever its request code, broadcasts a media scan for a freshly
            // generated file name in DCIM/CydaTec, not for a captured image. These static fields
            // are shared across all instances.
            _dir = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim), "CydaTec");
            _file = new Java.IO.File(_dir, string.Format("IMG_{0}.jpg", DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid()));
            var contentUri = Android.Net.Uri.FromFile(_file);
            mediaScanIntent.SetData(contentUri);
            Activity.SendBroadcast(mediaScanIntent);

            var fragments = ChildFragmentManager.Fragments;
            if (fragments != null)
            {
                // Only the first fragment listed by ChildFragmentManager receives the result;
                // other pages do not.
                fragments[0].OnActivityResult(requestCode, resultCode, data);
            }
        }

        public static Java.IO.File _file;
        public static Java.IO.File _dir;
        private Android.Widget.ImageView _imageView;
        
        Handler m_Handler = new Handler();

        void ShowContentRunnable() 
        {
            ContentShown = true;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            ContentView = m_ContentView;
            SetEmptyText(Resource.String.Message_NoData); 

            try
            {
                // The pager is published through a static field, so each new instance overwrites
                // the one MainLogonActivity can reach.
                MainLogonActivity.m_ViewPager = ContentView.FindViewById<ViewPager>(Resource.Id.Mileage_Main_Tab_ViewPager);
                // Up to four pages on each side of the current one stay alive, so nearby tabs are
                // not recreated when swiped.
                MainLogonActivity.m_ViewPager.OffscreenPageLimit = 4;

                m_PageIndicator = ContentView.FindViewById<TabPageIndicator> (Resource.Id.titles);
                // Using the child fragment manager nests the pages under this fragment, which is
                // also the list OnActivityResult forwards to.
                m_Adapter = new MileageAdapter (ChildFragmentManager);
                MainLogonActivity.m_ViewPager.Adapter = m_Adapter;
                m_PageIndicator.SetViewPager (MainLogonActivity.m_ViewPager);
                m_PageIndicator.CurrentItem = 0; 
            }
            catch (System.Exception e)
            {
                string test = e.Message;
            }

            this.ObtainData();
        }
				
        public override void OnCreateOptionsMenu(IMenu menu, Android.Views.MenuInflater inflater)
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);
            string userSessionKey = prefs.GetString("UserSessionKey", null);
            string countryCode = prefs.GetString("CountryCode", null);

            // A non-empty session key selects the full menu; a null or empty key selects the
            // fragment_app_no_imei menu.
            if (userSessionKey != null && userSessionKey != "")
            {
                inflater.Inflate(Resource.Menu.fragment_app, menu);
            }
            else
            {
                inflater.Inflate(Resource.Menu.fragment_app_no_imei, menu);
            }
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // Asks the handler to drop a pending show step so it does not try to touch a view that
            // no longer exists.
            m_Handler.RemoveCallbacks(ShowContentRunnable);
        }

        private void ObtainData()
        {
            ContentShown = false;
            // A zero delay still defers ShowContentRunnable to a later pass of the message loop,
            // so the progress state appears first and the content is revealed after
            // OnActivityCreated returns.
            m_Handler.PostDelayed(ShowContentRunnable, 0);
        }

        public DK.Ostebaronen.Droid.ViewPagerIndicator.TabPageIndicator m_PageIndicator;
        private FragmentStatePagerAdapter m_Adapter;
    }
}
