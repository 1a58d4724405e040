/*
 * Tests for syncing music to the device and for playing it without a connection. A signed-in App
 * is driven through search, row menus and the sync screen. Because syncing finishes later, WaitFor
 * is used to wait for the result text rather than reading it from Run. Going offline is done
 * through toggle_connection_button in settings. One test also checks how the app handles audio
 * files left behind by an earlier app.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Selbevio.Tests
{
	public class SyncTests
	{
		[Fact]
		public void SyncedAlbumPlaysWhileOffline ()
		{
			using var app = new App ();
			app.SignIn ();
			// The menu for search result row 1 lists "Sync to Device" as entry 2, which is the
			// entry the next call opens with "pick 2".
			Assert.Contains ("[2] #9 \"Sync to Device\"", app.Run ("search Thirteen", "longrow 1"));
			Assert.Contains ("header_secondary TextView \"Waiting to sync 4 songs\"", app.Run ("pick 2", "menu menuitem_sync"));
			app.Run ("tap sync_button");
			// Run returns right after the tap, so the test waits for the finished header text.
			Assert.Contains ("header_secondary TextView \"Synced 4 songs\"", app.WaitFor ("Synced 4 songs"));

			// The connection is switched off before the synced album is opened from the sync list,
			// so playback can only use the local files.
			app.Run ("menu menuitem_settings", "tap toggle_connection_button", "menu menuitem_sync", "row 0");
			app.Run ("row 1");
			// The pause icon on the play button shows that playback actually started.
			var screen = app.WaitFor ("@player_pause");
			Assert.Contains ("TrackText TextView \"First Rumble\"", screen);
			Assert.Contains ("nowPlaying_playButton ImageButton @player_pause", screen);
		}

		[Fact]
		public void OfflineCollectionOpensItsSyncedAlbum ()
		{
			using var app = new App ();
			app.SignIn ();
			app.Run ("search Thirteen", "longrow 1", "pick 1", "longrow 1", "pick 2", "menu menuitem_sync", "tap sync_button");
			app.WaitFor ("Synced 4 songs");
			// Offline, the collection shows the artist at row 2 with only its synced album, which
			// "row 2" then opens.
			Assert.Contains ("[2] The Paper Lanterns | 1 album", app.Run ("back", "back", "menu menuitem_settings", "tap toggle_connection_button", "back", "tap collection_item"));
			app.Run ("row 2", "row 0", "row 1");
			Assert.Contains ("TrackText TextView \"First Rumble\"", app.WaitFor ("@player_pause"));
		}

		[Fact]
		public void WiFiOnlyAutoSyncWaitsOnMobileData ()
		{
			using var app = new App ();
			app.SignIn ();
			// Auto sync is turned on through "pick 1", so the sync starts without tapping
			// sync_button.
			app.Run ("menu menuitem_settings", "tap auto_sync_options_button", "pick 1", "back", "search Thirteen", "longrow 1", "pick 2", "menu menuitem_sync");
			Assert.Contains ("header_secondary TextView \"Synced 4 songs\"", app.WaitFor ("Synced 4 songs"));
			// Once the phone is on mobile data, the next sync request shows the Wi-Fi header
			// instead of syncing.
			app.Phone.MobileData = true;
			Assert.Contains ("header_primary TextView \"Wi-Fi Connection Needed\"", app.Run ("search Harbour", "longrow 1", "pick 2", "menu menuitem_sync"));
		}

		[Fact]
		public void OldAppFilesAreTakenOverInsteadOfDownloaded ()
		{
			// A random directory name keeps runs apart, and the finally block removes it even when
			// an assertion fails.
			var dir = Path.Combine (Path.GetTempPath (), "selbevio-oldapp-" + Path.GetRandomFileName ());
			var old = Directory.CreateDirectory (Path.Combine (dir, "sdcard", "selbevio", "audio")).FullName;
			// The first track's audio as the previous app kept it: silent MPEG frames.
			File.WriteAllBytes (Path.Combine (old, "3203091.1"), Enumerable.Range (0, 417 * 300).Select (i => (byte) (i % 417 == 0 ? 0xFF : i % 417 == 1 ? 0xFB : i % 417 == 2 ? 0x90 : 0)).ToArray ());
			try {
				// The App is given dir as its root so that it finds the old sdcard folder.
				using var app = new App (dir);
				app.SignIn ();
				app.Run ("search Thirteen", "longrow 1", "pick 2", "menu menuitem_sync");
				Assert.Contains ("Updating Synced Music", app.Run ("tap sync_button"));
				Assert.Contains ("header_secondary TextView \"Synced 4 songs\"", app.WaitFor ("Synced 4 songs"));
				// The server recorded one sync holding three of the four songs, without t3203091,
				// so that track came from the old file.
				Assert.DoesNotContain ("t3203091", app.Server.SyncedTracks.Values.Single ());
				Assert.Equal (3, app.Server.SyncedTracks.Values.Single ().Count);
				// The old folder is expected to be gone once its files have been taken over.
				Assert.False (Directory.Exists (Path.Combine (dir, "sdcard", "selbevio")));
			} finally {
				Directory.Delete (dir, true);
			}
		}
	}
}
