/*
 * The list mirrors SelbevioPlayerFrontend.PlaySequence: each fetch hands its tracks to the base
 * list, and a queue change reloads it. When the queue's source key changes, the header is hidden
 * and the source is requested. ShowSource draws the header only if that key is still current, so a
 * late reply for an older queue is dropped. Track and status changes pass to the view on the main
 * thread, and a tapped row plays by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selbevio.Data;
using Selbevio.Localization;
using Selbevio.Player;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// The tracks of the player's queue in list order under the header of their source; the adapter
	// marks the playing row, and a row plays its track.
	public class PlayerListPresenter : ListModelPresenter<IPlayerListView, Track>
	{
		/// <summary>
		/// Key of the queue source the header belongs to. It is compared on each fetch and checked
		/// again when the source arrives.
		/// </summary>
		ObjectKey source_key;
		/// <summary>
		/// The fetched source, null until it arrives; the source menu does nothing while it is
		/// null.
		/// </summary>
		Source source;

		public PlayerListPresenter (IPlayerListView view) : base (view, 0)
		{
			EmptyText = Catalog.GetString ("No songs");
			view.SourceActionActivated += OnSourceActionActivated;
			SelbevioPlayerFrontend.PlaySequenceChanged += OnPlaySequenceChanged;
			SelbevioPlayerFrontend.CurrentTrackChanged += OnTrackChanged;
			SelbevioPlayerFrontend.StatusChanged += OnStatusChanged;
			view.SetShowHeader (false);
			Load (ListLoadType.Reload, 0);
		}

		protected override void OnDispose ()
		{
			base.OnDispose ();
			View.SourceActionActivated -= OnSourceActionActivated;
			SelbevioPlayerFrontend.PlaySequenceChanged -= OnPlaySequenceChanged;
			SelbevioPlayerFrontend.CurrentTrackChanged -= OnTrackChanged;
			SelbevioPlayerFrontend.StatusChanged -= OnStatusChanged;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<Track>> loaded, Action<string> failed)
		{
			var sequence = SelbevioPlayerFrontend.PlaySequence;
			var key = sequence.SourceKey;
			if (key != source_key) {
				source_key = key;
				source = null;
				View.SetShowHeader (false);
				// Null and empty keys mean the queue has no source, so the header stays hidden.
				if (key != null && key != ObjectKey.Empty)
					Session.WebService.GetSource (key, result => {
						if (result.IsSuccess)
							OnMain (() => ShowSource (key, result.Result));
					});
			}
			// ToList takes a copy at fetch time, so later queue changes reach the list only
			// through the reload on PlaySequenceChanged.
			loaded (sequence.Tracks.ToList ());
		}

		void ShowSource (ObjectKey key, Source found)
		{
			if (key != source_key || found == null)
				return;
			source = found;
			var album = found as Album;
			var playlist = found as Playlist;
			// The second header line is the artist for an album, the creator text for a playlist,
			// and nothing for any other source.
			string secondary = album != null ? album.ArtistName : playlist != null ? SelbevioCatalog.GetPlaylistCreatorString (playlist) : null;
			var menu = View as IContextMenuView;
			if (menu != null)
				menu.SourceContextForTracks = found;
			View.SetSource (found);
			View.SetSourceImageUri (found.IconUri);
			View.SetSourceText (found.Name, secondary, SelbevioCatalog.GetSongCountString (SelbevioPlayerFrontend.PlaySequence.Count));
			// Artist names are turned on for every source except an album.
			View.SetDisplayArtists (album == null);
			View.SetShowHeader (true);
		}

		protected override void OnItemActivated (object sender, int index, Track item)
		{
			// The list is loaded in queue order, so the row index is the queue index.
			SelbevioPlayerFrontend.PlayIndex (index);
		}

		void OnSourceActionActivated (object sender, object userData)
		{
			var menu = View as IContextMenuView;
			if (menu != null && source != null)
				menu.ShowMenu (source, userData);
		}

		void OnPlaySequenceChanged (object sender, EventArgs args)
		{
			OnMain (() => Load (ListLoadType.Reload, 0));
		}

		void OnTrackChanged (object sender, EventArgs args)
		{
			OnMain (View.OnPlayerTrackChanged);
		}

		void OnStatusChanged (object sender, EventArgs args)
		{
			OnMain (View.OnPlayerStatusChanged);
		}
	}
}
