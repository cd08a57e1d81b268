using Xunit;

namespace CydaTec.Tests
{
	public class HomeAndProductTests : AppTest
	{
		[Fact]
		public void TilesOpenTheirFunctionAndBackBringsThemBack()
		{
			string screen = SignIn("tw.dealer", 0);
			Assert.Contains("txt_SerialNo \"e-Cash\"", screen);
			Assert.Contains("txt_MainCourse \"AGP\"", screen);
			Assert.Contains("txt_DistiQuery \"Distributor check\"", screen);
			Assert.Contains("txt_Bonus \"Deal registration\"", screen);
			// Back must land on the tile screen again with layout_Product still on it, not on an
			// empty screen.
			Assert.Contains("title: AGP", Run("tap layout_MainCourse"));
			screen = Run("back");
			Assert.Contains("title: My account", screen);
			Assert.Contains("layout_Product", screen);
		}

		/// <summary>
		/// Each row gives an account, its sign-in country, the tile texts that must appear and the
		/// tile ids that must not. One tile id can carry different texts: txt_SerialNo reads e-Cash
		/// for tw.dealer but e-Award for au.dealer.
		/// </summary>
		[Theory]
		[InlineData("jp.dealer", 2, new[] { "txt_AGP \"Deal registration\"" }, new[] { "layout_SerialNo", "layout_MainCourse", "layout_Bonus" })]
		[InlineData("au.dealer", 3, new[] { "txt_SerialNo \"e-Award\"", "txt_News \"Deal registration\"" }, new[] { "layout_DistiQuery", "layout_Bonus" })]
		public void TilesFollowTheAccountFlagsAndCountry(string user, int country, string[] shown, string[] hidden)
		{
			string screen = SignIn(user, country);
			foreach (string s in shown) Assert.Contains(s, screen);
			foreach (string s in hidden) Assert.DoesNotContain(s, screen);
			// Neither account gets the distributor-check tile under any id.
			Assert.DoesNotContain("Distributor check", screen);
		}

		[Fact]
		public void AnAccountWithoutAnAgpFlagGetsItsTilesWithoutAgp()
		{
			Server.Store.Accounts.Find(a => a.Id == "tw.dealer").Agp = null;
			string screen = SignIn("tw.dealer", 0);
			Assert.Contains("txt_News \"Distributor check\"", screen);
			Assert.DoesNotContain("\"AGP\"", screen);
		}

		[Fact]
		public void ProductTileWithoutNetworkReloadsTheTiles()
		{
			SignIn("au.dealer", 3);
			// With the network off, the product tile opens nothing; the app shows the toast and
			// returns to the tile screen.
			string screen = Run("network off", "tap layout_Product");
			Assert.Contains("toast: Please check your network settings.", screen);
			Assert.Contains("title: My account", screen);
			Assert.Contains("layout_Product", screen);
		}

		[Fact]
		public void ProductLinesLeadToProductsAndTheirSpecs()
		{
			SignIn("tw.dealer", 0);
			string screen = Run("tap layout_Product");
			Assert.Contains("productName \"Notebook\"", screen);
			// The list and the spec are fetched beside the UI thread: the screen answers while a slow one comes.
			Slow("/Product", 2000);
			// If the tap blocked for the whole 2000 ms reply before the 1.2 s wait ran, the run
			// would take about 3200 ms, well above the 2200 ms bound.
			Assert.InRange(Millis("item gridview 1", "wait 1.2"), 0, 2200);
			// The 2 s wait lets the delayed list arrive before its contents are checked.
			screen = Run("wait 2");
			Assert.Contains("subtitle: Desktop PC", screen);
			Assert.Contains("textViewProductName \"Mini PC M1\"", screen);
			Assert.InRange(Millis("item GridView 0", "wait 1.2"), 0, 2200);
			screen = Run("wait 2");
			Assert.Contains("title: Products | subtitle: Tower PC T5", screen);
			Assert.Contains("[0] ImageView specThumb src=http://api.example/img/product/tw-t5_300.png", screen);
			Assert.Contains("specName \"Storage\" | TextView specContent \"1 TB SSD\"", screen);
		}

		[Fact]
		public void ProductsWithoutNetworkSayWhy()
		{
			SignIn("tw.dealer", 0);
			// The first product's spec is opened while online, and then the network goes off. Each
			// later step meets the outage on a different screen, and each screen has its own toast
			// wording, which the asserts pin exactly.
			Run("tap layout_Product", "item gridview 0", "wait 1.2", "network off");
			Assert.Contains("toast: Search needs a network connection.", Run("search let_searchView nb"));
			string screen = Run("back", "item GridView 0");
			Assert.Contains("toast: No internet connection.", screen);
			// No spinner may stay on screen after the refused fetch.
			Assert.DoesNotContain("ProgressBar", screen);
			Assert.Contains("toast: No network connection.", Run("back", "back", "item gridview 0"));
		}

		[Fact]
		public void SearchListsMatchesThatOpenTheirSpec()
		{
			SignIn("tw.dealer", 0);
			// The search is fetched beside the UI thread: the screen answers while a slow one comes.
			Slow("/ProductSearch/", 2500);
			// If the search blocked for the 2500 ms reply before the 4.5 s wait ran, the run would
			// take at least 7000 ms, above the 5700 ms bound.
			Assert.InRange(Millis("tap layout_Product", "search menu_search nb", "wait 4.5"), 0, 5700);
			string screen = Run("wait 2.5");
			Server.Log = null;
			Assert.Contains("ProductSearchItem \"NB 14 Lite\"", screen);
			Assert.Contains("ProductSearchItem \"NB 15 Pro\"", screen);
			screen = Run("item listView 1", "wait 1.2");
			Assert.Contains("subtitle: NB 15 Pro", screen);
			Assert.Contains("specContent \"Octa-core 3.1 GHz\"", screen);
			Assert.Contains("txNoData \"No product matches your search.\"", Run("search action_search tablet", "wait 4.5"));
		}
	}
}
