/*
 * Checks sign-in state across launch, sign-in, sign-out and exit, and checks the update prompt and
 * the analytics hits, by reading the preferences, the local database and the log. SignedIn looks
 * for any of three sign-in keys in the preferences, so a signed-out phone must lack all three. Hit
 * looks for one GA hit line that carries every given field, each matched as a regular expression
 * after a space. Tests change Server.Store or Server.StoreVersion between Run calls to change the
 * answer the next launch gets.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace CydaTec.Tests
{
	/// <summary>Launch, sign in, sign out, exit, the update prompt and the analytics hits.</summary>
	public class SessionTests : AppTest
	{
		static bool SignedIn(string prefs) => new[] { "UserSessionKey", "Country", "PasswordEncryption" }.Any(k => prefs.Contains("name=\"" + k + "\""));

		/// <summary>True when one analytics hit in the log has all the fields (regular expressions).</summary>
		bool Hit(params string[] fields) => Run("log").Split('\n').Any(l => l.StartsWith("GA hit:") && fields.All(f => Regex.IsMatch(l, " " + f)));

		[Fact]
		public void LaunchWithASavedSignInOpensTheTilesWithTheNewsCachedAndThePushTagsSet()
		{
			SignIn("tw.dealer", 0);
			// Sign-in caches every TW-tagged article in the News table.
			Assert.Equal(Server.Store.News.Count(n => n.Cc.Contains("TW")), Rows("SELECT GUID FROM News").Length);
			// quit then launch reuses the saved sign-in and goes straight to the tiles.
			Assert.Contains("activity: MainLogonActivity", Run("quit", "launch", "wait 1"));
			string log = Run("log");
			// The tags here are the ones NewsTests sends pushes to.
			Assert.Contains("I/JPush: tags set: TW_NB,TW_PC,TW", log);
			Assert.Contains("D/UniversityService: UniversityService Started", log);
			Assert.Contains("D/NewsService: NewsService Started", log);
		}

		[Fact]
		public void ChinaSignInCachesItsNewsPagesAndTagsThePhoneCN()
		{
			SignIn("cn.dealer", 1);
			Assert.Equal(Server.Store.News.Count(n => n.Cc.Contains("CN")), Rows("SELECT GUID FROM News").Length);
			Assert.Contains("I/JPush: tags set: CN", Run("log"));
		}

		[Fact]
		public void LaunchGoesToTheSignInScreenWhenTheServerRefusesTheSavedSignInOrTheNetworkIsOff()
		{
			SignIn("tw.dealer", 0);
			// Changing the stored password makes the server refuse the saved sign-in at the next
			// launch.
			Server.Store.Accounts.Find(a => a.Id == "tw.dealer").Password = "changed";
			Assert.Contains("activity: MainActivity", Run("quit", "launch"));
			// An offline launch also ends on sign-in, with a toast.
			string screen = Run("quit", "network off", "launch");
			Assert.Contains("activity: MainActivity", screen);
			Assert.Contains("toast: No network connection", screen);
		}

		[Fact]
		public void ANewerStoreVersionAsksForTheUpdateWhoseButtonOpensTheStore()
		{
			SignIn("tw.dealer", 0);
			// 2.3.2 is above the 2.3.1 that About shows, so launch asks for the update.
			Server.StoreVersion = "2.3.2";
			Assert.Contains("dialog: \"A new version", Run("quit", "launch"));
			Assert.Contains("outside: store", Run("dialog Update"));
			// The Update button logs a Splash click event labelled AppUpdate.
			Assert.True(Hit("&uid=tw.dealer", "&t=event", "&ec=Splash", "&ea=Click", "&el=AppUpdate"));
		}

		[Fact]
		public void AnOlderStoreVersionLetsTheLaunchGoOn()
		{
			// 2.2.9 is below 2.3.1, so there is no prompt; with nothing saved, launch stops at
			// sign-in.
			Server.StoreVersion = "2.2.9";
			Assert.Contains("activity: MainActivity", Run("launch"));
		}

		[Fact]
		public void WrongPasswordShowsTheServersMessageThenTheRightOneIsSavedForTheNextLaunch()
		{
			string screen = SignIn("tw.dealer", 0, "wrong");
			Assert.Contains("activity: MainActivity", screen);
			Assert.Contains("TextView login_state \"Wrong password\"", screen);
			Assert.Contains("activity: MainLogonActivity", Run("type fieldUserPw pass123", "tap buttonLogin"));
			string prefs = Prefs();
			Assert.Contains("<string name=\"UserName\">tw.dealer</string>", prefs);
			Assert.Contains("<string name=\"Country\">Taiwan</string>", prefs);
			// Sign-in also stored the user name, the country name and the version code.
			Assert.Contains("<int name=\"VersionCode\" value=\"23\" />", prefs);
			Assert.Contains("activity: MainLogonActivity", Run("quit", "launch", "wait 1"));
		}

		[Fact]
		public void ProductListSignInChecksOncePerTapAndSignsInAnotherUserForTheNextLaunch()
		{
			SignIn("tw.dealer", 0);
			// Signed out on a course page (Change user keeps the screens behind it), back to the product lines: a new product list offers Sign in.
			Run("tap layout_AGP", "wait 2.2", "item OpenCourseList 0", "menu Action_Change_User", "back", "back", "tap layout_Product", "item gridview 0");
			// let_Login is tapped twice before the failed sign-in as au.dealer with country row 3.
			string screen = Run("menu let_Login", "menu let_Login", "item spinnerCountry 3", "type fieldUserName au.dealer", "type fieldUserPw wrong", "tap buttonLogin", "wait 1.2");
			// The failure text puts a fixed prefix before the server's message.
			Assert.Contains("login_state \"登入失敗: Wrong password\"", screen);
			// Exactly one vibrate line, though let_Login was tapped twice.
			Assert.Single(Run("log").Split('\n'), l => l.StartsWith("vibrate"));
			screen = Run("type fieldUserPw pass123", "tap buttonLogin", "wait 1.2");
			// Success offers Sign out in the menu and clears the failure text.
			Assert.Contains("let_logout \"Sign out\"", screen);
			Assert.DoesNotContain("登入失敗", screen);
			Assert.Contains("activity: MainLogonActivity", Run("quit", "launch", "wait 1"));
			// The country code of the new user replaced the one saved before.
			Assert.Contains("<string name=\"CountryCode\">AU</string>", Prefs());
		}

		[Theory]
		[InlineData("item gridview 0;menu let_logout", true)]
		[InlineData("search menu_search NB;menu let_logout", true)]
		[InlineData("item gridview 0;wait 1.2;item GridView 0;menu action_logout", true)]
		[InlineData("item gridview 0;menu let_about;menu menu_switchAccount", true)]
		[InlineData("back;tap layout_News;item lstItems 0;menu action_logout", true)]
		[InlineData("back;tap layout_AGP;wait 2.2;item OpenCourseList 0;menu Action_Change_User", false)]
		public void SignOutShowsTheSignInScreenAndTheNextLaunchStaysThere(string commands, bool clearsTheScreensBehind)
		{
			SignIn("tw.dealer", 0);
			Run("tap layout_Product");
			// Each command list ends on the sign-in screen.
			Assert.Contains("activity: MainActivity", Run(commands.Split(';')));
			Assert.False(SignedIn(Prefs()));
			// Back from sign-in finds nothing behind it, except after Change user, which keeps the
			// course screens.
			if (clearsTheScreensBehind) Assert.Contains("no activity on screen", Run("back"));
			Assert.Contains("activity: MainActivity", Run("quit", "launch"));
		}

		[Theory]
		[InlineData("item gridview 0;menu let_exit")]
		[InlineData("search menu_search NB;menu let_exit")]
		[InlineData("item gridview 0;wait 1.2;item GridView 0;menu action_exit")]
		[InlineData("item gridview 0;menu let_about;menu menu_quit")]
		[InlineData("back;tap layout_News;item lstItems 0;menu action_exit")]
		[InlineData("back;tap layout_AGP;wait 2.2;item OpenCourseList 0;menu Action_Logout")]
		public void ExitEndsTheAppSignedOutAndLaunchStartsAtTheSignInScreen(string commands)
		{
			SignIn("tw.dealer", 0);
			Run("tap layout_Product");
			// Every exit path ends the process as well as signing out.
			Assert.Contains("app: not running (closed by Process.KillProcess)", Run(commands.Split(';')));
			Assert.False(SignedIn(Prefs()));
			Assert.Contains("activity: MainActivity", Run("launch"));
		}

		[Fact]
		public void AnalyticsHitsCarryTheUserName()
		{
			SignIn("tw.dealer", 0);
			// Visits deal registration and a product line, signs out, then signs in offline so
			// that an exception hit is logged.
			Run("tap layout_Bonus", "back", "tap layout_Product", "item gridview 0", "menu let_logout", "network off", "tap buttonLogin");
			// The screen name must end in Products followed by a space.
			Assert.True(Hit("&uid=tw.dealer", @"&cd=\w+Products ", "&t=screenview"));
			Assert.True(Hit("&uid=tw.dealer", "&cd=DealRegistration", "&t=screenview"));
			Assert.True(Hit("&uid=tw.dealer", "&t=event", @"&ec=\w+Products ", "&el=Notebook"));
			Assert.True(Hit("&uid=tw.dealer", "&t=timing", @"&utc=\w+Products ", "&utv=Load"));
			// The offline sign-in logs an exception hit naming the AccountCheck endpoint.
			Assert.True(Hit("&uid=tw.dealer", "&t=exception", "&exd=WebApi/AccountCheck/"));
		}
	}
}
