/*
 * Covers the support form, the deal registration portal, the AGP figures and the About screen,
 * each reached from the tiles after SignIn. The tests check the screen text from Run and the
 * requests the server stored in Server.Store. Turning the network off before a tap checks each
 * screen's offline toast and that nothing is sent or opened.
 */
using System.Linq;
using Xunit;

namespace CydaTec.Tests
{
	public class SupportDealAgpAboutTests : AppTest
	{
		[Fact]
		public void SupportRequestIsSentAndConfirmed()
		{
			SignIn("tw.dealer", 0);
			string form = Run("tap layout_Support");
			// The type spinner starts on Product question; row 1 is stored below as Order and
			// delivery.
			Assert.Contains("Spinner spType \"Product question\"", form);
			Assert.Contains("Button btnSendSpt", form);
			Run("item spType 1", "type txtSubject Printer jams", "type txtMessage The tray jams.");
			// Sending asks for confirmation first.
			Assert.Contains("dialog: \"Send this support request?\"", Run("tap btnSendSpt"));
			string sent = Run("dialog OK");
			Assert.Contains("activity: SupportSendActivity", sent);
			Assert.Contains("TextView subject \"Printer jams\"", sent);
			Assert.Contains("TextView content \"The tray jams.\"", sent);
			var request = Assert.Single(Server.Store.SupportRequests);
			// The server stored one request with the account, the chosen type and the subject.
			Assert.Equal(("tw.dealer", "Order and delivery", "Printer jams"), (request.Account, request.Type, request.Subject));
			// The home menu returns to the tiles.
			Assert.Contains("layout_Support", Run("menu home"));
		}

		[Fact]
		public void SupportSendsNothingOnCancelOrOffline()
		{
			SignIn("tw.dealer", 0);
			Run("tap layout_Support", "type txtSubject Printer jams", "tap btnSendSpt");
			// Cancel leaves the form on screen.
			Assert.Contains("Button btnSendSpt", Run("dialog Cancel"));
			Run("network off");
			// Offline, Send only shows a toast; neither case stores a request.
			Assert.Contains("toast: No network connection.", Run("tap btnSendSpt"));
			Assert.Empty(Server.Store.SupportRequests);
		}

		[Fact]
		public void OutsideTaiwanSupportHasNoSendAndThereIsNoAgpTile()
		{
			// au.dealer signs in with country row 3.
			string tiles = SignIn("au.dealer", 3);
			Assert.DoesNotContain("\"AGP\"", tiles);
			// For this account layout_MainCourse opens a support form with a message field but no
			// send button.
			string form = Run("tap layout_MainCourse");
			Assert.Contains("EditText txtMessage", form);
			Assert.DoesNotContain("btnSendSpt", form);
		}

		[Fact]
		public void DealRegistrationLoadsThePortalWithTheSessionKey()
		{
			SignIn("tw.dealer", 0);
			// The only session after sign-in; its key must appear in the portal URL.
			string key = Server.Store.Sessions.Keys.Single();
			string page = Run("tap layout_Bonus");
			Assert.Contains("dealRegistration.do?action=registerDeal&menuNo=4&ap=dr&form=RegisterDealForm&session_guid=" + key, page);
			Assert.Contains("Welcome, Formosa Computer Trading (tw.dealer)", page);
		}

		[Fact]
		public void DealRegistrationShowsThePortalsAlertAndWarnsOffline()
		{
			SignIn("tw.dealer", 0);
			// A superseded session makes the portal answer with an expiry alert, shown as a
			// dialog.
			Server.Store.Sessions.Values.Single().Superseded = true;
			Assert.Contains("dialog: \"Your session has expired. Please log in to the app again.\" [OK]", Run("tap layout_Bonus"));
			Run("dialog OK", "back", "network off");
			string screen = Run("tap layout_Bonus");
			Assert.Contains("toast: No network connection.", screen);
			// Offline, the page loads no URL at all.
			Assert.Contains("url=(none)", screen);
		}

		[Fact]
		public void AgpShowsOneTabPerProductWithItsFigures()
		{
			SignIn("tw.dealer", 0);
			string nb = Run("tap layout_MainCourse");
			// The NB tab is selected first, marked with *.
			Assert.Contains("tabs: [0] NB * | [1] PC", nb);
			Assert.Contains("targetValue \"10 units\"", nb);
			Assert.Contains("potentialRebateValue \"USD 300\"", nb);
			// Tab 1 switches to the PC figures.
			string pc = Run("item indicator 1");
			Assert.Contains("targetValue \"5 units\"", pc);
			Assert.Contains("hitRateValue \"0%\"", pc);
		}

		[Fact]
		public void AboutUsShowsTheVersionAndOpensTheLinksOnlyOnline()
		{
			SignIn("tw.dealer", 0);
			// This is the version the store-version tests compare against.
			Assert.Contains("textVersion \"2.3.1\"", Run("tap layout_AboutUs"));
			Assert.Contains("outside: browser android.intent.action.VIEW http://www.example.com/terms", Run("tap textSoftwareTermOfUse"));
			Run("back", "network off");
			string screen = Run("tap textPrivacyPolicy");
			// Offline, the link only shows a toast and opens nothing outside the app.
			Assert.Contains("toast: The network is unavailable.", screen);
			Assert.DoesNotContain("outside:", screen);
		}

		[Fact]
		public void AboutFromTheMenuSwitchesAccountAndQuits()
		{
			SignIn("tw.dealer", 0);
			string about = Run("tap layout_Product", "item gridview 0", "menu let_about");
			Assert.Contains("activity: AboutActivity", about);
			Assert.Contains("textVersion \"2.3.1\"", about);
			Assert.Contains("outside: browser android.intent.action.VIEW http://www.example.com/privacy", Run("tap textPrivacyPolicy"));
			Run("back");
			// Switch account signs out to the sign-in screen.
			Assert.Contains("activity: MainActivity", Run("menu menu_switchAccount"));
			Assert.DoesNotContain("UserSessionKey", Prefs());

			SignIn("tw.dealer", 0);
			Run("tap layout_Product", "item gridview 0", "menu let_about");
			// Quit ends the process signed out, and the next launch starts at sign-in.
			Assert.Contains("app: not running", Run("menu menu_quit"));
			Assert.DoesNotContain("UserSessionKey", Prefs());
			Assert.Contains("activity: MainActivity", Run("launch"));
		}
	}
}
