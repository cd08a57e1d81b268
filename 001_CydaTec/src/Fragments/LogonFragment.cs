/*
 * Builds the signed-in home screen as a grid of function tiles and swaps the main content area to
 * whichever fragment a tile stands for. OnCreateView reads the user's stored settings from the
 * default shared preferences into fields. getFunctionName turns those settings into an ordered
 * list of FunctionItem entries whose length depends on the country and the account flags. Tiles
 * are filled by their position in that list, and each click sends an analytics event and passes
 * the item's key to ListItemClicked. ListItemClicked replaces the fragment in MainTabHostContent
 * and sets the action bar title. OnCreate and OnResume bracket a load-timing event sent to
 * analytics.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Preferences;
using CydaTec;
using Android.App.Job;
using Android.Content.Res;
using Android.Support.V4.View;
using Android.Support.V4.Widget; 
using DK.Ostebaronen.Droid.ViewPagerIndicator;  
using CydaTec.Fragments;
using CydaTec.Adapters;  
using Android.Text;
using Android.Graphics;
using Android.Gms.Analytics;
using Android.Content.PM;
using Java.Util;
using Java.Lang;
using Org.Json;

namespace CydaTec.Fragments
{	 
    public class LogonFragment : Android.Support.V4.App.Fragment
    {   
		private Android.Content.Res.Resources res;
        private static string[] Sections;
        private ISharedPreferences prefs;
        /// <summary>
        /// These preference-backed values are loaded in OnCreateView and read later by
        /// getFunctionName and ListItemClicked, so those methods see whatever was stored at the
        /// last view creation.
        /// </summary>
        private string countryCode = string.Empty;
        private string country = string.Empty;
        private string userName = string.Empty;
        private string isAGP = string.Empty;
        private string accountType = string.Empty;
        private string isECash = string.Empty;
        private GoogleAnalytics googleAnalyticsInstance;
        private Tracker tracker;
        /// <summary>
        /// This is set once in OnCreate. Because the instance is retained, OnCreate does not run
        /// again on a configuration change, so the timing sent from OnResume spans from first
        /// creation to each resume.
        /// </summary>
        private DateTime startTime;
        private string GAID = Data.GAID;

        Bundle bundle = new Bundle();
        
        GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
        /// <summary>
        /// RetainInstance keeps this object alive across configuration changes, so its fields
        /// survive while only the view is rebuilt.
        /// </summary>
        public LogonFragment() { 
			RetainInstance = true; 
		} 

		public override View OnCreateView(LayoutInflater inflater,ViewGroup container, Bundle savedInstanceState){
			// This enables OnCreateOptionsMenu below; without it the fragment_app menu would not
			// be inflated.
			HasOptionsMenu = true;
			base.OnCreateView (inflater, container, savedInstanceState);
			res = Resources;
            var view = inflater.Inflate(Resource.Layout.Layout_SignIn, null);
			Sections = res.GetStringArray(Resource.Array.Function_Array);

            try
            {
                // If anything in this block throws, the remaining fields keep their empty-string
                // initial values and the exception message is discarded.
                prefs = PreferenceManager.GetDefaultSharedPreferences(base.Activity);
                // Missing keys stay null for country code, country and user name.
                countryCode = prefs.GetString("CountryCode", null);
                country = prefs.GetString("Country", null);
                userName = prefs.GetString("UserName", null);
                // Empty when absent, like the two below: getFunctionName calls Equals on it.
                isAGP = prefs.GetString("IsAGP", "");
                accountType = prefs.GetString("AccountType", "");
                isECash = prefs.GetString("IsECash", "");
            }
            catch (System.Exception e)
            {
                string test = e.Message;
            }

            List<FunctionItem> functions = new List<FunctionItem>();
            // The list always has at least four entries (product, the serial-number slot, about us
            // and deal registration) and at most nine, so indexes 0 to 3 are always valid below.
            functions = getFunctionName(countryCode);

            #region Product
            LinearLayout llProduct = view.FindViewById<LinearLayout>(Resource.Id.layout_Product);
            // The product tile is always wired, and its analytics label comes from the name at
            // index 0.
            llProduct.Click += delegate {
                ga.eventTracking(base.Activity, "SignedIn", userName, "Click", functions[0].name);

                ListItemClicked("product"); 
            };

            LinearLayout llSerialNo = view.FindViewById<LinearLayout>(Resource.Id.layout_SerialNo);
            // Index 1 always exists but holds null when IsECash was empty. In that case the tile
            // is removed from the layout instead of being wired.
            if (functions[1] != null)
            {
                TextView txtSerialNo = view.FindViewById<TextView>(Resource.Id.txt_SerialNo);
                txtSerialNo.Text = functions[1].name;

                llSerialNo.Click += delegate
                {
                    ga.eventTracking(base.Activity, "SignedIn", userName, "Click", functions[1].name);

                    ListItemClicked("serialNo"); 
                };
            }
            else
            {
                llSerialNo.Visibility = ViewStates.Gone;
            }

            LinearLayout llAboutUs = view.FindViewById<LinearLayout>(Resource.Id.layout_AboutUs);
            llAboutUs.Click += delegate
            {
                // About us is always at index 2 because the serial-number slot is kept even when
                // it is null.
                ga.eventTracking(base.Activity, "SignedIn", userName, "Click", functions[2].name);

                ListItemClicked("aboutUs"); 
            };

            // Each later tile is filled in only when the list is long enough. Tiles beyond the
            // list are hidden at the end of this region.
            if (functions.Count >= 4)
            {
                // Slots are positional: this tile shows whatever item sits at index 3. That is the
                // course entry when the country allows it, otherwise the next included entry; with
                // a four-item list it is deal registration.
                TextView txtAGP = view.FindViewById<TextView>(Resource.Id.txt_AGP);
                ImageView ivAGP = view.FindViewById<ImageView>(Resource.Id.iv_AGP);
                txtAGP.Text = functions[3].name;
                ivAGP.SetImageResource(functions[3].icon);

                LinearLayout llAGP = view.FindViewById<LinearLayout>(Resource.Id.layout_AGP);
                llAGP.Click += delegate
                {
                    ga.eventTracking(base.Activity, "SignedIn", userName, "Click", functions[3].name);

                    // A click routes by the item's own key rather than by the tile, so the opened
                    // fragment matches the label shown.
                    ListItemClicked(functions[3].index);
                };
            }

            if (functions.Count >= 5)
            {
                TextView txtCourse = view.FindViewById<TextView>(Resource.Id.txt_MainCourse);
                ImageView ivCourse = view.FindViewById<ImageView>(Resource.Id.iv_MainCourse);
                txtCourse.Text = functions[4].name;
                ivCourse.SetImageResource(functions[4].icon);

                LinearLayout llCourse = view.FindViewById<LinearLayout>(Resource.Id.layout_MainCourse);
                llCourse.Click += delegate
                {
                    ga.eventTracking(base.Activity, "SignedIn", userName, "Click", functions[4].name);

                    ListItemClicked(functions[4].index);
                };
            }

            // The support layout is looked up outside the check because the else branch needs it
            // to hide the tile.
            LinearLayout llSupport = view.FindViewById<LinearLayout>(Resource.Id.layout_Support);
            
            if (functions.Count >= 6)
            {
                TextView txtSupport = view.FindViewById<TextView>(Resource.Id.txt_Support);
                ImageView ivSupport = view.FindViewById<ImageView>(Resource.Id.iv_Support);
                txtSupport.Text = functions[5].name;
                ivSupport.SetImageResource(functions[5].icon);

                llSupport.Click += delegate
                {
                    ga.eventTracking(base.Activity, "SignedIn", userName, "Click", functions[5].name);

                    ListItemClicked(functions[5].index);
                };
            }
            else
            {
                llSupport.Visibility = ViewStates.Gone;
            }

            if (functions.Count >= 7)
            {
                TextView txtNews = view.FindViewById<TextView>(Resource.Id.txt_News);
                ImageView ivNews = view.FindViewById<ImageView>(Resource.Id.iv_News);
                txtNews.Text = functions[6].name;
                ivNews.SetImageResource(functions[6].icon);

                LinearLayout llNews = view.FindViewById<LinearLayout>(Resource.Id.layout_News);
                llNews.Click += delegate
                {
                    ga.eventTracking(base.Activity, "SignedIn", userName, "Click", functions[6].name);

                    ListItemClicked(functions[6].index);
                };
            }

            if (functions.Count >= 8)
            {
                TextView txtDistiQuery = view.FindViewById<TextView>(Resource.Id.txt_DistiQuery);
                ImageView ivDistiQuery = view.FindViewById<ImageView>(Resource.Id.iv_DistiQuery);
                txtDistiQuery.Text = functions[7].name;
                ivDistiQuery.SetImageResource(functions[7].icon);

                LinearLayout llDistiQuery = view.FindViewById<LinearLayout>(Resource.Id.layout_DistiQuery);
                llDistiQuery.Click += delegate
                {
                    ga.eventTracking(base.Activity, "SignedIn", userName, "Click", functions[7].name);

                    ListItemClicked(functions[7].index);
                };
            }

            if (functions.Count >= 9)
            {
                TextView txtBonus = view.FindViewById<TextView>(Resource.Id.txt_Bonus);
                ImageView ivBonus = view.FindViewById<ImageView>(Resource.Id.iv_Bonus);
                // With a full nine-item list, index 8 is the deal registration entry, so this tile
                // shows and opens deal registration.
                txtBonus.Text = functions[8].name;
                ivBonus.SetImageResource(functions[8].icon);

                LinearLayout llBonus = view.FindViewById<LinearLayout>(Resource.Id.layout_Bonus);
                llBonus.Click += delegate
                {
                    ga.eventTracking(base.Activity, "SignedIn", userName, "Click", functions[8].name);

                    ListItemClicked(functions[8].index);
                };
            }
            // These are the six positional tiles after the three fixed ones, in the same order as
            // list indexes 3 to 8.
            int[] slots = { Resource.Id.layout_AGP, Resource.Id.layout_MainCourse, Resource.Id.layout_Support, Resource.Id.layout_News, Resource.Id.layout_DistiQuery, Resource.Id.layout_Bonus };
            // The loop starts at Count - 3, the first slot with no item. With 6 items, i runs from
            // 3 to 5 and hides News, DistiQuery and Bonus; with 9 items the loop body never runs.
            // Because Count is at least 4, the AGP slot is never hidden.
            for (int i = functions.Count - 3; i < slots.Length; i++)
                view.FindViewById<LinearLayout>(slots[i]).Visibility = ViewStates.Gone;
            #endregion Product
			
			return view;
		} 
        
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.fragment_app, menu); 
        } 

        /// <summary>
        /// Maps a function key to a new fragment instance and an action bar title, then replaces
        /// whatever occupies MainTabHostContent.
        /// </summary>
        public void ListItemClicked(string functionKey)
        {
            // Only the product key is checked against the network. When offline, a product tap
            // shows a toast and falls back to logon, which rebuilds this same home screen.
            if (!Data.checkNetwork(base.Activity) && functionKey.Equals("product"))
            {
                Toast.MakeText(base.Activity, res.GetString(Resource.String.Toast_CheckNetworkSetting), ToastLength.Long).Show();
                functionKey = "logon";
            }

			Android.Support.V4.App.Fragment currentFragment = null;
			string ActionBarTitle = string.Empty; 
			
			switch (functionKey) { 
                case "login":
                    currentFragment = new LoginFragment();
                    ActionBarTitle = Resources.GetString(Resource.String.Function_SignAccount); 
                    break;
                case "logon":
                    currentFragment = new LogonFragment();
                    ActionBarTitle = Resources.GetString(Resource.String.Function_SignAccount); 
                    break;
                case "product":
					currentFragment = new ProductFragment(); 
                    ActionBarTitle = Resources.GetString(Resource.String.Function_Product);
					break;
                case "serialNo":
                    currentFragment = new MileageFragment();
                    // The title depends on the ECash flag; when the flag is neither "Y" nor "N",
                    // the title stays empty.
                    if (isECash.Equals("Y"))
                    {
                        ActionBarTitle = Resources.GetString(Resource.String.Function_ECash);
                    }
                    else if (isECash.Equals("N"))
                    {
                        ActionBarTitle = Resources.GetString(Resource.String.Function_Eaward);
                    }
                    break;
                case "aboutUs":
                    currentFragment = new AboutUsFragment();
                    ActionBarTitle = Resources.GetString(Resource.String.Function_AboutUs); 
                    break;
                case "course":
                    currentFragment = new UniversityFragment(); 
                    ActionBarTitle = Resources.GetString(Resource.String.Function_University);
                    break;
                case "agp":
                    currentFragment = new AGPFragment(); 
                    ActionBarTitle = Resources.GetString(Resource.String.Function_AGPForum);
                    break;
                case "support":
                    currentFragment = new SupportFragment(); 
	                ActionBarTitle = Resources.GetString(Resource.String.Function_Support);
					break;
                case "news":
                    currentFragment = new NewsFragment();
                    ActionBarTitle = Resources.GetString(Resource.String.Function_News);
                    break;
                case "distiQuery":
                    currentFragment = new DistiCheckingFragment();
                    ActionBarTitle = Resources.GetString(Resource.String.Function_DistiQuery);
                    break;
                case "bonus":
                    currentFragment = new BonusFragment();
                    ActionBarTitle = Resources.GetString(Resource.String.Function_Bonus);
                    break;
                case "dealRegistration":
                    currentFragment = new DealRegistrationFragment();
                    ActionBarTitle = Resources.GetString(Resource.String.Function_DealRegistration);
                    break;
			}
            
			// Each call commits a fresh fragment as a replace, with no AddToBackStack, so Back
			// does not return to the previous content.
			Activity.SupportFragmentManager.BeginTransaction ().Replace (Resource.Id.MainTabHostContent, currentFragment).Commit ();
			Activity.ActionBar.Title = ActionBarTitle;
        } 

        /// <summary>
        /// Builds the list in a fixed order: product, serial-number slot, about us, course, AGP,
        /// support, news, disti query and deal registration. Optional entries are left out rather
        /// than set to null, so every later entry shifts down one position. OnCreateView relies on
        /// this order for its tile positions.
        /// </summary>
        public List<FunctionItem> getFunctionName(string countryCode)
        {
            List<FunctionItem> currentList = new List<FunctionItem>();

            FunctionItem product = new FunctionItem();
            product.index = "product";
            product.name = Resources.GetString(Resource.String.Function_Product);
            product.icon = Resource.Drawable.Product;
            product.drawerIcon = Resource.Drawable.main_product;
            currentList.Add(product);
			
			FunctionItem serialNo = new FunctionItem();
			serialNo.index = "serialNo";
            // The name is set only for an exact "Y" or "N"; any other non-empty value leaves it
            // unset.
            if (isECash.Equals("Y"))
            {
                serialNo.name = Resources.GetString(Resource.String.Function_ECash);
            }
            else if (isECash.Equals("N"))
            {
                serialNo.name = Resources.GetString(Resource.String.Function_Eaward);
            }
            serialNo.icon = Resource.Drawable.ECash;
			serialNo.drawerIcon = Resource.Drawable.main_mileage;
            // When the flag is empty, the slot becomes null but is still added, which keeps about
            // us at index 2 for the fixed tiles in OnCreateView.
            if (isECash.Equals(""))
            {
                serialNo = null;
            }
			currentList.Add(serialNo);
			
			FunctionItem aboutUs = new FunctionItem();
			aboutUs.index = "aboutUs";
            aboutUs.name = Resources.GetString(Resource.String.Function_AboutUs);
			aboutUs.icon = Resource.Drawable.Func_AboutUs;
			aboutUs.drawerIcon = Resource.Drawable.main_aboutus;
			currentList.Add(aboutUs);
			
			FunctionItem university = new FunctionItem();
			university.index = "course";
            university.name = Resources.GetString(Resource.String.Function_University);
			university.icon = Resource.Drawable.Func_Course;
            university.drawerIcon = Resource.Drawable.main_university;
            // Array.IndexOf returns -1 when the code is not listed, so the course entry is kept
            // unless the country is on the NoMainCourseCountry list. The support and news checks
            // below work the same way.
            if (Array.IndexOf(Resources.GetStringArray(Resource.Array.NoMainCourseCountry), countryCode) < 0) 
			    currentList.Add(university);

            FunctionItem agp = new FunctionItem();
            agp.index = "agp";
            agp.name = Resources.GetString(Resource.String.Function_AGPForum);
            agp.icon = Resource.Drawable.AGP;
            agp.drawerIcon = Resource.Drawable.main_agp;

            // The AGP entry is added only for an exact "Y"; an empty or other value leaves it out.
            if (isAGP.Equals("Y"))
                currentList.Add(agp);

            FunctionItem support = new FunctionItem();
            support.index = "support";
			support.name = Resources.GetString(Resource.String.Function_Support);
            support.icon = Resource.Drawable.Support;
			support.drawerIcon = Resource.Drawable.main_support;
			
			if(Array.IndexOf(Resources.GetStringArray(Resource.Array.NoSupportCountry), countryCode) < 0)
			    currentList.Add(support);
			
			FunctionItem news = new FunctionItem();
			news.index = "news";
			news.name = Resources.GetString(Resource.String.Function_News);
			news.icon = Resource.Drawable.Func_News;
			news.drawerIcon = Resource.Drawable.main_news;

            if (Array.IndexOf(Resources.GetStringArray(Resource.Array.NoNewsCountry), countryCode) < 0)
                currentList.Add(news);

			FunctionItem distiQuery = new FunctionItem();
			distiQuery.index = "distiQuery";
            distiQuery.name = Resources.GetString(Resource.String.Function_DistiQuery);
			distiQuery.icon = Resource.Drawable.Func_DistiCheck;
			distiQuery.drawerIcon = Resource.Drawable.main_disticheck;
			
			// This check is the reverse of the others: disti query appears only for countries
			// listed in HasDistiCheckCountry.
			if (Array.IndexOf(Resources.GetStringArray(Resource.Array.HasDistiCheckCountry), countryCode) >= 0)
			    currentList.Add(distiQuery);
			
			FunctionItem bonus = new FunctionItem();
			bonus.index = "bonus";
            bonus.name = Resources.GetString(Resource.String.Function_Bonus);
			bonus.icon = Resource.Drawable.Func_Bonus;
			bonus.drawerIcon = Resource.Drawable.Func_Bonus;
			
			FunctionItem dealRegistration = new FunctionItem();
			dealRegistration.index = "dealRegistration";
            dealRegistration.name = Resources.GetString(Resource.String.Function_DealRegistration);
			dealRegistration.icon = Resource.Drawable.Func_DealRegistration;
			dealRegistration.drawerIcon = Resource.Drawable.main_dealregistration;
			// Deal registration is always appended last, so it fills the first positional tile
			// left after the optional entries.
			currentList.Add(dealRegistration);
			
			return currentList; 
		}
              
        public override void OnCreate(Bundle SavedInstanceState){ 
			base.OnCreate (SavedInstanceState);
            startTime = DateTime.Now; 
        }

        public override void OnResume()
        {
            base.OnResume();
            // Raises the static firstEnterScanner flag on MainLogonActivity every time this screen
            // returns to the foreground.
            MainLogonActivity.firstEnterScanner = true;

            // Google Analytics
            ga.screenTracking(base.Activity, "SignedIn", userName);
            DateTime endTime = DateTime.Now;
            // The load time reported here is the interval from the startTime set in OnCreate to
            // this resume, so later resumes report ever-longer intervals.
            ga.timingTracking(base.Activity, "SignedIn", userName, startTime, endTime, "Load", null);
        }
    } 
}
