/*
 * Records a vehicle serial number, an optional check or work-order number and an optional photo as
 * a row in the local SerialNoHistory table. OnCreateView wires the buttons and the camera, and the
 * save handler checks the input's length and form, rejects duplicates through checkSnExists, then
 * inserts the row. Scanning and picture taking start activities whose results come back to
 * OnActivityResult under request codes 2 and 1. The static _file, _filePath and bitmap fields
 * carry photo state between TakeAPicture, OnActivityResult and the save handler, and every
 * instance shares them. If the external scanner app is missing, openBarcodeScanner offers to
 * download its APK through DownloadFile, which shows a progress notification and then starts the
 * package installer.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

using Android.OS;
using Android.Support.V4.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Preferences;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Java.IO;
using Android.Provider;
using Android.Database.Sqlite;
using Android.Text.Format;
using Android.Content.PM;
using Android.Database;
using System.IO;
using Android.Views.InputMethods;
using Uri = Android.Net.Uri;
using Android.Locations;
using System.ComponentModel;
using Android.Util;
using Android.Text;
using Android.App;
using Android.Media;
using Newtonsoft.Json;
using Android.Webkit;


namespace CydaTec.Fragments
{
    public class MileageInputFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Shared across all instances and kept for the life of the process; TakeAPicture sets it
        /// to the camera's target file, and a successful save clears it.
        /// </summary>
        private string SerialNoSaved = "";
        private ImageView _imageView;
        public static string sqlLiteFilePath;
        public static Java.IO.File _file = null;
        public static Java.IO.File _dir;
        public static Bitmap bitmap;
        public static string _filePath = "";
        private TextView textViewNotice;
        private View view;
        /// <summary>
        /// One fixed id, so each Notify call updates the same download notification and Cancel
        /// removes it.
        /// </summary>
        private NotificationManager mNotifyManager;
        private int mNotifyManagerID = 821;
        private System.Uri uri = new System.Uri("http://downloads.example/cydatec/com.briveria.advantage.sn.reader.apk");
        private string fileName = Android.OS.Environment.ExternalStorageDirectory + "/Download/" + "com.briveria.advantage.sn.reader.apk";
        private System.Net.WebClient webClient = new System.Net.WebClient();
        /// <summary>
        /// The save handler compares the entered serial with this value to choose between the
        /// "Scan" and "Input" event labels.
        /// </summary>
        public static string barcodeSerialNo = "";
        public MileageInputFragment()
            : base()
        {
            // The instance survives configuration changes, but OnCreateView still runs for each
            // new view, so every handler below is wired again to the fresh widgets.
            this.RetainInstance = true;
        }

        public static string userName = string.Empty;
        private static GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();

        [Java.Interop.Export("tools")]
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // With a null parent, layout parameters on the root of the layout are not applied.
            view = inflater.Inflate(Resource.Layout.Mileage_Input_Layout, null);
            Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);
            ISharedPreferences _prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);
            userName = _prefs.GetString("UserName", null);
            DataManagerHelper helper = new DataManagerHelper(Activity);
            // This one database handle is captured by the save handler below and used for every
            // insert this view makes.
            SQLiteDatabase db = helper.WritableDatabase;
            // Raw input type only changes the keyboard to capitals; it does not convert text that
            // is typed or pasted.
            view.FindViewById<EditText>(Resource.Id.edit_SerialNo).SetRawInputType(Android.Text.InputTypes.TextFlagCapCharacters);
            view.FindViewById<EditText>(Resource.Id.edit_CN_WO_No).SetRawInputType(InputTypes.TextFlagCapCharacters);
            textViewNotice = view.FindViewById<TextView>(Resource.Id.textViewNotice);
            // An activity started without a "SerialNo" extra gets an empty field instead of null.
            view.FindViewById<EditText>(Resource.Id.edit_SerialNo).Text = (Activity.Intent.GetStringExtra("SerialNo") ?? "");
            Button BtnSave = view.FindViewById<Button>(Resource.Id.btnSave);
            Vibrator vb = (Vibrator)this.Activity.GetSystemService(Android.Content.Context.VibratorService);
            // The picture view is only made clickable when some activity can handle an
            // image-capture intent, and _imageView is only assigned in this branch.
            if (IsThereAnAppToTakePictures())
            {
                CreateDirectoryForPictures();

                ImageView picture_iv = view.FindViewById<ImageView>(Resource.Id.imageView);
                picture_iv.Click += this.TakeAPicture;
                _imageView = view.FindViewById<ImageView>(Resource.Id.imageView);

                // A pending bitmap is shown once and then cleared, so a later view does not show
                // it again.
                if (bitmap != null)
                {
                    FrameLayout framelayout = view.FindViewById<FrameLayout>(Resource.Id.framelayout1);
                    framelayout.Visibility = ViewStates.Gone;
                    _imageView.SetImageBitmap(bitmap);
                    picture_iv.SetImageBitmap(bitmap);
                    bitmap = null;
                }
            }
            // A 15-character serial that parses as a long needs no check number, so those fields
            // are hidden. For example, "123456789012345" hides them and "AB1234567890123" shows
            // them. A result returned by the scanner also sets the text and runs this handler.
            view.FindViewById<EditText>(Resource.Id.edit_SerialNo).TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(
                delegate
                {
                    if (view.FindViewById<EditText>(Resource.Id.edit_SerialNo).Text.Length.Equals(15) && isNumeric(view.FindViewById<EditText>(Resource.Id.edit_SerialNo).Text))
                    {
                        view.FindViewById<LinearLayout>(Resource.Id.linearLayout6).Visibility = ViewStates.Gone;
                        view.FindViewById<EditText>(Resource.Id.edit_CN_WO_No).Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        view.FindViewById<LinearLayout>(Resource.Id.linearLayout6).Visibility = ViewStates.Visible;
                        view.FindViewById<EditText>(Resource.Id.edit_CN_WO_No).Visibility = ViewStates.Visible;
                    }
                });
            view.FindViewById<EditText>(Resource.Id.edit_SerialNo).EditorAction += new EventHandler<Android.Widget.TextView.EditorActionEventArgs>(
                delegate (object sender, TextView.EditorActionEventArgs e)
                {
                    // Pressing Next on a 15-digit numeric serial hides the check-number fields;
                    // for any other serial, Next moves focus to the check-number field.
                    if (e.ActionId.Equals(ImeAction.Next))
                    {
                        if (view.FindViewById<EditText>(Resource.Id.edit_SerialNo).Text.Length.Equals(15) && isNumeric(view.FindViewById<EditText>(Resource.Id.edit_SerialNo).Text))
                        {
                            view.FindViewById<LinearLayout>(Resource.Id.linearLayout6).Visibility = ViewStates.Gone;
                            view.FindViewById<EditText>(Resource.Id.edit_CN_WO_No).Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            view.FindViewById<EditText>(Resource.Id.edit_CN_WO_No).RequestFocus();
                        }
                    }
                });
            BtnSave.Click += new EventHandler(
                delegate
                {
                    ga.eventTracking(Activity, "Mileage/Input", userName, "Click", "SnSave");
                    vb.Vibrate(100);
                    EditText txtSerialNo = view.FindViewById<EditText>(Resource.Id.edit_SerialNo);
                    EditText txtWorkOrder = view.FindViewById<EditText>(Resource.Id.edit_CN_WO_No);
                    string sn = txtSerialNo.Text.Trim();
                    string cn = txtWorkOrder.Text.Trim();
                    // The lengths below are taken after trimming, and the same trimmed text is
                    // what gets stored.
                    if (sn != "")
                    {
                        // The accepted forms are a 12-character serial with a 4-character check
                        // number, a 15-character non-numeric serial with a 4-character check
                        // number, or a 15-character numeric serial with any check number. Only the
                        // check number's length is tested here. For example, "ABC123456789" with
                        // "12" fails and shows txtView_msg.
                        if (((sn.Length.Equals(12) && cn.Length.Equals(4)) || (sn.Length.Equals(15) && !isNumeric(sn) && cn.Length.Equals(4))) || (sn.Length.Equals(15) && isNumeric(sn)))
                        {
                            // checkSnExists returns false when its query throws, so in that case
                            // the insert still goes ahead.
                            if (!checkSnExists(sn))
                            {
                                try
                                {
                                    Random rm = new Random();
                                    if (_file != null)
                                    {
                                        _filePath = Android.Net.Uri.FromFile(_file).ToString();
                                    }                                    
                                    ContentValues values = new ContentValues();
                                    values.Put("SERIAL_NO", txtSerialNo.Text.Trim());
                                    values.Put("CHECK_NO", txtWorkOrder.Text.Trim());
                                    // The timestamp is local time as text, for example in the form
                                    // "yyyy-MM-dd HH:mm:ss".
                                    values.Put("KEYIN_DATE", (DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                                    values.Put("UPLOAD_STATUS", "0");
                                    values.Put("IMAGE_NAME", _filePath);
                                    values.Put("ERROR_MEMO", "");
                                    db.Insert("SerialNoHistory", null, values);
                                    if (txtSerialNo.Text.Equals(barcodeSerialNo))
                                    {
                                        ga.eventTracking(Activity, "Mileage/Input", userName, "Scan", "SerialNo");
                                    }
                                    else
                                    {
                                        ga.eventTracking(Activity, "Mileage/Input", userName, "Input", "SerialNo");
                                    }
                                    // On success, the inputs and the shared photo state are reset
                                    // so the next entry starts clean. Other pages are then
                                    // refreshed through the activity's static pager adapter.
                                    txtSerialNo.Text = "";
                                    txtWorkOrder.Text = "";
                                    _imageView.SetBackgroundDrawable(null);
                                    _filePath = ""; _file = null;
                                    view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout1).Visibility = ViewStates.Gone;
                                    Android.Widget.Toast.MakeText(Activity, Resources.GetString(Resource.String.insert_success), Android.Widget.ToastLength.Short).Show();
                                    MainLogonActivity.m_ViewPager.Adapter.NotifyDataSetChanged();
                                }
                                catch (Exception Exce)
                                {
                                    view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout1).Visibility = ViewStates.Visible;
                                    textViewNotice.Text = "Data write failure: " + Exce.Message;
                                }
                            }
                            else
                            {
                                view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout1).Visibility = ViewStates.Visible;
                                textViewNotice.Text = Resources.GetString(Resource.String.SNumber_exist);
                            }
                        }
                        else
                        {
                            view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout1).Visibility = ViewStates.Visible;
                            textViewNotice.Text = Resources.GetString(Resource.String.txtView_msg);
                        }
                    }
                    else
                    {
                        view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout1).Visibility = ViewStates.Visible;
                        textViewNotice.Text = Resources.GetString(Resource.String.txtSerialNo_msg);
                    }
                });
            ImageButton btnScan = view.FindViewById<ImageButton>(Resource.Id.btnScan);
            btnScan.Click += new EventHandler(
                async delegate
                {
                    // The soft keyboard is hidden before the scanner activity covers the screen.
                    InputMethodManager mImm = (InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService);
                    mImm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
                    openBarcodeScanner();
                }
            );

            // The static flag makes the scanner open automatically only the first time this view
            // is built after the flag is set.
            if (MainLogonActivity.firstEnterScanner)
            {
                openBarcodeScanner();
                MainLogonActivity.firstEnterScanner = false;
            }

            return view;
        }

        /// <summary>
        /// Uses MatchDefaultOnly, so only activities that accept the default category are counted.
        /// </summary>
        private bool IsThereAnAppToTakePictures()
        {
            Intent intent = new Intent(MediaStore.ActionImageCapture);
            IList<ResolveInfo> availableActivities = Activity.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }
        /// <summary>
        /// Photos go in a "CydaTec" folder under the public DCIM directory; Mkdirs also creates
        /// missing parents, and its result is not checked.
        /// </summary>
        private void CreateDirectoryForPictures()
        {
            _dir = new Java.IO.File(
                Android.OS.Environment.GetExternalStoragePublicDirectory(
                    Android.OS.Environment.DirectoryDcim), "CydaTec");
            if (!_dir.Exists())
            {
                _dir.Mkdirs();
            }
        }
        public void TakeAPicture(object sender, EventArgs eventArgs)
        {
            ga.eventTracking(Activity, "Mileage/Input", userName, "Click", "TakePicture");
            Intent intent = new Intent(MediaStore.ActionImageCapture);
            // The file name has one-second resolution (IMG_yyyyMMddHHmmss.jpg), so two photos
            // taken in the same second get the same path.
            _file = new Java.IO.File(_dir, String.Format("IMG_{0}.jpg", DateTime.Now.ToString("yyyyMMddHHmmss")));
            // Passing ExtraOutput makes the camera write the full image to _file, which
            // OnActivityResult reads back under request code 1.
            intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(_file));
            StartActivityForResult(intent, 1);
            Uri contentUri = Android.Net.Uri.FromFile(_file);
        }
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // Request code 2 comes from openBarcodeScanner; only an OK result fills the serial
            // field, and a cancel leaves it as it was.
            if (requestCode == 2)
            {
                if (resultCode == (int)Android.App.Result.Ok)
                {
                    String barcode = data.GetStringExtra("SCAN_RESULT");
                    String format = data.GetStringExtra("SCAN_RESULT_FORMAT");
                    view.FindViewById<EditText>(Resource.Id.edit_SerialNo).Text = barcode;
                }
            }

            // Request code 1 comes from TakeAPicture. The media-scanner broadcast makes the new
            // file visible to gallery apps.
            if (requestCode == 1)
            {
                Intent mediaScanIntent = new Intent(
                            Android.Content.Intent.ActionMediaScannerScanFile);
                if (_file != null)
                {
                    Android.Net.Uri contentUri = Android.Net.Uri.FromFile(_file);
                    mediaScanIntent.SetData(contentUri);
                    Activity.SendBroadcast(mediaScanIntent);
                    int height = 500;
                    int width = 500;
                    // The using block disposes the loaded bitmap after the displayed copy has been
                    // made from it.
                    using (Bitmap image = CydaTec.BitmapHelpers.LoadAndResizeBitmap(_file.Path, width, height))
                    {
                        if (image != null)
                        {
                            double ratio = (image.Width) / (double)320;
                            int x = 0;
                            int y = 0;
                            // The crop origin always ends at 0. With a 400-pixel-wide image, x =
                            // Max(0, 400 − 500) = 0; with an 800-pixel-wide image, the test fails
                            // and x stays 0. Because the full width and height are passed,
                            // CreateBitmap copies the whole image.
                            if (x + width > image.Width)
                            {
                                x = Math.Max(0, image.Width - width);
                            }
                            if (y + height > image.Height)
                            {
                                y = Math.Max(0, image.Height - height);
                            }
                            view.FindViewById<ImageView>(Resource.Id.canvasImg).Visibility = ViewStates.Visible;
                            view.FindViewById<ImageView>(Resource.Id.canvasImg).SetImageBitmap(Bitmap.CreateBitmap(image, x, y, image.Width, image.Height));

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Computes a check value from the serial and returns false for any length other than 12 or
        /// 15, and whenever an exception is thrown, since the catch swallows it.
        /// </summary>
        protected static bool checkCN(string sn, string cn)
        {
            bool Result = false;
            try
            {
                if (sn.Length.Equals(12) || (sn.Length.Equals(15)))
                {
                    string ss = sn.Substring(2, 2);
                    if (sn.Length.Equals(15))
                    {
                        // For these 15-character prefixes the check is built into the serial
                        // itself: three letters derived from characters 1–3 and 9–11 must equal
                        // its last three characters. cn is not consulted in this branch.
                        if (ss.Equals("AZ") || ss.Equals("AX") || ss.Equals("AT") || ss.Equals("NK") || ss.Equals("NP"))
                        {
                            int a = getStrNum(sn.Substring(1, 1)) + getStrNum(sn.Substring(9, 1)) + 3;
                            int b = (getStrNum(sn.Substring(2, 1)) + 5) * (getStrNum(sn.Substring(10, 1)) + 7);
                            int c = getStrNum(sn.Substring(3, 1)) * 7 + (getStrNum(sn.Substring(11, 1)) + 13);
                            int d = a * b * c;
                            // Takes the last five digits of d, cuts three overlapping 3-digit
                            // windows from them, and maps each window modulo 29, 31 or 27 to a
                            // letter. A product with fewer than five digits makes Substring throw,
                            // which yields false.
                            string s1 = d.ToString().Substring(d.ToString().Length - 5, 5);
                            int s11 = int.Parse(s1.Substring(0, 3)) % 29;
                            int s12 = int.Parse(s1.Substring(1, 3)) % 31;
                            int s13 = int.Parse(s1.Substring(2, 3)) % 27;

                            char c1 = getNumLetter(s11);
                            char ch2 = getNumLetter(s12);
                            char c3 = getNumLetter(s13);
                            string cn1 = c1.ToString() + ch2.ToString() + c3.ToString();
                            if (cn1.Equals(sn.Substring(12, 3)))
                            {
                                Result = true;
                            }
                            return Result;
                        }
                    }
                    // All other serials must match cn against a four-digit code. For
                    // "000000000000": a2 = 3, b2 = 35, c2 = 169, d2 = 17727255; the last five
                    // digits are "27255", so cn must be "2725".
                    int a2 = getStrNum(sn.Substring(1, 1)) + getStrNum(sn.Substring(9, 1)) + 3;
                    int b2 = (getStrNum(sn.Substring(9, 1)) + 5) * (getStrNum(sn.Substring(10, 1)) + 7);
                    int c2 = (int)Math.Pow((getStrNum(sn.Substring(11, 1)) + 13), 2);
                    int d2 = a2 * b2 * c2 * 999;
                    string s2 = d2.ToString().Substring(d2.ToString().Length - 5, 4);
                    if (cn.Equals(s2))
                    {
                        Result = true;
                    }
                }
            }
            catch (Exception e1)
            {
                string error = e1.Message;
            }
            return Result;
        }
        /// <summary>
        /// A letter maps to its ASCII code minus 55, so "A" gives 10 and "Z" gives 35. A digit
        /// gives its value. Anything else fails int.Parse and returns 0. A non-ASCII letter is
        /// encoded as '?' (63) and gives 8.
        /// </summary>
        public static int getStrNum(string c)
        {
            int Result = 0;
            try
            {
                if (char.IsLetter(c, 0))
                {
                    byte[] sList = Encoding.ASCII.GetBytes(c);
                    Result = sList[0] - 55;
                }
                else
                {
                    Result = int.Parse(c);
                }
            }
            catch (Exception e)
            {
                string error = e.Message;
            }
            return Result;
        }

        /// <summary>
        /// Indexes a fixed 31-entry table; an index below 0 or above 30 throws and is caught,
        /// returning '-'. The moduli in checkCN keep their non-negative inputs inside this range.
        /// </summary>
        public static char getNumLetter(int i)
        {
            char Result = '-';
            char[] numLetter = { 'Z', 'Y', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'X', 'J', 'K', 'L', 'M', 'N', 'W', 'P', 'V', 'R', 'S', 'T', 'U' };
            try
            {
                Result = numLetter[i];
            }
            catch (Exception e)
            {
                string error = e.Message;
            }
            return Result;
        }

        /// <summary>
        /// Opens its own database handle on each call. The serial is passed as a bound ? parameter,
        /// not spliced into the SQL. On a query failure the message goes to the notice view and the
        /// result is false.
        /// </summary>
        protected bool checkSnExists(string sn) 
        {
            bool Result = false;
            try
            {
                DataManagerHelper helper = new DataManagerHelper(Activity);
                SQLiteDatabase db = helper.WritableDatabase;

                using (var row = db.Query("SerialNoHistory", new string[] { "SERIAL_NO" }, " SERIAL_NO = ? ", new string[] { sn }, null, null, null)) 
                {
                    if (row.Count > 0)
                    {
                        Result = true;
                    }
                }
            }
            catch (Exception Exce) 
            {
                textViewNotice.Text = Exce.Message;
            }
            return Result;
        }

        /// <summary>
        /// long.TryParse with default styles also accepts surrounding whitespace and a leading
        /// sign, so "-12345678901234" counts as numeric; any digit string up to 18 digits fits.
        /// </summary>
        public bool isNumeric(String s)
        {
            return long.TryParse(s, out _);
        }

        void openBarcodeScanner()
        {
            try
            {
                // Setting the package makes the scan intent resolve only to that one app; if it is
                // not installed, StartActivityForResult throws and the catch offers a download.
                string pkg = "com.briveria.advantage.scanner";
                Intent ScannerIntent = new Intent("com.google.zxing.client.android.SCAN");
                ScannerIntent.SetPackage(pkg);
                ScannerIntent.PutExtra("SCAN_FORMATS", "CODE_39,CODE_128");
                ScannerIntent.PutExtra("SAVE_HISTORY", false);
                StartActivityForResult(ScannerIntent, 2);
            }
            catch (Exception ez)
            {
                AlertDialog alertDialog;
                alertDialog = new AlertDialog.Builder(this.Activity).Create();
                alertDialog.SetMessage(Resources.GetString(Resource.String.scanner_not_install));
                alertDialog.SetButton(Resources.GetString(Resource.String.OK), (sender, args) =>
                {
                    Android.Widget.Toast.MakeText(Activity, Resources.GetString(Resource.String.scanner_installing), Android.Widget.ToastLength.Short).Show();

                    // The stale APK is removed before downloading again; .NET File.Delete does not
                    // throw when the file itself is absent.
                    System.IO.File.Delete(Android.OS.Environment.ExternalStorageDirectory + "/Download/" + "com.briveria.advantage.sn.reader.apk");
                    if (Data.checkNetwork(Activity))
                    {
                        DownloadFile(Data.getSNReaderApkUrl(), Android.OS.Environment.ExternalStorageDirectory + "/Download/");
                    }
                    else
                    {
                        Android.Widget.Toast.MakeText(Activity, Resources.GetString(Resource.String.sw_not_connection), Android.Widget.ToastLength.Long).Show();
                    }
                });
                alertDialog.Show();
            }
        }

        /// <summary>
        /// Always saves to the fixed Download path that the install intent below points at.
        /// </summary>
        public void DownloadFile(string m_uri, string m_filePath)
        {
            if (checkNetwork())                
            {
                System.Net.WebClient WC = new System.Net.WebClient();
                DateTime date1 = DateTime.Now;
                DateTime date2 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // Milliseconds since the Unix epoch, less 7,200,000 ms, are used as the timestamp
                // of the legacy Notification object.
                long ticks = (long)((date1 - date2).TotalMilliseconds);
                ticks = ticks - 7200000;
                long newticks = DateTime.Now.Ticks;
                NotificationManager _notificationManager = (NotificationManager)Activity.GetSystemService(Android.Content.Context.NotificationService);
                if (_notificationManager == null)
                {
                    throw new Exception("couldn't get a reference to the notification service");
                }
                Android.App.Notification notification = new Android.App.Notification(Resource.Drawable.ic_stat_download, Resources.GetString(Resource.String.downloading), ticks);
                notification.Flags = NotificationFlags.AutoCancel;
                notification.Flags = NotificationFlags.OngoingEvent;
                notification.Defaults = NotificationDefaults.Vibrate;
                Intent promptInstall = new Intent(Intent.ActionView)
                    .SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory + "/Download/" + "com.briveria.advantage.sn.reader.apk")), "application/vnd.android.package-archive");
                PendingIntent pendingIntent = PendingIntent.GetActivity(Activity, 0, promptInstall, 0);

                Notification.Builder builder2 = new Notification.Builder(Activity);
                Android.Support.V4.App.NotificationCompat.Builder mBuilder = new Android.Support.V4.App.NotificationCompat.Builder(Activity);
                mBuilder.Build().Flags = NotificationFlags.AutoCancel;
                mBuilder.Build().Flags = NotificationFlags.OngoingEvent;
                mBuilder.Build().Defaults = NotificationDefaults.Vibrate;
                mBuilder.SetProgress(100, 100, true);
                mBuilder.SetContentTitle(Resources.GetString(Resource.String.app_name)).SetContentText(Resources.GetString(Resource.String.downloading)).SetSmallIcon(Resource.Drawable.ic_stat_download).SetLights(Color.Blue, 1000, 1000);
                // Posts an indeterminate progress bar first; the progress handler below then
                // switches it to a determinate percentage under the same id.
                _notificationManager.Notify(mNotifyManagerID, mBuilder.Build());

                // When the download finishes, the progress notification is removed and the
                // installer is opened. NewTask is added because the intent launches a separate
                // package-install activity.
                WC.DownloadFileCompleted += new AsyncCompletedEventHandler(
                   (s, e) =>
                   {
                        mBuilder.SetContentText(Resources.GetString(Resource.String.Download_sucessfully)).SetProgress(0, 0, false);
                        _notificationManager.Cancel(mNotifyManagerID);
                        promptInstall.AddFlags(ActivityFlags.NewTask);
                        StartActivity(promptInstall);
                   });

                WC.DownloadProgressChanged += new DownloadProgressChangedEventHandler(
                    (s, e) =>
                    {
                        mBuilder.SetProgress(100, e.ProgressPercentage, false);
                        mBuilder.SetContentText(Resources.GetString(Resource.String.downloading) + e.ProgressPercentage + "%");
                        _notificationManager.Notify(mNotifyManagerID, mBuilder.Build());
                    });

                System.Uri dlurl = new System.Uri(m_uri);
                WC.DownloadFileAsync(dlurl, Android.OS.Environment.ExternalStorageDirectory + "/Download/" + "com.briveria.advantage.sn.reader.apk");
            }
            else
            {
                Android.Widget.Toast.MakeText(Activity, Resources.GetString(Resource.String.sw_not_connection), Android.Widget.ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Reports false when there is no active network or it is not available; true does not
        /// guarantee the server can be reached.
        /// </summary>
        public bool checkNetwork()
        {
            Android.Net.ConnectivityManager connectivityManager = (Android.Net.ConnectivityManager)Activity.ApplicationContext.GetSystemService(Android.Content.Context.ConnectivityService);
            Android.Net.NetworkInfo info = connectivityManager.ActiveNetworkInfo;
            if (info == null || !info.IsAvailable)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
