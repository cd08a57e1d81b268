/*
 * Shows a deal-registration web page inside a fragment whose switching between spinner and content
 * comes from the ProgressFragment base. OnCreateView inflates the content layout and reads the
 * stored user name. OnActivityCreated attaches that layout to the base class. When the network is
 * up, it sets up the WebView with JavaScript and custom clients and loads a URL built from Data
 * plus the stored session key. The list is filled only when datas holds items; otherwise the
 * no-data panel is shown. ObtainData then hides the content and posts ShowContentRunnable to
 * reveal it, and OnDestroyView removes that posted callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Support.V4.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Java.Util;
using Xamarin.Android.Net;
using System.Text;
using System.Drawing;
using Android.Util;
using Java.Net;
using Java.IO;
using Android.Net.Http;

namespace CydaTec.Fragments
{
    public class DealRegistrationFragment : ProgressFragment
    {
        /// <summary>
        /// Inflated in OnCreateView but given to the base ContentView only in OnActivityCreated, so
        /// it must be kept between the two calls.
        /// </summary>
        View m_ContentView;
        ListView listView;
        public static string sqlLiteFilePath;
        private Handler m_Handler = new Handler();
        /// <summary>
        /// Items for the NewsAdapter; when empty, the no-data layout replaces the list.
        /// </summary>
        private List<NewsItem> datas = new List<NewsItem>();
        private List<String> GuidList = new List<String>();
        private int versionCode;
        private ProgressBar progressBarLoading;
        private String userName= string.Empty;
        public WebView mWebView;
        private GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();

        public DealRegistrationFragment()
        {
            // Keeps this fragment object and its fields, such as datas, when the activity is
            // recreated, for example on rotation.
            RetainInstance = true; 
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
          Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            base.OnCreateView(inflater, container, savedInstanceState);

            // Here we inflate the content view and attach it to the fragment as we normally would
            // in any fragment. This content is independent of the loading UI in the
            // base class.
            m_ContentView = inflater.Inflate(Resource.Layout.fragment_dealregistration, null);

            var prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);
            userName = prefs.GetString("UserName", null);

            // Returns the base class's view, which hosts both the loading spinner and the content
            // area; m_ContentView is installed later through ContentView.
            return base.OnCreateView(inflater, container, savedInstanceState);

        } 

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Hands the layout inflated in OnCreateView to the base class so it can swap it with
            // the spinner.
            ContentView = m_ContentView;
            SetEmptyText(Resource.String.no_items);

            var prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);
            var sessionKey = prefs.GetString("UserSessionKey", null);
            var country = prefs.GetString("Country", null);

            if (Data.checkNetwork(Activity))
            {
                try
                {
                    progressBarLoading = ContentView.FindViewById<ProgressBar>(Resource.Id.progressBarDealRegistration);

                    mWebView = ContentView.FindViewById<WebView>(Resource.Id.mWebView);
                    mWebView.Settings.JavaScriptEnabled = true;
                    mWebView.SetWebViewClient(new MyWebViewClient());
                    mWebView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
                    mWebView.SetWebChromeClient(new CustChromeWebViewClient(Activity));
                    // The session key is appended as is; if none was stored it is null, and C#
                    // concatenation with null gives just the base URL.
                    mWebView.LoadUrl(Data.getDealRegistrationUrl() + sessionKey);
                    // This later call replaces the MyWebViewClient set above, so CustWebViewClient
                    // is the client in effect and links keep loading inside this WebView.
                    mWebView.SetWebViewClient(new CustWebViewClient());

                    if (datas.Count > 0)
                    {
                        listView = ContentView.FindViewById<ListView>(Resource.Id.listView);
                        listView.Adapter = new NewsAdapter(Activity, datas);
                    }
                    else
                    {
                        ContentView.FindViewById<LinearLayout>(Resource.Id.nodata).Visibility = ViewStates.Visible;
                        ContentView.FindViewById<ListView>(Resource.Id.listView).Visibility = ViewStates.Gone;

                    }
                }
                catch (System.Exception e)
                {
                    var error = e.Message;

                }
            }
            else {
                Toast.MakeText(Activity, Resources.GetString(Resource.String.network_fail_msg), ToastLength.Long).Show();
            }

            // Runs whether or not the network check passed, so the content area is always revealed
            // after the spinner.
            ObtainData();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.support_market_sidemenu, menu);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Drops a still-pending ShowContentRunnable so it cannot set ContentShown after the
            // view has been destroyed.
            m_Handler.RemoveCallbacks(ShowContentRunnable);

        }

        void ShowContentRunnable()
        {
            ContentShown = true; //boolean property from ProgressFragment base class, indicating whether the spinner or content are shown

        }
        void ObtainData()
        {
            ContentShown = false; 
            // A zero delay still defers the switch to a later pass of the handler's message loop,
            // after OnActivityCreated has returned.
            m_Handler.PostDelayed(ShowContentRunnable, 0);
        }


        public override void OnResume()
        {
            base.OnResume();           
            // userName comes from OnCreateView and is null if no name was stored.
            ga.screenTracking(Activity, "DealRegistration", userName);
        }

         public class MyWebViewClient : WebViewClient
    {
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            //返回值是true的时候控制去WebView打开，为false调用系统浏览器或第三方浏览器
            view.LoadUrl(url);
            return true;
        }

        public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
        }

        public override void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl)
        {
            base.OnReceivedError(view, errorCode, description, failingUrl);
        }
    }
    

        private class CustChromeWebViewClient : WebChromeClient
        {
            /// <summary>
            /// Needed because AlertDialog.Builder requires a context to show the dialog.
            /// </summary>
            Context _context;

    public CustChromeWebViewClient(Context father)
    {
        this._context = father;
    }

    /// <summary>
    /// Replaces the page's JavaScript alert with a native dialog; the script waits until OK calls
    /// result.Confirm, and returning true tells the WebView the alert was handled.
    /// </summary>
    public override bool OnJsAlert(WebView view, string url, string message, JsResult result)
    {
        new AlertDialog.Builder(_context)
            .SetTitle("")
            .SetMessage(message)
            .SetPositiveButton("OK", (s, e) => { result.Confirm(); })
            .Create()
            .Show();
        return true;
    }
}

private class CustWebViewClient : WebViewClient
{
    public override bool ShouldOverrideUrlLoading(WebView view, string url)
    {
        view.LoadUrl(url);
        return true;
    }
}

    }
}
