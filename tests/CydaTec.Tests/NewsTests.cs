/*
 * Drives the app's news screens with AppTest's commands and checks the screen text, the log and
 * the notifications against the articles in Server.Store.News. Each test signs in, then passes
 * commands to Run and searches the text it returns. Push builds the command that delivers a push
 * message naming an article by Guid and title. Count tallies log lines, which lets the refresh
 * tests tell how often each article's content was fetched. Several tests edit the store before or
 * between Run calls, so that order decides what the app fetches.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Article = StandIn.Server.NewsItem;
using Xunit;

namespace CydaTec.Tests
{
	public class NewsTests : AppTest
	{
		/// <summary>
		/// Title line of the article that list row 1 and Push with Server.Store.News[1] open, with
		/// its inner quotes written as the screen prints them.
		/// </summary>
		const string SpringTitle = "newsTitle \"Dealer's \"Spring Promotion\" starts now\"";

		/// <summary>
		/// The extras are a JSON object with MsgType, the article's Guid and its title; quotes in
		/// the title are backslash-escaped so the JSON stays well formed, e.g. Say "hi" becomes Say
		/// \"hi\".
		/// </summary>
		static string Push(string tag, string alert, string type, Article n) =>
			"push " + tag + " " + alert + " {\"MsgType\":\"" + type + "\",\"Guid\":\"" + n.Guid + "\",\"OrgTitle\":\"" + n.Title.Replace("\"", "\\\"") + "\"}";

		/// <summary>
		/// Regex.Escape makes dots, parentheses or hyphens in a Guid or message match literally;
		/// the count is of non-overlapping matches.
		/// </summary>
		static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

		[Fact]
		public void NewsListOpensArticlesAndFlingsTurnThem()
		{
			SignIn("tw.dealer", 0);
			// Three rows are the TW articles in the store at start; ALongNewsListComesWhole adds
			// 400 to reach 403.
			Assert.Contains("lstItems (3 rows)", Run("tap layout_News"));
			// The wait lets the article content load before the screen is read.
			string screen = Run("item lstItems 1", "wait 0.8");
			Assert.Contains(SpringTitle, screen);
			Assert.Contains("It's back: the \"Spring Promotion\"", screen);
			// A left fling turns to the article of the next row, and the right fling below turns
			// back.
			Assert.Contains("newsTitle \"New NB 15 Pro line-up\"", Run("fling left", "wait 0.8"));
			screen = Run("fling right", "wait 0.8");
			Assert.Contains(SpringTitle, screen);
			Assert.Contains("It's back: the \"Spring Promotion\"", screen);
		}

		[Fact]
		public void NewsWithoutNetworkShowsTheNotConnectedToast()
		{
			SignIn("tw.dealer", 0);
			// The network goes off before the tap, so the list request cannot reach the server.
			string screen = Run("network off", "tap layout_News");
			Assert.Contains("toast: Cannot connect: the network is off.", screen);
			// The screen shows zero rows, though sign-in had cached the news locally.
			Assert.Contains("lstItems (0 rows)", screen);
		}

		[Fact]
		public void ChinaNewsOpenAsWebPagesAndFlingsTurnThem()
		{
			SignIn("cn.dealer", 1);
			// cn keeps store order, so cn[0] and cn[1] line up with list rows 0 and 1 as the
			// asserts below expect.
			var cn = Server.Store.News.Where(n => n.Cc.Contains("CN")).ToList();
			// For this account the Support tile leads to the news list; two rows are the two CN
			// articles.
			Assert.Contains("lstItems (2 rows)", Run("tap layout_Support"));
			// The article opens as a web page named after its Guid; the longer wait covers the
			// page load.
			Assert.Contains("url=http://api.example/news/" + cn[1].Guid + ".html", Run("item lstItems 1", "wait 1.3"));
			Assert.Contains("url=http://api.example/news/" + cn[0].Guid + ".html", Run("fling right", "wait 1.3"));
			Assert.Contains("D/NewsService: NewsService Started", Run("log"));
		}

		[Fact]
		public void ALongNewsListComesWhole()
		{
			// A fixed seed gives the same generated titles on every run.
			var rnd = new Random(8);
			for (int i = 0; i < 400; i++)
				Server.Store.News.Add(new Article { Guid = Guid.NewGuid().ToString(), Title = "Notice " + rnd.NextInt64().ToString("x"),
					Created = "2000-01-01 00:00:00", Modified = "null", Body = "<p>x</p>", Cc = new() { "TW" } });
			// The articles are added before sign-in, so the first news fetch already has them all.
			SignIn("tw.dealer", 0);
			Assert.Contains("lstItems (403 rows)", Run("tap layout_News"));
		}

		[Fact]
		public void OpeningANewsPushShowsItsArticle()
		{
			SignIn("tw.dealer", 0);
			// Opens notification 0 once the push has arrived; the wait lets the article load.
			string screen = Run(Push("TW", "Spring is back", "NEWS", Server.Store.News[1]), "open 0", "wait 0.8");
			Assert.Contains("activity: NewsContentActivity", screen);
			Assert.Contains(SpringTitle, screen);
			Assert.Contains("It's back", screen);
			// The Click event's label is the push's alert text, not the article title.
			Assert.Contains("GA hit: &tid=UA-XXXXXXXX-2 &uid=tw.dealer &t=event &ec=Push &ea=Click &el=Spring is back", Run("log"));

			// The next news push, opened while this article is shown, shows its own.
			Assert.Contains("newsTitle \"New NB 15 Pro line-up\"", Run(Push("TW", "New line-up", "NEWS", Server.Store.News[2]), "open 0", "wait 0.8"));
		}

		[Fact]
		public void OtherPushTypesOpenNothingAndAGoneSessionOrASignedOutPhoneOpensSignIn()
		{
			SignIn("tw.dealer", 0);
			// A MsgType other than NEWS leaves the tiles screen in place.
			Assert.Contains("activity: MainLogonActivity", Run(Push("TW", "Promo", "Promo", Server.Store.News[0]), "open 0"));
			Assert.Contains("activity: MainLogonActivity", Run("push TW Without extras {}", "open 0"));

			// Marking every session superseded makes the server reject the phone's current one.
			foreach (var s in Server.Store.Sessions.Values) s.Superseded = true;
			Assert.Contains("activity: MainActivity", Run(Push("TW", "China news", "news", Server.Store.News[3]), "open 0", "wait 0.8"));

			// A fresh sign-in gives a valid session again for the signed-out case.
			SignIn("tw.dealer", 0);
			Run("tap layout_News", "item lstItems 0", "menu action_exit");
			// TW_PC is one of the tags set at sign-in, so this push is delivered to the signed-out
			// phone.
			Assert.Contains("activity: MainActivity", Run(Push("TW_PC", "Signed out", "NEWS", Server.Store.News[0]), "open 0"));
		}

		[Fact]
		public void APushToTheAccountsTagIsReceivedAndLogged()
		{
			SignIn("tw.dealer", 0);
			// AU is not among this phone's tags, so nothing about this push reaches the log.
			Assert.Contains("push: not delivered (this phone has no tag AU)", Run(Push("AU", "For Australia", "NEWS", Server.Store.News[0])));
			// The single notification comes from the TW_NB push.
			Assert.Contains("notifications: 1", Run(Push("TW_NB", "New NB line-up", "NEWS", Server.Store.News[2])));
			Assert.Contains("[0] CydaTec: New NB line-up", Run("notifications"));
			string log = Run("log");
			Assert.Contains("I/JPBroadcastReceiver: New NB line-up", log);
			// Receiving logs a Receive event, where opening logged a Click.
			Assert.Contains("GA hit: &tid=UA-XXXXXXXX-2 &uid=tw.dealer &t=event &ec=Push &ea=Receive &el=New NB line-up", log);
			Assert.DoesNotContain("For Australia", log);
		}

		[Fact]
		public void ARefreshThatFailsLeavesItsArticlesToTheNextOne()
		{
			var news = Server.Store.News;
			// During sign-in, article 2's Modified holds a value that is not a date; the test
			// expects the sign-in refresh to fail on it.
			news[2].Modified = "soon";
			SignIn("tw.dealer", 0);
			// Restored before the relaunch, so the next refresh can succeed.
			news[2].Modified = "null";
			Run("back", "launch", "wait 1");
			// One content update for News[0] over both refreshes: the relaunch fetched what the
			// failed one left.
			Assert.Equal(1, Count(Run("log"), "News Content Update - " + news[0].Guid));
		}

		[Fact]
		public void NewsRefreshFetchesTheArticlesModifiedSinceTheLastRefresh()
		{
			SignIn("tw.dealer", 0);
			// The relaunch runs the first refresh after sign-in; it fetches News[0] once.
			Run("back", "launch", "wait 1");
			var news = Server.Store.News;
			Assert.Equal(1, Count(Run("log"), "News Content Update - " + news[0].Guid));
			news[2].Body = "<p>Now it's in stock</p>";
			// A Modified time of now puts News[2] past the last refresh, so the next one must
			// fetch it again.
			news[2].Modified = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			// The inserted article's Modified is "null", like the others.
			news.Insert(3, new Article { Guid = Guid.NewGuid().ToString(), Title = "Partner corner", Created = "2024-04-01 09:00:00",
				Modified = "null", Body = "<p>The partner's corner opens</p>", Cc = new() { "TW" } });

			// Opening the list refreshes; row 1 still shows the unchanged article.
			string screen = Run("tap layout_News", "item lstItems 1", "wait 0.8");
			Assert.Contains(SpringTitle, screen);
			Assert.Contains("It's back", screen);
			Assert.Contains("Now it's in stock", Run("back", "item lstItems 2", "wait 0.8"));
			// Row 3, the inserted article, is opened twice and shows its body.
			Assert.Contains("The partner's corner opens", Run("back", "item lstItems 3", "wait 0.8", "back", "item lstItems 3", "wait 0.8"));
			string log = Run("log");
			// News[0] stays at one update; News[2] has two, one per refresh that found it changed;
			// the inserted article has none, although its body is shown.
			Assert.Equal(1, Count(log, "News Content Update - " + news[0].Guid));
			Assert.Equal(2, Count(log, "News Content Update - " + news[2].Guid));
			Assert.Equal(0, Count(log, "News Content Update - " + news[3].Guid));
		}
	}
}
