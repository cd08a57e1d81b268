/*
 * Looks up a serial number, typed or scanned from a barcode, and shows the result text returned by
 * Data.snQuery. Both the check button and the keyboard Done action hide the keyboard and show a
 * spinner. They then run the query on a background task after a two-second pause and return to the
 * UI thread to show the result. The scanner is started for request code 2, and OnActivityResult
 * copies the scanned text into the field. If the scanner cannot be started, the user is offered a
 * reader APK download, which DownloadFile saves to the Download folder with notification progress
 * and then opens for install. OnCreate records a start time that OnResume reports as load timing.
 */
using System;
using System.Net;
using Android.Content;
using Android.Net;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using CydaTec;
using Android.OS;
using Android.App;
using Android.Content.Res;
using System.Threading;
using System.Threading.Tasks;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Text;
using Android.Views.InputMethods;
using CydaTec.Fragments;
using Java.Util;

namespace CydaTec.Fragments
{
    class DistiCheckingFragment : Android.Support.V4.App.Fragment
    {
        ISharedPreferences prefs;
        String countryCode = string.Empty;
        String country = string.Empty;
        String sessionKey = string.Empty;
        String userName = string.Empty;
        String sn = string.Empty;
        Resources res;
        View view;
        /// <summary>
        /// Compared with the submitted serial to label the query as "Scan" or "Input" in event
        /// tracking.
        /// </summary>
        public static string barcodeSerialNo = "";
        /// <summary>
        /// Written on the background task and read on the UI thread; s[0] decides whether s[1] or
        /// s[2] is displayed.
        /// </summary>
        String[] s;

        private NotificationManager mNotifyManager;
        /// <summary>
        /// Fixed id, so each progress update replaces the same notification and Cancel removes
        /// exactly that one.
        /// </summary>
        int mNotifyManagerID = 666;

        private GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
        /// <summary>
        /// Set once in OnCreate and never reset, so every later OnResume measures from the
        /// fragment's creation.
        /// </summary>
        private DateTime startTime;

        public DistiCheckingFragment()
        {
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            base.OnCreateView(inflater, container, savedInstanceState);
            view = inflater.Inflate(Resource.Layout.fragment_disti_check, null);

            prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);
            countryCode = prefs.GetString("CountryCode", null);
            country = prefs.GetString("Country", null);
            sessionKey = prefs.GetString("UserSessionKey", null);
            userName = prefs.GetString("UserName", null);
            Locale currentLocale = Locale.Default;
            String locLanguage  = currentLocale.Language;
            String locCountry = currentLocale.Country;

            EditText etDistiCheck = view.FindViewById<EditText>(Resource.Id.etDistiCheck);
            // Sets only the keyboard's input type, asking for capital letters; characters already
            // typed are not converted.
            etDistiCheck.SetRawInputType(Android.Text.InputTypes.TextFlagCapCharacters);
            etDistiCheck.TextChanged += etDistiCheck_TextChanged;
            

            view.FindViewById<Button>(Resource.Id.btnDistiCheck).Click += (object sender, EventArgs e) =>
            {
                getVibrate(100);
                if (Data.checkNetwork(Activity))
                {
                    var progressBarLoading = view.FindViewById<ProgressBar>(Resource.Id.progressBarDistiCheck);

                    var sn = view.FindViewById<EditText>(Resource.Id.etDistiCheck).Text;
                    // Blank or whitespace-only input does nothing here, and the spinner stays
                    // hidden because it was never shown.
                    if (sn.Equals(null) == false && sn.Trim().Equals("") == false)
                    {
                        view.FindViewById<LinearLayout>(Resource.Id.layerResult).Visibility = ViewStates.Gone;
                        progressBarLoading.Visibility = ViewStates.Visible;
                        var inputManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                        inputManager.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);

                        Task.Factory.StartNew(() =>
                        {
                            // Sleeps on the thread-pool task, so the result is delayed two seconds
                            // without blocking the UI.
                            Thread.Sleep(2000);
                            s = Data.snQuery(sn, sessionKey);
                            // Views may only be changed on the UI thread, so the result is applied
                            // through RunOnUiThread.
                            Activity.RunOnUiThread(() =>
                            {

                                view.FindViewById<LinearLayout>(Resource.Id.layerResult).Visibility = ViewStates.Visible;
                                // For example, if snQuery returns {"0", "a", "b"}, tvResult shows
                                // "b"; any other first element shows s[1].
                                if (s[0].Equals("0"))
                                {
                                    view.FindViewById<TextView>(Resource.Id.tvResult).Text = s[2];
                                }
                                else
                                {

                                    view.FindViewById<TextView>(Resource.Id.tvResult).Text = s[1];
                                }

                                //去鍵盤
                                InputMethodManager imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                                imm.HideSoftInputFromWindow(view.WindowToken, 0);


                                progressBarLoading.Visibility = ViewStates.Gone;
                            });
                        });
                    }
                }
                else
                {
                    Toast.MakeText(Activity, Resources.GetString(Resource.String.network_fail_msg), ToastLength.Long).Show();
                }
            };

