// Reward points (record, scanner missing, upload, history) and the distributor check, driven on the phone.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace CydaTec.Tests
{
	public class SerialNumberTests : AppTest
	{
		/// <summary>
		/// DistributorCheckShowsTheDistributorOfAScannedOrTypedSerial appends its button label to
		/// this text.
		/// </summary>
		const string NotInstalled = "dialog: \"The barcode scanner app is not installed. Download it now?\"";

		/// <summary>The scanner's package, as the phone logged the app's request for it.</summary>
		string Scanner => Regex.Match(Run("log"), @"intent: none \S+ package=(\S+)").Groups[1].Value;

		/// <summary>Signs in as tw.dealer and opens the e-Cash screen; the scanner is missing, its dialog is shown.</summary>
		string OpenMileage()
		{
			SignIn("tw.dealer", 0);
			return Run("tap layout_SerialNo");
		}

		/// <summary>Opens e-Cash and installs the scanner that the app asked for.</summary>
		void Start()
		{
			OpenMileage();
			// back closes the dialog; installing the package the app asked for lets later scans
			// open the scanner.
			Run("back", "install " + Scanner);
		}

		/// <summary>Types and saves each serial (sn or sn/cn) on the Input tab.</summary>
		string Save(params string[] serials)
		{
			// Stays null when serials is empty; otherwise it holds the screen after the last save.
			string screen = null;
			// Each entry splits at '/': "NB1200000001/4396" types both fields, "NB1200000002/"
			// types an empty check number, and an entry without '/' also clears the check number
			// field.
			foreach (var s in serials.Select(x => x.Split('/')))
				screen = Run("type edit_SerialNo " + s[0], "type edit_CN_WO_No " + (s.Length > 1 ? s[1] : ""), "tap btnSave");
			return screen;
		}

		[Fact]
		public void ScannedAndTypedSerialNumbersAreSavedWithTheirCheckNumberAndPhoto()
		{
			// On the first visit the scanner is missing, so the dialog is shown.
			Assert.Contains(NotInstalled, OpenMileage());
			Run("back", "install " + Scanner);
			Assert.StartsWith("outside: scanner", Run("tap btnScan"));
			// The scan result fills the serial field.
			Assert.Contains("edit_SerialNo \"NB1200000001\"", Run("result OK SCAN_RESULT=NB1200000001"));
			string screen = Run("type edit_CN_WO_No 4396", "tap btnSave");
			Assert.Contains("toast: Serial number saved.", screen);
			// Saving clears the serial field for the next entry.
			Assert.Contains("edit_SerialNo \"\"", screen);
			// The 15-digit serial hides the check number field, so it is saved with an empty
			// CHECK_NO.
			Assert.DoesNotContain("edit_CN_WO_No", Run("type edit_SerialNo 880000000000001"));
			Assert.Contains("toast: Serial number saved.", Run("tap btnSave"));
			// The camera result below attaches a photo to the next saved serial.
			Assert.StartsWith("outside: camera", Run("tap imageView"));
			Run("result OK", "type edit_SerialNo PC1200000001", "type edit_CN_WO_No 9710");
			Assert.Contains("toast: Serial number saved.", Run("tap btnSave"));
			var rows = Rows("SELECT SERIAL_NO, CHECK_NO, UPLOAD_STATUS, IMAGE_NAME FROM SerialNoHistory ORDER BY ID");
			// Rows come back as pipe-joined columns in ID order; the first two have no photo, so
			// IMAGE_NAME is empty.
			Assert.Equal(new[] { "NB1200000001|4396|0|", "880000000000001||0|" }, rows.Take(2));
			Assert.Matches(@"^PC1200000001\|9710\|0\|file:///.*/DCIM/CydaTec/IMG_\d+\.jpg$", rows[2]);
		}

		[Fact]
		public void SaveChecksTheSerialNumberItsLengthsAndDuplicates()
		{
			Start();
			// One valid save, so that a duplicate can be tried below.
			Save("NB1200000001/4396");
			// The previous save left the serial field empty.
			Assert.Contains("textViewNotice \"Please enter a serial number.\"", Run("tap btnSave"));
			// A 12-character serial with no check number, a 10-character serial and a 15-character
			// NB serial with no check number all fail the length rule.
			foreach (var bad in new[] { "NB1200000002/", "NB12000000/4396", "NB1500000000001/" })
				Assert.Contains("textViewNotice \"The serial number or the check number has the wrong length.\"", Save(bad));
			Assert.Contains("textViewNotice \"This serial number is already saved.\"", Save("NB1200000001/4396"));
			// Only the one valid save reached the table.
			Assert.Single(Rows("SELECT ID FROM SerialNoHistory"));
		}

		[Fact]
		public void AFailingDuplicateCheckDoesNotStopTheApp()
		{
			Start();
			// With the table dropped, the query behind the duplicate check fails.
			Rows("DROP TABLE SerialNoHistory");
			string screen = Run("type edit_SerialNo 880000000000001", "tap btnSave");
			// The app returns to the tiles instead of crashing, and no FATAL line is logged.
			Assert.StartsWith("activity: MainLogonActivity", screen);
			Assert.DoesNotContain("FATAL", Run("log"));
		}

		[Fact]
		public void AMissingScannerIsDownloadedAndHandedToTheInstaller()
		{
			OpenMileage();
			// Accepting the dialog starts the download and shows its progress as a notification.
			string screen = Run("dialog OK");
			Assert.Contains("toast: Downloading the barcode scanner app...", screen);
			Assert.Contains("Downloading:", Run("notifications"));
			// After the download the single .apk in the Download folder goes to the installer, and
			// the progress notification is removed.
			screen = Run("wait 1");
			var apk = Directory.GetFiles(Path.Combine(StandIn.Phone.DataDir, "sdcard", "Download"), "*.apk").Single();
			Assert.StartsWith("outside: installer android.intent.action.VIEW file://" + apk + " type=application/vnd.android.package-archive", screen);
			Assert.Equal("notifications: none", Run("notifications"));
			// Offline, the same dialog only shows the not-connected toast.
			Assert.Contains("toast: Cannot connect: the network is off.", Run("back", "network off", "tap btnScan", "dialog OK"));
		}

		[Fact]
		public void UploadSendsPendingSerialNumbersAndShowsEachAnswer()
		{
			Start();
			// Four serials that get different answers from the server.
			Save("NB1200000001/4396", "NB1200000011/5024", "NB1299999999/1111", "NB1200000002/1111");
			Run("item titles 1");
			// Offline, Submit only shows a toast.
			Assert.Contains("toast: No network connection.", Run("network off", "tap buttonSubmitSnUpload"));
			// The rows are sent beside the UI thread: the screen answers while a slow upload runs.
			Slow("/SnCheck/", 800);
			// The three commands must return within 2500 ms although each /SnCheck/ answer is held
			// back 800 ms.
			Assert.InRange(Millis("network on", "tap buttonSubmitSnUpload", "wait 1.5"), 0, 2500);
			// These 3 seconds let the slow answers arrive.
			string screen = Run("wait 3");
			Assert.Contains("dialog: \"A proof for this serial number was already submitted.\" [OK]", screen);
			// Pairs each row's Title with its Status; rows are listed newest first, the reverse of
			// save order.
			var rows = Regex.Matches(screen, "Title \"(\\w+)\".*Status \"([^\"]*)\"").Select(m => m.Groups[1].Value + ": " + m.Groups[2].Value);
			Assert.Equal(new[] { "NB1200000002: The serial number is wrong.", "NB1299999999: Serial number not found.",
				"NB1200000011: A proof for this serial number was already submitted.", "NB1200000001: Accepted" }, rows);
			// Only the accepted serial becomes a claim, under the signed-in account.
			Assert.Contains(Server.Store.Claims, c => c.Serial == "NB1200000001" && c.Account == "tw.dealer");
			// In ID order: the accepted row gets 1, the three refused rows get 3.
			Assert.Equal(new[] { "1", "3", "3", "3" }, Rows("SELECT UPLOAD_STATUS FROM SerialNoHistory ORDER BY ID"));
		}

		[Fact]
		public void AnEndedSessionSignsOutWithDuplicateLogin()
		{
			Start();
			Save("NB1200000001/4396");
			// With no server sessions left, the upload is refused as a sign-in on another device.
			Server.Store.Sessions.Clear();
			string screen = Run("item titles 1", "tap buttonSubmitSnUpload", "wait 1.5");
			Assert.Contains("Status \"Your account was signed in on another device. Please sign in again.\"", screen);
			Assert.Contains("dialog: \"Your account was signed in on another device. Please sign in again.\" [OK]", screen);
			// Confirming the dialog signs out to MainActivity and removes the session key from the
			// preferences.
			Assert.StartsWith("activity: MainActivity", Run("dialog OK"));
			Assert.DoesNotContain("UserSessionKey", Prefs());
		}

		[Fact]
		public void HistoryListsNewestFirstAndOpensAPhoto()
		{
			OpenMileage();
			// back closes the scanner dialog; the history tab is empty before any save.
			Assert.Contains("TextView \"No serial numbers recorded yet.\"", Run("back", "item titles 1"));
			// Saves a serial with a photo, then one without.
			Run("item titles 0", "tap imageView", "result OK", "type edit_SerialNo PC1200000001", "type edit_CN_WO_No 9710", "tap btnSave",
				"type edit_SerialNo 880000000000002", "tap btnSave");
			string screen = Run("item titles 1");
			// Newest first: the serial without a photo is row 0, with no image source.
			Assert.Contains("[0] ImageView Image | TextView Title \"880000000000002\"", screen);
			Assert.Matches("\\[1\\] ImageView ImageFrame \\| ImageView Image src=bitmap \\S+ \\| TextView Title \"PC1200000001\" .* Status \"Processing\"", screen);
			// A row without a photo stays inside the app.
			Assert.StartsWith("activity:", Run("item listViewSnHistory 0"));
			// A row with a photo opens its JPEG in the gallery.
			Assert.Matches("^outside: gallery android.intent.action.VIEW file:///\\S+/DCIM/CydaTec/IMG_\\d+.jpg type=image/jpeg", Run("item listViewSnHistory 1"));
		}

		/// <summary>Signs in as tw.dealer (Taiwan has the distributor check) and taps its tile.</summary>
		string OpenDistiCheck()
		{
			string tiles = SignIn("tw.dealer", 0);
			// The tile is the last layout_ id before the "Distributor check" label; if the label
			// is missing, IndexOf gives -1 and Substring throws.
			string tile = Regex.Matches(tiles.Substring(0, tiles.IndexOf("\"Distributor check\"")), @"LinearLayout (layout_\w+)").Last().Groups[1].Value;
			return Run("tap " + tile);
		}

		[Fact]
		public void DistributorCheckShowsTheDistributorOfAScannedOrTypedSerial()
		{
			Assert.Contains(NotInstalled.Replace("?\"", "?\" [Download]"), OpenDistiCheck());
			// Closes the dialog, installs the scanner and scans a PC serial.
			Run("back", "install " + Scanner, "tap ibScan", "result OK SCAN_RESULT=PC1200000050");
			Assert.Contains("tvResult \"Serial number: PC1200000050\\nProduct: PC\\nDistributor: Southern Cross Distribution",
				Run("tap btnDistiCheck", "wait 2.3"));
			// The trailing \n acts as Enter and runs the check from the keyboard.
			Assert.Contains("Distributor: Formosa Distribution\\nSold in: Taiwan\\nRegistered by au.dealer", Run("type etDistiCheck NB1200000010\\n", "wait 2.3"));
			// A slow query runs beside the UI thread: the screen answers meanwhile, from the button and the keyboard alike.
			Slow("/SnQuery/", 1500);
			// Button and keyboard must each return within 3000 ms while every /SnQuery/ answer
			// waits 1500 ms.
			Assert.InRange(Millis("tap btnDistiCheck", "wait 2.2"), 0, 3000);
			Assert.InRange(Millis("type etDistiCheck PC1200000050\\n", "wait 2.2"), 0, 3000);
			Assert.Contains("tvResult \"Serial number: PC1200000050", Run("wait 2"));
		}

		[Fact]
		public void DistributorCheckShowsUnknownSerialsIgnoresAnEmptyFieldAndNeedsTheNetwork()
		{
			OpenDistiCheck();
			// An unknown serial gets the not-found text.
			Assert.Contains("tvResult \"Serial number XX1299999999 was not found.\"", Run("back", "type etDistiCheck XX1299999999", "tap btnDistiCheck", "wait 2.3"));
			// An empty field with the button shows no progress bar.
			string screen = Run("type etDistiCheck ", "tap btnDistiCheck");
			Assert.DoesNotContain("ProgressBar", screen);
			// An empty field sent with Enter still ends on a not-found text, with no progress bar
			// left.
			screen = Run("type etDistiCheck \\n", "wait 2.3");
			Assert.Contains("was not found", screen);
			Assert.DoesNotContain("ProgressBar", screen);
			// Offline, the check shows only a toast.
			Assert.Contains("toast: No network connection. Please check your network settings.", Run("network off", "type etDistiCheck NB1200000001", "tap btnDistiCheck"));
		}
	}
}
