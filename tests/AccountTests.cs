using Xunit;

namespace Selbevio.Tests
{
	public class AccountTests
	{
		[Fact]
		public void SignInShowsTheServiceErrorThenOpensTheSpringboard ()
		{
			using var app = new App ();
			var screen = app.SignIn (password: "wrong");
			Assert.Contains ("dialog \"Login failed\"", screen);
			Assert.Contains ("activity SignInActivity", screen);

			app.Run ("dialog positive");
			Assert.Contains ("activity SpringboardActivity", app.SignIn ());
		}

		[Fact]
		public void SignOutFromTheMenuLandsOnSignInWithTheReason ()
		{
			using var app = new App ();
			app.SignIn ();
			var screen = app.Run ("menu", "menu deauthL");
			Assert.Contains ("activity SignInActivity", screen);
			Assert.Contains ("Your authentication has expired, please log in again.", screen);
		}
	}
}
