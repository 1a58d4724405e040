using Xunit;

namespace Selbevio.Tests
{
	public class AccountTests
	{
		[Fact]
		public void SignInShowsTheServiceErrorThenOpensTheSpringboard ()
		{
			using var app = new App ();
			// A wrong password makes the service refuse the sign-in, so the failure shows as a
			// dialog while the sign-in activity stays in front.
			var screen = app.SignIn (password: "wrong");
			Assert.Contains ("dialog \"Login failed\"", screen);
			Assert.Contains ("activity SignInActivity", screen);

			// Dismissing the dialog leaves the form usable, so signing in again with the default,
			// correct password reaches the springboard.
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
	
		[Fact]
		public void SessionEndedByTheServiceSignsOutWithTheReason ()
		{
			using var app = new App ();
			app.SignIn ();
			// The app notices the ended session only on its next call to the service, which here
			// is opening the collection.
			app.Server.EndSessions ("ann@example.com");
			var screen = app.Run ("tap collection_item");
			Assert.Contains ("activity SignInActivity", screen);
			Assert.Contains ("Your authentication has expired, please log in again.", screen);
		}

		[Fact]
		public void SignUpThroughTheMailedLinkEndsSignedIn ()
		{
			using var app = new App ();
			// An address without a full domain keeps Verify disabled, and typing the complete one
			// enables it.
			Assert.Contains ("SignUp_VerifyButton Button \"Verify\" disabled", app.Run ("tap Intro_TrySelbevioButton", "type SignUp_Email dora@example"));
			Assert.DoesNotContain ("\"Verify\" disabled", app.Run ("type SignUp_Email dora@example.com"));
			Assert.Contains ("We just sent a message to dora@example.com", app.Run ("tap SignUp_VerifyButton"));

			var screen = app.Register ();
			Assert.DoesNotContain ("SignUpRegistration_SaveButton Button \"Save\" disabled", screen);
			Assert.Contains ("activity SpringboardActivity", app.Run ("tap SignUpRegistration_SaveButton"));
		}
	}
}
