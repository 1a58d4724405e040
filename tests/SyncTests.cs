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
			Assert.Contains ("[2] #9 \"Sync to Device\"", app.Run ("search Thirteen", "longrow 1"));
			Assert.Contains ("header_secondary TextView \"Waiting to sync 4 songs\"", app.Run ("pick 2", "menu menuitem_sync"));
			Assert.Contains ("header_secondary TextView \"Synced 4 songs\"", app.Run ("tap sync_button", "wait 500"));

			app.Run ("menu menuitem_settings", "tap toggle_connection_button", "menu menuitem_sync", "row 0");
			var screen = app.Run ("row 1", "wait 500");
			Assert.Contains ("TrackText TextView \"First Rumble\"", screen);
			Assert.Contains ("nowPlaying_playButton ImageButton @player_pause", screen);
		}
	}
}
