using System;
using System.Collections.Generic;
using System.Linq;
using Hyena;
using Selbevio.Data;
using Selbevio.Net;
using Selbevio.Player;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	// Carries out the context menu's entries. For a track both of the view's events come: the
	// track event does what needs the track's list (removing it from the playlist), the source
	// event all the rest.
	public class SourceContextPresenter : Presenter<IContextMenuView>
	{
		static readonly Random random = new Random ();

		// Raised on the main thread when a source joined or left the collection or a playlist, so
		// that the lists shown reload.
		public static event Action SourcesChanged;

		public SourceContextPresenter (IContextMenuView view) : base (view)
		{
			view.SourceContextActionActivated += OnSourceAction;
			view.TrackContextActionActivated += OnTrackAction;
		}

		protected override void OnDispose ()
		{
			View.SourceContextActionActivated -= OnSourceAction;
			View.TrackContextActionActivated -= OnTrackAction;
		}

		void OnTrackAction (Track track, Source context, int index, ContextMenuItemAction action)
		{
			var playlist = context as Playlist;
			if (action == ContextMenuItemAction.RemoveFromPlaylist && playlist != null)
				Session.WebService.RemoveTrackFromPlaylist (playlist, track, index, result => Done (result.Error));
		}

		void OnSourceAction (Source source, ContextMenuItemAction action)
		{
			var track = source as Track;
			var album = source as Album;
			switch (action) {
			case ContextMenuItemAction.Play:
				Play (source, false);
				break;
			case ContextMenuItemAction.AddToCollection:
			case ContextMenuItemAction.RemoveFromCollection:
				bool add = action == ContextMenuItemAction.AddToCollection;
				var old = source.CollectionState;
				source.CollectionState = add ? SourceCollectionState.Saving : SourceCollectionState.Removing;
				Session.WebService.SetInCollection (source, add, result => ThreadAssist.ProxyToMain (() => {
					source.CollectionState = result.IsSuccess ? result.Result.CollectionState : old;
					Done (result.Error);
				}));
				break;
			case ContextMenuItemAction.AddToPlaylist:
				if (track != null)
					NavigationManager.Navigate (typeof (IAddToPlaylistView), track);
				break;
			case ContextMenuItemAction.ArtistDetails:
				var artist = track != null ? track.ArtistKey : album != null ? album.ArtistKey : null;
				if (artist != null)
					NavigationManager.Navigate (typeof (IArtistView), new Artist (artist));
				break;
			case ContextMenuItemAction.ViewAlbum:
				if (track != null && track.AlbumKey != null)
					NavigationManager.Navigate (typeof (ISourceListView), new Album (track.AlbumKey));
				break;
			case ContextMenuItemAction.Sync:
			case ContextMenuItemAction.RemoveSync:
				Session.OfflineSync.SetSynced (source, action == ContextMenuItemAction.Sync);
				break;
			}
		}

		static void Done (SelbevioError error)
		{
			ThreadAssist.ProxyToMain (() => {
				if (error != null) {
					DialogManager.ShowToast (ToastType.Error, error.Message);
					return;
				}
				var handler = SourcesChanged;
				if (handler != null)
					handler ();
			});
		}

		// Plays the source's streamable tracks (fetched when the model holds none) from the first,
		// or shuffled, and opens the now-playing screen.
		public static void Play (Source source, bool shuffle)
		{
			var album = source as Album;
			if (source is Track)
				Play (source, new [] { (Track)source }, 0, shuffle);
			else if (album != null && album.Tracks.Count > 0)
				Play (source, album.Tracks, 0, shuffle);
			else
				Session.WebService.GetSourcePage (source.ObjectKey, result => ThreadAssist.ProxyToMain (() => {
					if (result.IsSuccess)
						Play (source, result.Result.Tracks, 0, shuffle);
					else
						DialogManager.ShowToast (ToastType.Error, result.Error.Message);
				}));
		}

		public static void Play (Source source, IEnumerable<Track> tracks, int index, bool shuffle)
		{
			var list = tracks.ToList ();
			if (!list.Any (t => t.CanStream))
				return;
			if (shuffle) {
				SelbevioPlayerFrontend.Shuffle = true;
				lock (random)
					index = random.Next (list.Count);
			}
			SelbevioPlayerFrontend.Load (source, list, index);
			NavigationManager.NavigateToNowPlaying ();
		}
	}
}
