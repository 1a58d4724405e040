/*
 * Checks stored choices, offline mode, refused subscriptions and carrier trials, log submission,
 * and the moving of preferences left by earlier versions. Helpers build a data folder holding an
 * old preferences file, or sign a new user up on a carrier's network. Tests that create folders
 * delete them in finally blocks, so a failed assertion leaves none behind.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using Xunit;

namespace Selbevio.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void ChoicesAreStoredAndOfflineModeReachesTheLists ()
		{
			using var app = new App ();
			app.SignIn ();
			// Pick indexes refer to the list each settings button opens: 1 under streaming is
			// Wi-Fi Only and 0 under auto sync is Always, as the reopened screen shows.
			app.Run ("menu menuitem_settings", "tap streaming_options_button", "pick 1", "tap auto_sync_options_button", "pick 0", "back");
			var screen = app.Run ("menu menuitem_settings");
			Assert.Contains ("stream_quality_status TextView \"Wi-Fi Only\"", screen);
			Assert.Contains ("auto_sync_status TextView \"Always\"", screen);

			// Going offline also disables subscribing, and the playlists list then offers to go
			// online.
			screen = app.Run ("tap toggle_connection_button");
			Assert.Contains ("connection_status TextView \"Offline\"", screen);
			Assert.Contains ("subscribe_button Button \"Subscribe Now\" disabled", screen);
			Assert.Contains ("go_online_button", app.Run ("back", "tap playlists_item"));
		}

		// A data folder whose old preferences file holds these entries, as the app's earlier version left it.
		static string OldPreferences (string entries, string name = "com.selbevio.astromech.settings")
		{
			// A random folder name keeps test runs apart, and the shared_prefs folder with a map
			// root follows the Android preferences file layout.
			var dir = Path.Combine (Path.GetTempPath (), "selbevio-migration-" + Path.GetRandomFileName ());
			Directory.CreateDirectory (Path.Combine (dir, "shared_prefs"));
			File.WriteAllText (Path.Combine (dir, "shared_prefs", name + ".xml"), "<map>" + entries + "</map>");
			return dir;
		}

		[Fact]
		public void SubscribingIsRefusedAndTheNagStopsOnceTheServiceMarksTheUser ()
		{
			var dir = OldPreferences ("<boolean name=\"AcceptedEula\" value=\"true\" />");
			try {
				using var app = new App (dir);
				// The user is not subscribed, so signing in brings up a dialog; subscribing is
				// then refused by the service, and the settings show the trial as expired.
				Assert.Contains ("A subscription is required to listen.", app.SignIn ());
				Assert.Contains ("You have not been subscribed.", app.Run ("dialog positive", "tap subscribe_button"));
				Assert.Contains ("account_type TextView \"Account / Trial Expired\"", app.Run ("dialog positive"));

				app.Server.SetSubscribed ("ann@example.com", true);
				Assert.Contains ("account_type TextView \"Selbevio Unlimited\"", app.Run ("back", "menu menuitem_settings"));
				// Only the password is typed, because the form keeps the e-mail of the user who
				// signed out.
				var screen = app.Run ("back", "menu", "menu deauthL", "type SignIn_Password secret1", "tap SignIn_Button");
				Assert.Contains ("activity SpringboardActivity", screen);
				Assert.DoesNotContain ("A subscription is required", screen);
			} finally {
				Directory.Delete (dir, true);
			}
		}

		// Signs a new user up on the SYRAFEN network, with that carrier's option of the registration form.
		static string CarrierSignUp (App app, string option)
		{
			// The operator name and code are set before sign-up, so the registration form offers
			// that carrier's options, as the try-free button asserted below shows.
			app.Phone.OperatorName = "SYRAFEN";
			app.Phone.OperatorMccMnc = "00101";
			app.Run ("tap Intro_TrySelbevioButton", "type SignUp_Email dora@example.com", "tap SignUp_VerifyButton");
			Assert.Contains ("SignUpRegistration_TryFreeRadioButton RadioButton", app.Register ());
			return app.Run ("tap " + option, "tap SignUpRegistration_SaveButton");
		}

		[Fact]
		public void CarrierTrialIsRefusedAtSignUpAndInTheSettings ()
		{
			using var app = new App ();
			// Billing refuses the free trial at sign-up.
			Assert.Contains ("can't be billed for a trial", CarrierSignUp (app, "SignUpRegistration_TryFreeRadioButton"));

			var screen = app.Run ("dialog negative", "menu menuitem_settings");
			Assert.Contains ("subscribe_button Button \"Start Trial\"", screen);
			Assert.Contains ("subscription_fine_print TextView \"Try free for 30 days.", screen);
			Assert.Contains ("can't be billed for a trial", app.Run ("tap subscribe_button"));
			Assert.Equal (2, app.Server.Log.Count (line => line.Contains ("billing refused a carrier trial (00101) for dora@example.com")));
		}

		[Fact]
		public void CarrierGiftCardChoiceOpensTheRedeemDialog ()
		{
			using var app = new App ();
			// Choosing the gift card instead opens a dialog for redeeming it.
			Assert.Contains ("You can redeem your gift card now.", CarrierSignUp (app, "SignUpRegistration_GiftCardRadioButton"));
		}

		[Fact]
		public void SubmittedLogReachesTheService ()
		{
			using var app = new App ();
			app.SignIn ();
			// The log goes out from the settings with a typed description.
			var screen = app.Run ("menu menuitem_settings", "tap submit_log_button", "type 0 Music stops", "dialog positive");
			Assert.Contains ("Thank you for helping us troubleshoot", screen);
			// Opened from the log dialog's button, the notice is still shown again once its screen pauses.
			Assert.Contains ("Thank you for helping us troubleshoot", app.Run ("search Mira"));
			// Single also proves that one submission made exactly one report, and the report
			// carries the device log.
			var report = Assert.Single (app.Server.Reports);
			Assert.Contains ("Android Log:", report.Report);
		}

		[Fact]
		public void OldPreferencesMoveIntoTheSettingsOnce ()
		{
			// Auto syncing stored as 2 moves to Wi-Fi Only, high-quality streams stored as 1 moves
			// to Always, and the e-mail fills the sign-in form.
			var dir = OldPreferences ("<string name=\"Email\">ann@example.com</string><int name=\"EnableAutoSyncing\" value=\"2\" />"
				+ "<int name=\"EnableHighQualityStreams\" value=\"1\" />");
			try {
				using (var app = new App (dir)) {
					Assert.Contains ("SignIn_Email EditText \"ann@example.com\"", app.Run ("tap sign_in_button"));
					var screen = app.Run ("type SignIn_Password secret1", "tap SignIn_Button", "menu menuitem_settings");
					Assert.Contains ("auto_sync_status TextView \"Wi-Fi Only\"", screen);
					Assert.Contains ("stream_quality_status TextView \"Always\"", screen);
					// A choice changed after the move is kept, and a second App on the same folder
					// still shows Never, so the old values are not moved over it again.
					app.Run ("tap streaming_options_button", "pick 2");
				}
				using (var app = new App (dir))
					Assert.Contains ("stream_quality_status TextView \"Never\"", app.Run ("menu menuitem_settings"));
			} finally {
				Directory.Delete (dir, true);
			}
		}
	
		[Fact]
		public void OlderStoresMoveWhenNoNewerOneIsLeft ()
		{
			// The BSON file of the version before: a document of one string, the e-mail.
			var store = IsolatedStorageFile.GetUserStoreForDomain ();
			using (var bson = new BinaryWriter (new IsolatedStorageFileStream ("selbevio.txt", FileMode.Create, store))) {
				var email = Encoding.UTF8.GetBytes ("bob@example.com\0");
				// BSON layout: an int32 total length, element type 2 for a string, the key as a
				// null-ended string, an int32 length of the value counting its null, the value,
				// and a closing 0. The value here is 16 bytes, so the total is 4 + 1 + 6 + 4 + 16
				// + 1 = 32, and BinaryWriter writes its int32 values little-endian as BSON
				// requires.
				bson.Write (4 + 1 + 6 + 4 + email.Length + 1);
				bson.Write ((byte) 2);
				bson.Write (Encoding.UTF8.GetBytes ("Email\0"));
				bson.Write (email.Length);
				bson.Write (email);
				bson.Write ((byte) 0);
			}
			// The first version kept the user under userName, in a preferences file with another
			// name, and two folders get a copy of it.
			const string first_version = "<string name=\"userName\">ann@example.com</string><string name=\"password\">secret1</string>";
			var dir = OldPreferences (first_version, "com.selbevio.android.settings");
			var first_only = OldPreferences (first_version, "com.selbevio.android.settings");
			try {
				// With the BSON store present, its e-mail is shown rather than the first
				// version's, and the store is deleted once moved.
				using (var app = new App (dir))
					Assert.Contains ("SignIn_Email EditText \"bob@example.com\"", app.Run ("tap sign_in_button"));
				Assert.False (store.FileExists ("selbevio.txt"));
				// With the store gone, the second folder falls back to the first version's e-mail.
				using (var app = new App (first_only))
					Assert.Contains ("SignIn_Email EditText \"ann@example.com\"", app.Run ("tap sign_in_button"));
			} finally {
				Directory.Delete (dir, true);
				Directory.Delete (first_only, true);
			}
		}
	}
}
