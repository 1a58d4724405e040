/*
 * Checks what can be reached from the catalogue and from plays: a new playlist made from a track,
 * sharing through the system chooser, new releases and charts, and the history, heavy rotation and
 * recommendation lists.
 */
using Xunit;

namespace Selbevio.Tests
{
	public class DiscoveryTests
	{
		[Fact]
		public void NewPlaylistFromATrackShowsUnderPlaylists ()
		{
			using var app = new App ();
			app.SignIn ();
			app.Run ("search Mira", "row 1", "row 2");
			// A long press on a track row opens its actions, and picking index 2 lists the
			// playlists below a first New Playlist row.
			Assert.Contains ("[2] #3 \"Add to Playlist\"", app.Run ("longrow 1"));
			Assert.Contains ("[1] New Playlist...", app.Run ("pick 2"));
			// The typed name goes into the dialog's first field, and the new playlist holds the
			// one track it was made from.
			app.Run ("row 1", "type 0 Barn Songs", "dialog positive", "menu menuitem_home");
			Assert.Contains ("[2] Barn Songs | 1 song", app.Run ("tap playlists_item"));
		}

		[Fact]
		public void AnAlbumIsSharedThroughTheSystemChooser ()
		{
			using var app = new App ();
			app.SignIn ();
			Assert.Contains ("[4] #7 \"Share\"", app.Run ("search Thirteen", "longrow 1"));
			// Sharing leaves the app for the system chooser, which the phone reports as an outside
			// intent.
			Assert.Contains ("outside: android.intent.action.CHOOSER", app.Run ("pick 4"));
		}

		[Fact]
		public void NewReleasesAndTopChartsComeFromTheCatalogue ()
		{
			using var app = new App ();
			app.SignIn ();
			Assert.Contains ("[0] Feathers in the Gears | Copper Owls", app.Run ("tap new_releases_item"));
			Assert.Contains ("[0] Top Charts *", app.Run ("back", "tap top_charts_item"));
			// After scope 3, the first chart row is a track marked explicit.
			Assert.Contains ("[0] First Rumble | Explicit | The Paper Lanterns", app.Run ("scope 3"));
		}

		[Fact]
		public void PlaysShapeHistoryHeavyRotationAndRecommendations ()
		{
			using var app = new App ();
			app.SignIn ();
			// Waiting for the second track means plays have been reported to the service before
			// the lists built from them are opened.
			app.Run ("menu elite_tools_play_13_gross_farts");
			app.WaitFor ("\"Low Brass\"");
			app.Run ("tap collapse_player");
			Assert.Contains ("[0] Thirteen Small Noises", app.Run ("tap history_item"));
			Assert.Contains ("[0] Thirteen Small Noises", app.Run ("back", "tap heavy_rotation_item"));
			// The recommended row names the artist it was derived from.
			Assert.Contains ("Harbour Lights | Mira Vale | Similar to The Paper Lanterns", app.Run ("back", "tap recommended_item"));
		}
	}
}
