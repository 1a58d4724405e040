/*
 * Fetch picks its source by user_key. Without a user key it asks for the artist's full album list.
 * With one it asks for the user's collection narrowed to this artist and wraps its album list in
 * the same result type, so one callback handles both. That callback drops unsynced albums when
 * synced_only is set, updates the "More from" button from the first album's artist name, and
 * passes the albums to the base list. A change of sources reloads the list, and OnDispose undoes
 * the constructor's subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.Net;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// An artist's albums in a user's collection, with "More from" the artist opening its page; with
	// no user, all of the artist's albums.
	public class AlbumListPresenter : ListModelPresenter<IAlbumsInCollectionListView, Album>
	{
		readonly string artist_key;
		readonly string user_key;
		readonly bool synced_only;

		public AlbumListPresenter (string artistKey, string userKey, bool syncedOnly, IAlbumsInCollectionListView view) : base (view, 0)
		{
			artist_key = artistKey;
			user_key = userKey;
			synced_only = syncedOnly;
			EmptyText = Catalog.GetString ("No albums");
			view.MoreFromArtistActivated += OnMoreFromArtistActivated;
			SourceContextPresenter.SourcesChanged += OnSourcesChanged;
			// The button stays hidden until a fetch has found an artist name.
			view.SetMoreButton (false, null);
			Load (ListLoadType.Reload, 0);
		}

		protected override void OnDispose ()
		{
			base.OnDispose ();
			View.MoreFromArtistActivated -= OnMoreFromArtistActivated;
			SourceContextPresenter.SourcesChanged -= OnSourcesChanged;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<Album>> loaded, Action<string> failed)
		{
			Action<SelbevioResult<ListModel<Album>>> done = result => {
				if (!result.IsSuccess) {
					failed (result.Error.Message);
					return;
				}
				// With synced_only false every album passes; otherwise only albums the offline
				// sync reports as synced remain.
				var albums = result.Result.Where (a => !synced_only || Session.OfflineSync.IsSynced (a)).ToList ();
				var name = albums.Select (a => a.ArtistName).FirstOrDefault ();
				// The button is turned on only for a user's collection with at least one album
				// left. With no albums the label is null.
				OnMain (() => View.SetMoreButton (user_key != null && name != null, name == null ? null : Catalog.Format (Catalog.GetString ("More from {0}"), name)));
				loaded (albums);
			};
			// The collection result is converted: success carries its Albums and failure carries
			// its error, so done sees the same shape either way.
			if (user_key == null)
				Session.WebService.GetArtistAlbums (artist_key, done);
			else
				Session.WebService.GetCollection (user_key, artist_key, result => done (result.IsSuccess
					? new SelbevioResult<ListModel<Album>> (result.Result.Albums) : new SelbevioResult<ListModel<Album>> (result.Error)));
		}

		void OnSourcesChanged ()
		{
			Load (ListLoadType.Reload, 0);
		}

		protected override void OnItemActivated (object sender, int index, Album item)
		{
			if (item == null)
				return;
			// The extras tell the album page to hide "more by artist" when browsing the whole
			// catalogue, and to keep to synced tracks when this list does.
			var extras = new Dictionary<string, string> ();
			if (user_key == null)
				extras [NavigationManager.EXTRAS_DISABLE_MORE_BY_ARTIST] = "True";
			if (synced_only)
				extras [NavigationManager.EXTRAS_SYNCED_ONLY] = "True";
			NavigationManager.Navigate (typeof (ISourceListView), item, extras);
		}

		void OnMoreFromArtistActivated (object sender, EventArgs args)
		{
			// Without an artist key there is no page to open, so the tap is ignored.
			if (artist_key != null)
				NavigationManager.Navigate (typeof (IArtistView), new Artist ((ObjectKey)artist_key));
		}
	}
}
