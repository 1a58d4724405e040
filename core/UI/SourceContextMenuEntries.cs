/*
 * Builds an ordered list of (action, title) pairs in the constructor, from the item's type, its
 * collection state within tracksContext, the current user and the sync state. Enumeration returns
 * them in the order added: play, collection, playlist, sync, artist, then album entries.
 */
using System.Collections;
using System.Collections.Generic;
using Selbevio.Data;
using Vernacular;

namespace Selbevio.UI
{
	// The values are menu item ids, so none is 0.
	public enum ContextMenuItemAction { AddToCollection = 1, RemoveFromCollection, AddToPlaylist, RemoveFromPlaylist, ArtistDetails, ViewAlbum, Share, Play, Sync, RemoveSync }

	// The context menu entries for a source, or for a track shown within tracksContext.
	public class SourceContextMenuEntries : IEnumerable<KeyValuePair<ContextMenuItemAction, string>>
	{
		readonly List<KeyValuePair<ContextMenuItemAction, string>> entries = new List<KeyValuePair<ContextMenuItemAction, string>> ();

		public SourceContextMenuEntries (Source item, Source tracksContext)
		{
			// Artists never get Play, even when they can stream.
			if (item.CanStream && !(item is Artist))
				Add (ContextMenuItemAction.Play, Catalog.GetString ("Play"));
			var state = item.GetCollectionState (tracksContext);
			// Native offers removal, while null or None offers adding. Any other state gets
			// neither entry.
			if (state == SourceCollectionState.Native)
				Add (ContextMenuItemAction.RemoveFromCollection, Catalog.GetString ("Remove from Collection"));
			else if (state == null || state == SourceCollectionState.None)
				Add (ContextMenuItemAction.AddToCollection, Catalog.GetString ("Add to Collection"));

			if (item is Track) {
				Add (ContextMenuItemAction.AddToPlaylist, Catalog.GetString ("Add to Playlist"));
				var playlist = tracksContext as Playlist;
				// CurrentUser is read only when Session.Implementation is set.
				var user = Session.Implementation == null ? null : Session.CurrentUser;
				// "Remove from this Playlist" needs a track shown inside a playlist owned by the
				// current user.
				if (playlist != null && user != null && playlist.OwnerKey == user.ObjectKey)
					Add (ContextMenuItemAction.RemoveFromPlaylist, Catalog.GetString ("Remove from this Playlist"));
			}

			// Sync entries are offered only for albums and playlists, and only when both the
			// session and OfflineSync exist.
			if ((item is Album || item is Playlist) && Session.Implementation != null && Session.OfflineSync != null) {
				if (Session.OfflineSync.IsSynced (item))
					Add (ContextMenuItemAction.RemoveSync, Catalog.GetString ("Remove from Synced Music"));
				else
					Add (ContextMenuItemAction.Sync, Catalog.GetString ("Sync to Device"));
			}
			if (item is Track || item is Album)
				Add (ContextMenuItemAction.ArtistDetails, Catalog.GetString ("Artist Details"));
			// A track shown inside an album gets no "View this Album".
			if (item is Track && !(tracksContext is Album))
				Add (ContextMenuItemAction.ViewAlbum, Catalog.GetString ("View this Album"));
		}

		void Add (ContextMenuItemAction action, string title)
		{
			entries.Add (new KeyValuePair<ContextMenuItemAction, string> (action, title));
		}

		public IEnumerator<KeyValuePair<ContextMenuItemAction, string>> GetEnumerator ()
		{
			return entries.GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}
	}
}
