/*
 * Loads the page for one source key from the web service and shows the source in a header with its
 * image, name, two detail lines and the "More by" button. The tracks go into the list, cut down to
 * the device-synced ones when synced_only is set. The source that arrives with each page is kept
 * in a field, which the play, context-menu and "More by" handlers read. Until a page has loaded
 * that field is null, and those handlers do nothing. A change to SourceContextPresenter's sources
 * reloads the page. OnDispose removes every handler the constructor subscribed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selbevio.Data;
using Selbevio.Localization;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// An album's, a playlist's or an artist's tracks under the source's header, with "More by" the
	// album's artist; synced-only shows just the tracks synced to the device.
	public class SourceListPresenter : ListModelPresenter<ISourceListView, Track>
	{
		readonly string type;
		readonly string key;
		readonly bool synced_only;
		readonly bool disable_more_by_artist;
		/// <summary>
		/// Set by ShowSource on the main thread from the latest page. It is null before the first
		/// page arrives, and every handler checks for that.
		/// </summary>
		Source source;

		public SourceListPresenter (string type, string key, bool syncedOnly, bool disableMoreByArtist, ISourceListView view) : base (view, 0)
		{
			this.type = type;
			this.key = key;
			synced_only = syncedOnly;
			disable_more_by_artist = disableMoreByArtist;
			// The empty text is chosen only once, because synced_only cannot change after
			// construction.
			EmptyText = synced_only ? Catalog.GetString ("No synced songs") : Catalog.GetString ("No songs");
			view.SourceActionActivated += OnSourceActionActivated;
			view.PlaySourceActivated += OnPlaySourceActivated;
			view.MoreFromArtistActivated += OnMoreFromArtistActivated;
			// SourcesChanged is static, so it holds a reference to this presenter until OnDispose
			// removes the handler. Without that removal, a disposed presenter would stay alive and
			// keep reloading.
			SourceContextPresenter.SourcesChanged += OnSourcesChanged;
			// The "More by" button stays hidden until ShowSource knows whether the source is an
			// album.
			view.SetMoreButton (false, null);
			Load (ListLoadType.Reload, 0);
		}

		protected override void OnDispose ()
		{
			base.OnDispose ();
			View.SourceActionActivated -= OnSourceActionActivated;
			View.PlaySourceActivated -= OnPlaySourceActivated;
			View.MoreFromArtistActivated -= OnMoreFromArtistActivated;
			SourceContextPresenter.SourcesChanged -= OnSourcesChanged;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<Track>> loaded, Action<string> failed)
		{
			// With no key there is nothing to ask for, so loaded gets null and no header is set.
			if (key == null) {
				loaded (null);
				return;
			}
			Session.WebService.GetSourcePage (key, result => {
				if (!result.IsSuccess) {
					failed (result.Error.Message);
					return;
				}
				// ShowSource touches the view, so it is queued to the main thread, while loaded is
				// called straight from the callback.
				OnMain (() => ShowSource (result.Result.Source));
				var tracks = result.Result.Tracks.AsEnumerable ();
				// If OfflineSync is null, no track passes the filter and the list is empty. ToList
				// runs the IsSynced checks once, now, rather than each time the list is
				// enumerated.
				loaded (synced_only ? tracks.Where (t => Session.OfflineSync != null && Session.OfflineSync.IsSynced (t)).ToList () : tracks);
			});
		}

		/// <summary>
		/// Album gives its artist and "date - N songs". Playlist gives its creator and song count.
		/// Artist gives only an album count. Track gives its artist and album. Any other type
		/// leaves both detail lines null.
		/// </summary>
		void ShowSource (Source source)
		{
			this.source = source;
			var album = source as Album;
			var playlist = source as Playlist;
			var artist = source as Artist;
			var track = source as Track;
			string secondary = null, tertiary = null;
			if (album != null) {
				secondary = album.ArtistName;
				// The release date is written as abbreviated month, day and four-digit year, then
				// joined to the song count with " - ".
				tertiary = Catalog.Format ("{0} - {1}", album.ReleaseDate.ToString ("MMM d, yyyy"), SelbevioCatalog.GetSongCountString (album.Tracks.Count));
			} else if (playlist != null) {
				secondary = SelbevioCatalog.GetPlaylistCreatorString (playlist);
				tertiary = SelbevioCatalog.GetSongCountString ((int)playlist.Length);
			} else if (artist != null) {
				secondary = SelbevioCatalog.GetAlbumCountString ((int)artist.AlbumCount);
			} else if (track != null) {
				secondary = track.ArtistName;
				tertiary = track.AlbumName;
			}
			var menu = View as IContextMenuView;
			// Only views that show context menus learn which source the tracks belong to.
			if (menu != null)
				menu.SourceContextForTracks = source;
			View.SetSource (source);
			View.SetSourceImageUri (source.IconUri);
			View.SetSourceText (source.Name, secondary, tertiary);
			// Rows show each track's artist for every source except an album.
			View.SetDisplayArtists (album == null);
			// The button needs an album with an artist key and must not be disabled; its title
			// fills {0} with the album's artist name.
			var more = album != null && album.ArtistKey != null && !disable_more_by_artist;
			View.SetMoreButton (more, more ? Catalog.Format (Catalog.GetString ("More by {0}"), album.ArtistName) : null);
		}

		void OnSourcesChanged ()
		{
			// A reload from offset 0 also refreshes the header, since every successful Fetch calls
			// ShowSource.
			Load (ListLoadType.Reload, 0);
		}

		void OnSourceActionActivated (object sender, object userData)
		{
			var menu = View as IContextMenuView;
			if (menu != null && source != null)
				menu.ShowMenu (source, userData);
		}

		void OnPlaySourceActivated (object sender, bool shuffled)
		{
			// Plays the whole loaded list from its first track, shuffled if the view asks.
			if (source != null && List != null)
				SourceContextPresenter.Play (source, List, 0, shuffled);
		}

		protected override void OnItemActivated (object sender, int index, Track item)
		{
			// The view's index is not used; the track is looked up in List instead. If IndexOf
			// returns -1, Math.Max turns it into 0, so playback starts at the top.
			if (source != null && item != null)
				SourceContextPresenter.Play (source, List, Math.Max (0, List.IndexOf (item)), false);
		}

		void OnMoreFromArtistActivated (object sender, EventArgs args)
		{
			// The album check is repeated because the source can be of any type by the time the
			// button fires.
			var album = source as Album;
			if (album != null && album.ArtistKey != null)
				NavigationManager.Navigate (typeof (IArtistView), new Artist (album.ArtistKey));
		}
	}
}
