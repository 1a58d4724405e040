/*
 * Tests for start-up behaviour. Each test builds its own App, drives it with text commands through
 * Run and then checks the text it returns for the screen, menu or dialog. Some tests check the
 * phone's process list or the mode of a file the app wrote instead.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Selbevio.Tests
{
	public class StartTests
	{
		[Fact]
		public void BootsOnTheIntroScreenAndOpensSignIn ()
		{
			using var app = new App ();
			var screen = app.Run ("screen");
			Assert.Contains ("activity IntroActivity", screen);
			Assert.Contains ("Intro_TrySelbevioButton Button \"Try Selbevio for Free\"", screen);
			// The expected label is built from app.Server.BaseUrl, so the test holds whatever
			// address the test server was given.
			Assert.Contains ("dev_server_options Button \"Server: " + app.Server.BaseUrl + "\"", screen);

			Assert.Contains ("activity SignInActivity", app.Run ("tap sign_in_button"));
			Assert.Contains ("activity IntroActivity", app.Run ("back"));
		}

		[Fact]
		public void PlayerServiceStartsTheRemoteProcess ()
		{
			using var app = new App ();
			// Checking first that no ":remote" process exists shows the process comes from the
			// service intent, not from App start-up.
			Assert.DoesNotContain (app.Phone.Processes, p => p.EndsWith (":remote"));
			app.Run ("intent service -n PlayerService");
			Assert.Contains (app.Phone.Processes, p => p.EndsWith (":remote"));
		}

		[Fact]
		public void SignedInOptionsMenuShowsTheDeviceInfo ()
		{
			using var app = new App ();
			// Before SignIn the menu has no menuitem_home entry; after sign-in it is expected to
			// list the device info entry at index 4.
			Assert.DoesNotContain ("menuitem_home", app.Run ("menu"));
			app.SignIn ();
			Assert.Contains ("[4] elite_tools_device_info \"Device Info\"", app.Run ("menu"));
			Assert.Contains ("dialog \"Android Device Info\"", app.Run ("menu elite_tools_device_info"));
		}

		[Fact]
		public void FilesTheAppWritesStayReadableByOthers ()
		{
			using var app = new App ();
			var prefs = Path.Combine (app.Phone.DataDir, "shared_prefs", "com.selbevio.android.settings.xml");
			// Only the OtherRead bit is asserted; the other permission bits are left unchecked.
			Assert.True (File.GetUnixFileMode (prefs).HasFlag (UnixFileMode.OtherRead));
		}
	}
}