            view.FindViewById<ImageButton>(Resource.Id.ibScan).Click += async (object sender, EventArgs e) =>
            {
                getVibrate(100);
                InputMethodManager imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(view.WindowToken, 0);

                openBarcodeScanner();
                // Calling OnResume directly reruns screen tracking and reports another load timing
                // measured from startTime.
                OnResume();
                
            };

            view.FindViewById<EditText>(Resource.Id.etDistiCheck).EditorAction += (object sender, TextView.EditorActionEventArgs e) =>
            {
                if (e.ActionId.Equals(ImeAction.Done))
                {
                    getVibrate(100);
                    if (Data.checkNetwork(Activity))
                    {
                        var progressBarLoading = view.FindViewById<ProgressBar>(Resource.Id.progressBarDistiCheck);
                        progressBarLoading.Visibility = ViewStates.Visible;
                        var inputManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                        inputManager.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);

                        var sn = view.FindViewById<EditText>(Resource.Id.etDistiCheck).Text;
                        Task.Factory.StartNew(() =>
                        {
                            Thread.Sleep(2000);
                            // The query runs only for non-blank text; the UI block below checks
                            // the same condition, so blank input just hides the spinner again.
                            if (sn.Trim().Equals("") == false) s = Data.snQuery(sn, sessionKey);
                            Activity.RunOnUiThread(() =>
                            {
                                if (sn.Equals(null) == false && sn.Trim().Equals("") == false)
                                {
                                    // The tracking label is "Scan" only when the text equals
                                    // barcodeSerialNo, otherwise "Input".
                                    if (sn.Equals(barcodeSerialNo))
                                    {
                                        ga.eventTracking(Activity, "DistQuery", userName, "Scan", "SerialNo");
                                    }
                                    else
                                    {
                                        ga.eventTracking(Activity, "DistQuery", userName, "Input", "SerialNo");
                                    }

                                    view.FindViewById<LinearLayout>(Resource.Id.layerResult).Visibility = ViewStates.Visible;
                                    if (s[0].Equals("0"))
                                    {
                                        view.FindViewById<TextView>(Resource.Id.tvResult).Text = s[2];
                                    }
                                    else
                                    {

                                        view.FindViewById<TextView>(Resource.Id.tvResult).Text = s[1];
                                    }

                                    //去鍵盤
                                    InputMethodManager imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                                    imm.HideSoftInputFromWindow(view.WindowToken, 0);
                                    getVibrate(100);
                                }
                                progressBarLoading.Visibility = ViewStates.Gone;
                            });
                        });
                    }
                    else {
                        Toast.MakeText(Activity, Resources.GetString(Resource.String.network_fail_msg), ToastLength.Long).Show();
                    }
                    // Marks Done as consumed so the editor's default Done handling does not also
                    // run.
                    e.Handled = true;
                }
                // Send only vibrates and consumes the action; no query is made for it.
                if (e.ActionId.Equals(ImeAction.Send))
                {
                    getVibrate(100);
                    var progressBarLoading = view.FindViewById<ProgressBar>(Resource.Id.progressBarDistiCheck);
                    e.Handled = true;
                }
            };

            //開始進入SN欄位自動開啟掃描器
            if (MainLogonActivity.firstEnterScanner)
            {
                openBarcodeScanner();
                MainLogonActivity.firstEnterScanner = false;
            }

            return view;
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {

            // Request code 2 matches StartActivityForResult in openBarcodeScanner; cancelled scans
            // and other requests leave the field unchanged.
            if (requestCode == 2)
            {
                if (resultCode == (int)Result.Ok)
                {
                    String contents = data.GetStringExtra("SCAN_RESULT");
                    String format = data.GetStringExtra("SCAN_RESULT_FORMAT");
                    view.FindViewById<EditText>(Resource.Id.etDistiCheck).Text = contents;
                }
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);

            var UserSessionKey = prefs.GetString("UserSessionKey", null);

            // The menu depends on whether a non-empty session key is stored, so it is the side
            // menu only for a logged-in user.
            if (UserSessionKey != null && UserSessionKey != "")
            {
                inflater.Inflate(Resource.Menu.support_market_sidemenu, menu);

            }
            else
            {
                inflater.Inflate(Resource.Menu.support_market, menu);
            }
        }

        /// <summary>
        /// Vibrates for ms milliseconds; every button and editor action calls it with 100.
        /// </summary>
        public void getVibrate(int ms)
        {
            Vibrator v = (Vibrator)Activity.GetSystemService(Context.VibratorService);
            v.Vibrate(ms);
        }       

        public override void OnCreate(Bundle SavedInstanceState)
        {
            base.OnCreate(SavedInstanceState);

            startTime = DateTime.Now;
        }

        public async override void OnResume()
        {
            base.OnResume();

            var ga = new GoogleAnalyticsTracker();
            ga.screenTracking(Activity, "DistQuery", userName);

            var endTime = DateTime.Now;
            // Because startTime is fixed in OnCreate, each later resume reports a longer duration
            // covering the fragment's whole lifetime so far.
            ga.timingTracking(Activity, "DistQuery", userName, startTime,endTime,"Load", null);
        }

        void etDistiCheck_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            return;
        }

        private void openBarcodeScanner()
        {
            // SetPackage restricts the scan intent to this one package; if that package is
            // missing, StartActivityForResult throws, and the catch turns this into the download
            // prompt.
            var scannerPackageName = "com.briveria.advantage.scanner";

            try
            {
                var intent = new Intent("com.google.zxing.client.android.SCAN");
                intent.SetPackage(scannerPackageName);
                // Limits scanning to CODE_39 and CODE_128 barcodes and asks the scanner not to
                // keep a history of scans.
                intent.PutExtra("SCAN_FORMATS", "CODE_39,CODE_128");
                intent.PutExtra("SAVE_HISTORY", false);
                StartActivityForResult(intent, 2);
            }
            catch (Exception e)
            {
                var builder = new AlertDialog.Builder(Activity).Create();

                builder.SetMessage(Resources.GetString(Resource.String.alert_scanner));
                builder.SetButton(Resources.GetString(Resource.String.alert_scanner_ok), delegate (object sender, DialogClickEventArgs args)
                {
                    Toast.MakeText(Activity, Resources.GetString(Resource.String.downloadStart), ToastLength.Short).Show();
                    // Removes any earlier copy before downloading again; File.Delete does not
                    // throw when the file is absent.
                    System.IO.File.Delete(Android.OS.Environment.ExternalStorageDirectory + "/Download/" + "com.briveria.advantage.sn.reader.apk");
                    if (Data.checkNetwork(Activity)) {
                        DownloadFile(Data.getSNReaderApkUrl(), Android.OS.Environment.ExternalStorageDirectory + "/Download/");
                    }
                    else {
                        Toast.MakeText(Activity, Resources.GetString(Resource.String.network_fail_msg), ToastLength.Long).Show();
                    }
                });
                builder.Show();
            }
        }

        //---------------------send SN reader apk at background ---------
        public void DownloadFile(string m_uri, string m_filePath)
        {
            // Repeats the network check with this class's own checkNetwork, because the method can
            // also be called directly.
            if (checkNetwork())
            {
                WebClient webClient = new WebClient();
                var filePath = Android.OS.Environment.ExternalStorageDirectory + "/Download/";

                DateTime date = DateTime.Now;
                System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // Milliseconds since 1970; subtracting 2 × 3600 × 1000 = 7,200,000 moves the value
                // two hours earlier, and it becomes the notification's timestamp.
                long elapsedMilliSeconds = (long)((date - epoch).TotalMilliseconds);
                elapsedMilliSeconds = elapsedMilliSeconds - 2 * 3600 * 1000;

                long ticks = DateTime.Now.Ticks;

                //開始進程topbar
                NotificationManager _notificationManager = (NotificationManager)Activity.GetSystemService(Context.NotificationService);
                if (_notificationManager == null)
                {
                    throw (new Exception("couldn't get a reference to the notification service"));
                }

                //set a top to open the file when is tabbed
                var mesage = Resources.GetString(Resource.String.alert_scanner_version_is_newest1);
                Android.App.Notification notification = new Android.App.Notification(Resource.Drawable.ic_launcher, mesage, elapsedMilliSeconds);
                notification.Flags = NotificationFlags.AutoCancel;
                notification.Flags = NotificationFlags.OngoingEvent;
                notification.Defaults = NotificationDefaults.Vibrate;
                        // Intent that opens the downloaded file as an Android package; it uses the
                        // same path as the download target below.
                        Intent promptInstall = new Intent(Intent.ActionView)
                                .SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory + "/Download/" + "com.briveria.advantage.sn.reader.apk")), "application/vnd.android.package-archive");

                // Create Notification
                Android.App.Notification.Builder builder = new Android.App.Notification.Builder(Activity);

                PendingIntent contentIntent = PendingIntent.GetActivity(Activity, 0, promptInstall, 0);

                // Build the notification:
                Android.Support.V4.App.NotificationCompat.Builder mBuilder = new Android.Support.V4.App.NotificationCompat.Builder(Activity);
                mBuilder.Build().Flags = NotificationFlags.AutoCancel;
                mBuilder.Build().Flags = NotificationFlags.OngoingEvent;
                mBuilder.Build().Defaults = NotificationDefaults.Vibrate;
                // Indeterminate progress bar shown until the first DownloadProgressChanged event
                // sets a real percentage.
                mBuilder.SetProgress(100, 100, true);
                mBuilder.SetContentTitle(Resources.GetString(Resource.String.app_name))
                    .SetContentText(Resources.GetString(Resource.String.downloading))
                    .SetSmallIcon(Resource.Drawable.ic_01)
                    .SetLights(Android.Graphics.Color.Blue.ToArgb(), 1000, 1000);
                _notificationManager.Notify(mNotifyManagerID, mBuilder.Build());

                          // On completion the progress notification is cancelled and the installer
                          // intent is started; NewTask is added before StartActivity.
                          webClient.DownloadFileCompleted += (s, e) =>
                           { 
                               mBuilder.SetContentText(Resources.GetString(Resource.String.downloadFinish))
                                   .SetProgress(0, 0, false);


                               // Removes the progress bar
                               _notificationManager.Cancel(mNotifyManagerID);

                               promptInstall.AddFlags(ActivityFlags.NewTask);

                               StartActivity(promptInstall);
                           };
                       webClient.DownloadProgressChanged += (s, e) =>
                           {
                               // Each event re-posts the notification under the same id; for
                               // example, at 40 percent the bar is set to 40 of 100 and the text
                               // ends in "40%".
                               mBuilder.SetProgress(100, e.ProgressPercentage, false);
                               mBuilder.SetContentText(Resources.GetString(Resource.String.alert_scanner_version_is_newest1) + e.ProgressPercentage + "%");


                                    // Displays the progress bar for the first time.   
                              _notificationManager.Notify(mNotifyManagerID, mBuilder.Build());
                           };

                           var uri = new System.Uri(m_uri);
                           // Saves to a fixed file name in the Download folder, the same path that
                           // openBarcodeScanner deletes and promptInstall opens.
                           webClient.DownloadFileAsync(uri, Android.OS.Environment.ExternalStorageDirectory + "/Download/" + "com.briveria.advantage.sn.reader.apk");
            }
            else
            {
                // Create Alert 
                Toast.MakeText(Activity, Activity.Resources.GetString(Resource.String.network_fail_msg), ToastLength.Long).Show();
            }
        }

        //---------------------send SN reader apk at background ---------
        //---------------------------------------------------------------
        private static void DownloadProgressCallback(object sender, DownloadProgressChangedEventArgs e)
        {
            Int64 bytes_total = e.TotalBytesToReceive;
            int progressPercentage = Convert.ToInt32(bytes_total.ToString());
            int numerator = Convert.ToInt32(e.BytesReceived.ToString());
            int num = Convert.ToInt32(e.ProgressPercentage.ToString());
        }

        //----------- check internet --------------
        public bool checkNetwork()
        {
            ConnectivityManager connectivityManager = (ConnectivityManager)Activity.ApplicationContext.GetSystemService(Context.ConnectivityService); //Gets network status
            NetworkInfo activeNetworkInfo = connectivityManager.ActiveNetworkInfo;
            // No active network gives null, and a network that is present but not available also
            // counts as offline.
            if (activeNetworkInfo == null || !activeNetworkInfo.IsAvailable)
            {
                return false;
            }
            return true;
        }
        //----------- check internet --------------
    }

    //---------------------------------------------------------------

}
