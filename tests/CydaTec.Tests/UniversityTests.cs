/*
 * Tests the course catalogue that UniversityService refreshes in the background and the course
 * pages opened from it. Inserts polls the log until the refresh has logged enough course inserts,
 * so lists are read only after the cache is filled. Courses combines sign-in, that wait and
 * opening the courses screen. Tests change the course types and courses in Server.Store between
 * launches, make endpoints fail with Fails, record them through Server.Log, or edit the local
 * University table, then check what the cached list and the opened pages show.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace CydaTec.Tests
{
	public class UniversityTests : AppTest
	{
		/// <summary>Lets UniversityService's refresh (a timer thread) log its n-th course insert since the phone started.</summary>
		void Inserts(int n)
		{
			// Polls up to 50 times at 0.1 s, about 5 s, then returns even if fewer than n inserts
			// were logged; the count spans every launch since the phone started, so a relaunch
			// waits for a higher n.
			for (int i = 0; i < 50 && Regex.Matches(Run("log"), "University Course Insert").Count < n; i++) Run("wait 0.1");
		}

		string Courses(string user, int country)
		{
			SignIn(user, country);
			// The three inserts are the three courses the list shows.
			Inserts(3);
			return Run("tap layout_AGP", "wait 2");
		}

		[Fact]
		public void LaunchAfterASavedSignInRefreshesTheCatalogue()
		{
			SignIn("tw.dealer", 0);
			Inserts(3);
			// The removed type and its courses, and the renamed course, must show after the
			// relaunch's refresh.
			Server.Store.CourseTypes.RemoveAll(t => t.Id == "4");
			Server.Store.Courses.RemoveAll(c => c.Type == 4);
			Server.Store.Courses[0].Title = "Notebook basics, 2nd edition";
			Run("back", "launch");
			// 5 is the 3 earlier inserts plus the 2 courses left.
			Inserts(5);
			string screen = Run("tap layout_AGP", "wait 2");
			// The newline after NOTEBOOK shows it is the last tab.
			Assert.Contains("tabs: [0] ALL * | [1] NOTEBOOK\n", screen);
			Assert.Contains("(2 rows)", screen);
			Assert.Contains("\"Notebook basics, 2nd edition\"", screen);

			// A refresh whose course list fails keeps the courses stored.
			Fails("/CourseList/");
			Run("back", "back", "launch", "wait 1");
			Assert.Contains("(2 rows)", Run("tap layout_AGP", "wait 2"));
		}

		[Fact]
		public void BrowsingListsTheCachedCoursesOfEachLineNewestFirst()
		{
			string all = Courses("tw.dealer", 0);
			Assert.Contains("tabs: [0] ALL * | [1] NOTEBOOK | [2] DESKTOP PC", all);
			// Newest first by effective date; row 1 shows credits but no points, and row 2 shows
			// both.
			Assert.Matches("\\[0\\][^\\n]*\"NB 15 Pro deep dive\" \\| TextView effectiveDate \"2024/04/05\" \\| TextView level \"Advanced\"[^\\n]*point \"5\"\\n"
				+ " *\\[1\\][^\\n]*\"Selling desktop PCs\"[^\\n]*credits \"1\"\\n *\\[2\\][^\\n]*\"Notebook basics for partners\"[^\\n]*point \"10\"[^\\n]*credits \"2\"", all);
			Assert.DoesNotContain("Points", Regex.Match(all, "\\[1\\].*").Value);
			// Course images load from the server's image path.
			Assert.Matches(@"\[0\] ImageView image src=http://api.example/img/course/\d+\.png \[1x1\] \|", all);
			string notebook = Run("item indicator 1");
			// The NOTEBOOK tab keeps only its two courses.
			Assert.Contains("(2 rows)", notebook);
			Assert.DoesNotContain("Selling desktop PCs", notebook);
			Assert.Contains("(1 rows)", Run("item indicator 2"));

			// Offline, the three cached rows still show, but opening one only shows a toast.
			string offline = Run("back", "network off", "tap layout_AGP", "wait 2", "item OpenCourseList 0");
			Assert.Contains("(3 rows)", offline);
			Assert.Contains("toast: No network connection", offline);
			Assert.DoesNotContain("activity: UniversityCourseContentActivity", offline);
		}

		[Fact]
		public void WithNoProductLinesTheCoursesScreenSaysSo()
		{
			// With no course types, the screen shows an empty message in place of the pager.
			Server.Store.CourseTypes.Clear();
			SignIn("tw.dealer", 0);
			string screen = Run("tap layout_AGP", "wait 2");
			Assert.Contains("TextView textEmpty \"No courses yet.\"", screen);
			Assert.DoesNotContain("viewPager", screen);
		}

		[Fact]
		public void OpeningACourseShowsItAndOpensItsMaterialVideoAndTest()
		{
			Courses("tw.dealer", 0);
			// The live session's key, which the material links carry.
			string key = Server.Store.Sessions.Values.Single(s => s.Account.Id == "tw.dealer" && !s.Superseded).Key;
			string course = Run("item OpenCourseList 2");
			Assert.Contains("activity: UniversityCourseContentActivity", course);
			Assert.Matches("TextView Title \"Notebook basics for partners\"\\nTextView effectiveDate \"2024/02/01\"\\n"
				+ "TextView content \"What every partner should know about the notebook range.\"\\nTextView level \"Basic\"\\n"
				+ "LinearLayout Points\\n.*\\n  TextView point \"10\"\\nLinearLayout Credits\\n.*\\n  TextView credits \"2\"", course);
			Assert.Equal(2, Regex.Matches(course, "Download material").Count);
			// The appended newline makes the Contains below check that the URL ends right after
			// the session key.
			string material = Run("item linearLayout2 1") + "\n";
			Assert.Contains("outside: browser android.intent.action.VIEW https://", material);
			Assert.Contains("/materials/get.aspx?f=nb-price-list.pdf&sessionKey=" + key + "\n", material);
			Assert.Contains("VIEW https://video.example/watch?v=course101", Run("back", "tap video_content"));
			Assert.Contains("VIEW https://university.example/test.aspx?course=101\n", Run("back", "tap test_content") + "\n");

			// A course without points shows no Points block, no video and one material.
			string noPoints = Run("back", "back", "item OpenCourseList 1");
			Assert.Contains("TextView Title \"Selling desktop PCs\"", noPoints);
			Assert.DoesNotContain("Points", noPoints);
			Assert.DoesNotContain("video_content", noPoints);
			Assert.Single(Regex.Matches(noPoints, "Download material"));

			Run("network off");
			// Offline, a material tap shows a toast and stays on the course page.
			string offline = Run("item linearLayout2 0");
			Assert.Contains("activity: UniversityCourseContentActivity", offline);
			Assert.Contains("toast: No network connection", offline);

			// A course no longer in the cache (a refresh dropped it after the list was shown): its page closes.
			Rows("DELETE FROM University WHERE ID = 101");
			Assert.Contains("activity: MainLogonActivity", Run("network on", "back", "item OpenCourseList 2"));
			// The closed page did not crash the app.
			Assert.DoesNotContain("FATAL", Run("log"));
		}

		[Fact]
		public void AChinaAccountUsesTheAccEndpointsAndItsPKey()
		{
			// A concurrent queue, because server requests may be logged from other threads while
			// the test reads it.
			var calls = new ConcurrentQueue<string>();
			Server.Log = calls.Enqueue;
			try
			{
				string all = Courses("cn.dealer", 1);
				// Accounts in China use the Acc endpoints with a pkey and never the plain course
				// list.
				Assert.Contains(calls, c => c.Contains("/CourseTypeListAcc/?sessionKey="));
				Assert.Contains(calls, c => c.Contains("/CourseListAcc/?pkey=PKCN0001"));
				Assert.DoesNotContain(calls, c => c.Contains("/CourseList/"));
				Assert.Contains("(3 rows)", all);
				string notebook = Run("item indicator 1");
				Assert.Contains("(2 rows)", notebook);
				Assert.DoesNotContain("Selling desktop PCs", notebook);

				// The description changes after caching, so the page shows text fetched when the
				// course opens.
				Server.Store.Courses.Single(c => c.Id == 101).Description = "Now with the 2024 range.";
				string course = Run("item OpenCourseList 1");
				Assert.Contains(calls, c => c.Contains("/CourseContentAcc/?pkey=PKCN0001&id=101"));
				Assert.Contains("TextView content \"Now with the 2024 range.\"", course);
				Assert.Equal(2, Regex.Matches(course, "Download material").Count);
				Run("tap test_content", "back");
				// The test link gets the pkey as a query parameter; the appended newline pins the
				// end of the URL.
				Assert.Contains("VIEW https://university.example/test.aspx?course=101&pkey=PKCN0001\n", Run("tap test_content") + "\n");

				// Without a test link the test button opens nothing.
				Server.Store.Courses.Single(c => c.Id == 101).Test = null;
				Assert.Contains("activity: UniversityCourseContentActivity", Run("back", "back", "item OpenCourseList 1", "tap test_content"));

				// A course gone from the server since the list was cached: its page closes.
				Server.Store.Courses.RemoveAll(c => c.Id == 101);
				Assert.Contains("activity: MainLogonActivity", Run("back", "item OpenCourseList 1"));
				Assert.DoesNotContain("FATAL", Run("log"));
			}
			finally { Server.Log = null; }
		}
	}
}
