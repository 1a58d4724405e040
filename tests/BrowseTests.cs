/*
 * Walks suggestions, search, artist and album pages, paged lists, and the empty and offline states
 * of lists, reading rows by the index printed before each one.
 */
using Xunit;

namespace Selbevio.Tests
{
	public class BrowseTests
	{
		[Fact]
		public void SearchReachesAnAlbumWhoseAdditionShowsInTheCollection ()
		{
			using var app = new App ();
			app.SignIn ();
			// Suggestions match on a prefix; the artist's search row counts the artist's albums,
			// and opening rows goes from the artist to the album.
			Assert.Contains ("[0] Road Trip Mix", app.Run ("suggest Ro"));
			Assert.Contains ("[1] Mira Vale | 2 albums", app.Run ("search Mira"));
			Assert.Contains ("[2] Harbour Lights | Mira Vale", app.Run ("row 1"));
			var album = app.Run ("row 2");
			Assert.Contains ("primary TextView \"Harbour Lights\"", album);
			Assert.Contains ("[3] Lighthouse Keeper", album);
			Assert.Contains ("[1] #1 \"Add to Collection\"", app.Run ("tap action_button"));

			// Picking the first action adds the album, and the collection then counts one album
			// for the artist.
			app.Run ("pick 1", "menu menuitem_home");
			Assert.Contains ("[2] Mira Vale | 1 album", app.Run ("tap collection_item"));
		}

		[Fact]
		public void ScrollingToTheEndOfAListAppendsItsNextPage ()
		{
			using var app = new App ();
			app.SignIn ();
			app.Run ("search e");
			// The first page of the broad search lacks the track; scrolling to the end appends the
			// next page with it at index 10, and a further scroll adds nothing because the results
			// end there.
			Assert.DoesNotContain ("Dial Tone", app.Run ("row 12"));
			Assert.Contains ("[10] Dial Tone", app.Run ("scroll"));
			Assert.DoesNotContain ("[11]", app.Run ("scroll"));
		}

		[Fact]
		public void ListsShowTheirEmptyAndOfflineStates ()
		{
			using var app = new App ();
			app.SignIn ();
			Assert.Contains ("empty_primary TextView \"No results for \"zzzz\"\"", app.Run ("search zzzz"));
			// Turning the connection off in the settings and going back twice leaves the lists
			// offline, so playlists offer a go-online button, and tapping it loads them.
			app.Run ("menu menuitem_settings", "tap toggle_connection_button", "back", "back");
			Assert.Contains ("go_online_button", app.Run ("tap playlists_item"));
			Assert.Contains ("[1] Road Trip Mix", app.Run ("tap go_online_button"));
		}
	}
}
