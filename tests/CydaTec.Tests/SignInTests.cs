using Xunit;

namespace CydaTec.Tests
{
	public class SignInTests : AppTest
	{
		[Fact]
		public void SignInWithASeededAccountShowsTheHomeTiles()
		{
			Assert.Contains("activity: MainActivity", Run("launch"));
			string screen = SignIn("tw.dealer", 0);
			Assert.Contains("activity: MainLogonActivity", screen);
			Assert.Contains("layout_Product", screen);
		}
	}
}
