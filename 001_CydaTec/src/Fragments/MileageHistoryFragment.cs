/*
 * Shows the serial-number history stored in the local SQLite table SerialNoHistory as a list, and
 * lets a signed-in user send the rows whose upload_status is 0 or 3 to the server. OnCreateView
 * reads the session key and user name from the default shared preferences, wires the upload
 * button, then loads every row newest first into snDatas and binds it through SerialNoAdapter. The
 * upload click runs uploadSn on a background task. uploadSn checks each row through Data.snCheck
 * and writes status 1 on success, or status 3 with an error message otherwise, after which the UI
 * thread reloads the list. snDatas is shared by the loads and by listViewSnHistory_ItemClick,
 * which uses a row's position to open that row's stored image in an external viewer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Java.IO;
using CydaTec.Adapters;
using CydaTec.Fragments;
using Newtonsoft.Json.Linq;
using Android.Net;
using Fragment = Android.Support.V4.App.Fragment;

namespace CydaTec.Fragments
{
	/// <summary>
	/// A support-library fragment that owns the history screen. Its state lives in the fields below
	/// and in the SQLite table, not in the arguments bundle.
	/// </summary>
	public class MileageHistoryFragment:Fragment
	{
		private View view;

		/// <summary>
		/// Static, so every instance shares it. It is refreshed on each OnCreateView and is used
		/// only as the user label in analytics calls.
		/// </summary>
		public static string userName = string.Empty;
		/// <summary>
		/// One tracker shared by all instances for event and exception reports.
		/// </summary>
		private static GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
		private static EventHandler<DialogClickEventArgs> da;
		private List<SerialNoInfo> datas = new List<SerialNoInfo> ();
		/// <summary>
		/// The list behind the adapter. It is replaced, not cleared, on every load, and the item
		/// click indexes it by position, so it must be the same list the adapter was last given.
		/// </summary>
		private List<SerialNoInfo> snDatas = new List<SerialNoInfo> ();

		public MileageHistoryFragment()
		{
			// Keeps this instance across configuration changes. OnCreateView still runs again and
			// rebuilds the view, the handlers and snDatas.
			RetainInstance = true;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			view = inflater.Inflate (Resource.Layout.mileage_history, null);
			ISharedPreferences preferences = PreferenceManager.GetDefaultSharedPreferences (Activity);
			// A null or empty session key is treated as signed out, which decides whether the
			// upload controls are wired or hidden.
			string sessionkey = preferences.GetString ("UserSessionKey", null);
			userName = preferences.GetString ("UserName", null);
			ListView listViewSnHistory = view.FindViewById<ListView> (Resource.Id.listViewSnHistory);
			// Hidden at first; the load below shows it again only when no rows are found.
			view.FindViewById<LinearLayout> (Resource.Id.sn_no_data).Visibility = ViewStates.Gone;
		
			DataManagerHelper dataManagerHelper = new DataManagerHelper(Activity);
			// This one database handle is captured by the click handler's closures, so the reload
			// after an upload reads through it.
			SQLiteDatabase db = dataManagerHelper.WritableDatabase;
			if (sessionkey != null && sessionkey != "") {
				Android.Widget.Button buttonSubmitSnUpload = view.FindViewById<Android.Widget.Button> (Resource.Id.buttonSubmitSnUpload);
				Vibrator vb = (Vibrator)Activity.GetSystemService (Context.VibratorService);

				ProgressBar progressBarLoading = view.FindViewById<ProgressBar> (Resource.Id.loading);
				// Each OnCreateView adds a handler to the freshly inflated button, so one view
				// gets exactly one upload handler.
				buttonSubmitSnUpload.Click += delegate {
					ga.eventTracking (Activity, "Mileage/History", userName, "Click", "SnUpload");
					vb.Vibrate(100);
					// Checked once before starting the task; uploadSn checks again for each row.
					if (Data.checkNetwork (Activity)) {
						progressBarLoading.Visibility = ViewStates.Visible;
					
						Task.Factory.StartNew (
							() => {
								// The one-second sleep and the upload run on a background
								// thread, so the progress bar shows and the screen answers
								// while the rows are sent.
								System.Threading.Thread.Sleep(1000);
								uploadSn();
								Activity.RunOnUiThread(delegate()
								{
									try
									{
										Android.Database.ICursor cursor = db.Query("SerialNoHistory", new string[] {"SERIAL_NO", "ERROR_MEMO", "KEYIN_DATE","UPLOAD_STATUS","IMAGE_NAME"}," UPLOAD_STATUS <> '1' ",null,null, null, null);
										snDatas = new List<SerialNoInfo>();
										cursor.MoveToFirst();

										while (!cursor.IsAfterLast)
										{
											snDatas.Add (new SerialNoInfo {Title = cursor.GetString (cursor.GetColumnIndex ("SERIAL_NO")), Date = cursor.GetString (cursor.GetColumnIndex ("KEYIN_DATE")), Time = "", Status = cursor.GetString(cursor.GetColumnIndex("UPLOAD_STATUS")), ERROR_MEMO = cursor.GetString(cursor.GetColumnIndex("ERROR_MEMO")), Image = cursor.GetString(cursor.GetColumnIndex("IMAGE_NAME"))});
											cursor.MoveToNext ();
										}
									}
									catch(Exception ex)
									{
										ga.exceptionTracking (Activity, "Mileage/SnUpload", userName, ex.Message, true);
									}

									try
									{
										// Reloads every row newest first, the same query as the
										// initial load, so the statuses uploadSn just wrote show
										// in the list.
										Android.Database.ICursor cursor = db.Query("SerialNoHistory", new string[] {"SERIAL_NO", "ERROR_MEMO", "KEYIN_DATE","UPLOAD_STATUS","IMAGE_NAME"},null,null, null, null,"ID desc");
										snDatas = new List<SerialNoInfo>();
										cursor.MoveToFirst();

										while (!cursor.IsAfterLast)
										{
										snDatas.Add (new SerialNoInfo {Title = cursor.GetString (cursor.GetColumnIndex ("SERIAL_NO")), Date = cursor.GetString (cursor.GetColumnIndex ("KEYIN_DATE")), Time = "", Status = cursor.GetString(cursor.GetColumnIndex("UPLOAD_STATUS")), ERROR_MEMO = cursor.GetString(cursor.GetColumnIndex("ERROR_MEMO")), Image = cursor.GetString(cursor.GetColumnIndex("IMAGE_NAME"))});
											cursor.MoveToNext ();
										}
									}
									catch(Exception ex)
									{
										ga.exceptionTracking (Activity, "Mileage/SnUpload", userName, ex.Message, true);
									}

									// When rows exist, a new adapter is bound to the new list.
									// Removing the handler before adding it keeps exactly one
									// ItemClick handler, because the initial load already added
									// one.
									if (snDatas.Count > 0) {
										view.FindViewById<LinearLayout> (Resource.Id.sn_no_data).Visibility = ViewStates.Gone;
										listViewSnHistory.Visibility = ViewStates.Visible;
										listViewSnHistory.Adapter = new SerialNoAdapter (Activity, snDatas);
										listViewSnHistory.ItemClick -= new EventHandler<AdapterView.ItemClickEventArgs> (listViewSnHistory_ItemClick);
										listViewSnHistory.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs> (listViewSnHistory_ItemClick);
									} else {
										view.FindViewById<LinearLayout> (Resource.Id.sn_no_data).Visibility = ViewStates.Visible;
										listViewSnHistory.Visibility = ViewStates.Visible;
									}
								});
								// Posted after the reload action, so it runs after it on the UI
								// queue and the progress bar goes away only once the list is
								// updated.
								Activity.RunOnUiThread (
									() => {
										progressBarLoading.Visibility = ViewStates.Gone;
									}
								);

							}
						);
		

					} else {
						// When offline, no task starts and only this toast is shown.
						Toast.MakeText (Activity, Resources.GetString (Resource.String.NO_NETWORK_CONNECTION), ToastLength.Long).Show();
					}
				};
					}
			else
			{
				// Signed-out users get the signout_mileage_history layout hidden, and no upload
				// handler is attached.
				LinearLayout buttonSubmitSnUpload = view.FindViewById<LinearLayout> (Resource.Id.signout_mileage_history);
				buttonSubmitSnUpload.Visibility = ViewStates.Gone;
			}

			try
			{
				// The initial load. If a cursor call throws partway through, snDatas keeps the
				// rows read so far and the error is reported.
				Android.Database.ICursor cursor = db.Query("SerialNoHistory", new string[] {"SERIAL_NO", "ERROR_MEMO", "KEYIN_DATE","UPLOAD_STATUS","IMAGE_NAME"},null,null, null, null,"ID desc");
				snDatas = new List<SerialNoInfo>();
				cursor.MoveToFirst();

				while (!cursor.IsAfterLast)
				{
					snDatas.Add (new SerialNoInfo {Title = cursor.GetString (cursor.GetColumnIndex ("SERIAL_NO")), Date = cursor.GetString (cursor.GetColumnIndex ("KEYIN_DATE")), Time = "", Status = cursor.GetString(cursor.GetColumnIndex("UPLOAD_STATUS")), ERROR_MEMO = cursor.GetString(cursor.GetColumnIndex("ERROR_MEMO")), Image = cursor.GetString(cursor.GetColumnIndex("IMAGE_NAME"))});
					cursor.MoveToNext ();
				}
			}
			catch(Exception ex)
			{
				ga.exceptionTracking (Activity, "Mileage/SnUpload", userName, ex.Message, true);
			}
						
			// With no rows, the no-data panel replaces the list.
			if (snDatas != null && snDatas.Count > 0) {
				view.FindViewById<LinearLayout> (Resource.Id.sn_no_data).Visibility = ViewStates.Gone;
				listViewSnHistory.Visibility = ViewStates.Visible;
				listViewSnHistory.Adapter = new SerialNoAdapter (Activity, snDatas);
				// Added once per created view. The upload path removes it before adding it again,
				// so the count stays at one.
				listViewSnHistory.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs> (listViewSnHistory_ItemClick);
			} else {
				view.FindViewById<LinearLayout> (Resource.Id.sn_no_data).Visibility = ViewStates.Visible;
				listViewSnHistory.Visibility = ViewStates.Gone;
			}
			return view;
		}

		void listViewSnHistory_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			// Rows with an empty Image value open nothing.
			if (snDatas [e.Position].Image != "") {
				ga.eventTracking (Activity, "Mileage/History", userName, "Click", "ImageOpen");

				Intent intent = new Intent();
				//设置intent动作
				intent.SetAction(Intent.ActionView);
				string ext = MimeTypeMap.GetFileExtensionFromUrl(snDatas[e.Position].Image.Replace("file:///", ""));
				//获取图片的类型信息
				if (ext==null||"".Equals(ext))
				{
					// With no extension no MIME type can be found, so nothing is opened.
					return;
				}
				// Maps the extension to a MIME type, for example "jpg" to "image/jpeg", so the
				// system can pick a matching viewer.
				string type = MimeTypeMap.Singleton.GetMimeTypeFromExtension(ext);
				Java.IO.File file = new Java.IO.File (snDatas [e.Position].Image.Replace ("file:///", ""));
				//设置intent的数据和类型属性
				intent.SetDataAndType(Android.Net.Uri.FromFile(file), type);
				//跳转
				StartActivity(intent);
			}
		}

		/// <summary>
		/// Runs on the background task started by the upload click and goes through each row once.
		/// It returns the message last assigned by a failure code, or an empty string if no row hit
		/// one.
		/// </summary>
		public string uploadSn()
		{
			string message = string.Empty;
			// 進行Sn連網上傳
			
			try
			{
			DataManagerHelper dataManagerHelper = new DataManagerHelper(Activity);
			// Opens its own helper and handle rather than the one captured in OnCreateView.
			SQLiteDatabase db = dataManagerHelper.WritableDatabase;
			
			
			// Selects only rows with upload_status 0 or 3, newest first. CHECK_NO is read here
			// because the server call needs it.
			Android.Database.ICursor cursor = db.Query("SerialNoHistory",  new string[] {"ID", "SERIAL_NO", "CHECK_NO","ERROR_MEMO", "KEYIN_DATE","UPLOAD_STATUS","IMAGE_NAME"}, " upload_status in (0, 3)", null, null, null, "ID desc");

			cursor.MoveToFirst();
			while (!cursor.IsAfterLast) {

				// Preferences are read again for each row. After a "-8" or "-14" code removes
				// UserSessionKey and Country, the later rows in the same run pass null for both.
				ISharedPreferences preferences = PreferenceManager.GetDefaultSharedPreferences (Activity);
				string sessionkey = preferences.GetString ("UserSessionKey", null);
				string country = preferences.GetString ("Country", null);
				// Offline rows keep their status and each one posts its own toast, so they stay in
				// the 0/3 set for the next run.
				if (Data.checkNetwork (Activity)) {

					try {
						// results[0] is the status code; "0" is success and each negative code
						// below maps to a localized message.
						string[] results = Data.snCheck(country, cursor.GetString (cursor.GetColumnIndex ("SERIAL_NO")), cursor.GetString (cursor.GetColumnIndex ("CHECK_NO")), sessionkey);
						if (results [0] == "0") {
							// 資料本機寫入
							ContentValues cv = new ContentValues();
							cv.Put("upload_status", "1");
							// The update is keyed by SERIAL_NO rather than ID, so every stored row
							// with this serial number is marked together.
							db.Update("SerialNoHistory", cv, " SERIAL_NO = ? ", new string[] {cursor.GetString (cursor.GetColumnIndex ("SERIAL_NO"))});
						} else {
							try
							{
								switch (results[0])
								{
								case "-2":
									message = Resources.GetString (Resource.String.SN_NO_ALREADY_CHECKED);
									// Analytics is sent only when the stored memo differs from the
									// new message, so retrying a row that keeps failing the same
									// way is reported once.
									if (!cursor.GetString(cursor.GetColumnIndex("ERROR_MEMO")).Equals(message))
									{
										ga.exceptionTracking (Activity, "Mileage/History", userName, Resources.GetString (Resource.String.SN_NO_ALREADY_CHECKED), true);
									}
									break;
								case "-4":
									message = Resources.GetString (Resource.String.SN_NO_ERROR);
									if (!cursor.GetString(cursor.GetColumnIndex("ERROR_MEMO")).Equals(message))
									{
										ga.exceptionTracking (Activity, "Mileage/History", userName, Resources.GetString (Resource.String.SN_NO_ERROR), true);
									}
									break;
								case "-5":
									message = Resources.GetString (Resource.String.SN_NO_LENGTH_NO_ERROR);
									if (!cursor.GetString(cursor.GetColumnIndex("ERROR_MEMO")).Equals(message))
									{
										ga.exceptionTracking (Activity, "Mileage/History", userName, Resources.GetString (Resource.String.SN_NO_LENGTH_NO_ERROR), true);
									}
									break;
								case "-6":
									message = Resources.GetString (Resource.String.SN_NO_DUPLICATE);
									if (!cursor.GetString(cursor.GetColumnIndex("ERROR_MEMO")).Equals(message))
									{
										ga.exceptionTracking (Activity, "Mileage/History", userName, Resources.GetString (Resource.String.SN_NO_DUPLICATE), true);
									}
									break;
								case "-8":
									// "-8" and "-14" end the login: the session and related keys
									// are removed and the dialog's button restarts MainActivity,
									// clearing the task.
									message = Resources.GetString (Resource.String.DUPLICATE_LOGIN);
									// Apply writes the removals asynchronously; the in-memory
									// preferences change at once, so the next row's read already
									// sees them.
									ISharedPreferencesEditor editor1 = preferences.Edit();
									editor1.Remove("UserSessionKey");
									editor1.Remove("Country");
									editor1.Remove("PasswordEncryption");
									editor1.Remove("UniversityLastUpdated");
									editor1.Apply();

									// uploadSn runs off the UI thread, so the dialog has to be
									// built and shown through RunOnUiThread.
									Activity.RunOnUiThread(() =>
									{
										AlertDialog alertDialog1 = new AlertDialog.Builder(Activity).Create();
										alertDialog1.SetMessage(Resources.GetString(Resource.String.DUPLICATE_LOGIN));
										alertDialog1.SetButton(Resources.GetString(Resource.String.DIALOG_OK), (sender, args) =>
										{
											Intent i = new Intent(Activity, typeof(MainActivity));
											// ClearTask with NewTask replaces the existing stack, so
											// Back does not reach the signed-out screens.
											i.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
											StartActivity(i);
											Activity.Finish();
										});
										// Touching outside does not close the dialog, so only OK
										// dismisses it.
										alertDialog1.SetCanceledOnTouchOutside(false);
										alertDialog1.Show();
									});
									break;
								case "-10":
									message = Resources.GetString (Resource.String.SN_NO_NOT_FOUND);
									if (!cursor.GetString(cursor.GetColumnIndex("ERROR_MEMO")).Equals(message))
									{
										ga.exceptionTracking (Activity, "Mileage/History", userName, Resources.GetString (Resource.String.SN_NO_NOT_FOUND), true);
									}
									break;
								case "-11":
									message = Resources.GetString (Resource.String.SN_NO_INVALID_SERIAL_NO);
									if (!cursor.GetString(cursor.GetColumnIndex("ERROR_MEMO")).Equals(message))
									{
										ga.exceptionTracking (Activity, "Mileage/History", userName, Resources.GetString (Resource.String.SN_NO_INVALID_SERIAL_NO), true);
									}
									break;
								case "-12":
									message = Resources.GetString (Resource.String.SN_NO_RES_ID_NOT_FOUND);
									if (!cursor.GetString(cursor.GetColumnIndex("ERROR_MEMO")).Equals(message))
									{
										ga.exceptionTracking (Activity, "Mileage/History", userName, Resources.GetString (Resource.String.SN_NO_RES_ID_NOT_FOUND), true);
									}
									break;
								case "-13":
									message = Resources.GetString (Resource.String.SN_ALREADY_SUBMITED_PROOF);
									if (!cursor.GetString(cursor.GetColumnIndex("ERROR_MEMO")).Equals(message))
									{
										ga.exceptionTracking (Activity, "Mileage/History", userName, Resources.GetString (Resource.String.SN_ALREADY_SUBMITED_PROOF), true);
									}
									// Besides the message, "-13" shows a dialog whose OK button
									// only dismisses it.
									Activity.RunOnUiThread(() =>
									{
										AlertDialog alertDialog = new AlertDialog.Builder(Activity).Create();
										alertDialog.SetMessage(Resources.GetString(Resource.String.SN_ALREADY_SUBMITED_PROOF));
										alertDialog.SetButton(Resources.GetString(Resource.String.DIALOG_OK), (sender, args) =>
										{
										});
										alertDialog.SetCanceledOnTouchOutside(false);
										alertDialog.Show();
									});
									break;
								// Same sign-out handling as "-8": the keys are removed and a
								// dialog that restarts MainActivity is shown.
								case "-14":
									message = Resources.GetString (Resource.String.DUPLICATE_LOGIN);
									ISharedPreferencesEditor editor = preferences.Edit();
									editor.Remove("UserSessionKey");
									editor.Remove("Country");
									editor.Remove("PasswordEncryption");
									editor.Remove("UniversityLastUpdated");
									editor.Apply();
									Activity.RunOnUiThread(() =>
									{
										AlertDialog alertDialog2 = new AlertDialog.Builder(Activity).Create();
										alertDialog2.SetMessage(Resources.GetString(Resource.String.DUPLICATE_LOGIN));
										alertDialog2.SetButton(Resources.GetString(Resource.String.DIALOG_OK), (sender, args) =>
										{
											Intent i = new Intent(Activity, typeof(MainActivity));
											i.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
											StartActivity(i);
											Activity.Finish();
										});
										alertDialog2.SetCanceledOnTouchOutside(false);
										alertDialog2.Show();
									});
									break;
								case "-99":
									message = Resources.GetString (Resource.String.UNKNOW_ERROR);
									if (!cursor.GetString(cursor.GetColumnIndex("ERROR_MEMO")).Equals(message))
									{
										ga.exceptionTracking (Activity, "Mileage/History", userName, Resources.GetString (Resource.String.UNKNOW_ERROR), true);
									}
									break;
								case "-199":
									message = Resources.GetString (Resource.String.SN_SYSTEM_ERROR);
									if (!cursor.GetString(cursor.GetColumnIndex("ERROR_MEMO")).Equals(message))
									{
										ga.exceptionTracking (Activity, "Mileage/History", userName, Resources.GetString (Resource.String.SN_SYSTEM_ERROR), true);
									}
									break;
								// An unrecognized code leaves message unchanged, and that value is
								// still written to ERROR_MEMO below.
								default:
									break;
								}
							}
							catch(Exception ex)
							{
							}
							// Sn上傳出錯執行紀錄
							ContentValues cv = new ContentValues();
							// Status 3 puts the row back into the 0/3 set, so the next upload
							// retries it. The message is stored as ERROR_MEMO, which the
							// duplicate-report checks above compare against.
							cv.Put("upload_status", "3");
							cv.Put("ERROR_MEMO", message);
							db.Update("SerialNoHistory", cv, " SERIAL_NO = ? ", new string[] {cursor.GetString (cursor.GetColumnIndex ("SERIAL_NO"))});
						}
					} catch (Exception ex) {
						
						// 可能發生未知錯誤

					}
					
				} else {
					Activity.RunOnUiThread(() => Toast.MakeText (Activity, Resources.GetString (Resource.String.NO_NETWORK_CONNECTION), ToastLength.Long).Show());
				}
				// Advances after the per-row try, so a row whose check or update throws keeps its
				// old status and the loop goes on to the next row.
				cursor.MoveToNext ();
			}
			}
			catch (Exception ex) {
				// Reached only when something outside the per-row handling throws, such as opening
				// the database or the query. This ends the whole run.
				ga.exceptionTracking (Activity, "Mileage/History/SnUpload", userName, ex.Message, true);
			}
			return message;
		}
	}
}
