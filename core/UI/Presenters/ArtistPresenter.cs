/*
 * Load starts the albums request and the top-tracks request together and joins them with a
 * countdown. Each callback runs on the main thread, stores its result and the first error, and
 * calls done. Only the second call fills the view or shows the error. The stored lists then serve
 * taps: a track plays the top-tracks list from its position, and an album opens its page. The
 * radio button asks for the artist's tracks in a request of its own and plays them shuffled.
 */
using System;
using Selbevio.Data;
using Selbevio.Data.API;
using Selbevio.Data.Models;
using Selbevio.Net;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// An artist's albums and most played tracks; the "more" rows open all of them, the radio
	// header plays the artist's tracks shuffled.
	public class ArtistPresenter : ListPresenter<IArtistView, ObjectModel>
	{
		/// <summary>
		/// Number of top tracks asked for. The view also gets Total, which can be larger than this.
		/// </summary>
		const int TopTracks = 10;

		readonly string key;
		ListModel<Album> albums;
		ArtistTracks tracks;

		public ArtistPresenter (string key, IArtistView view) : base (view)
		{
			this.key = key;
			view.ArtistRadioActivated += OnArtistRadioActivated;
			view.MoreActivated += OnMoreActivated;
			view.SetArtistRadioEnabled (false);
			Load (ListLoadType.Reload, 0);
		}

		protected override void OnDispose ()
		{
			base.OnDispose ();
			View.ArtistRadioActivated -= OnArtistRadioActivated;
			View.MoreActivated -= OnMoreActivated;
		}

		Artist Artist {
			// Uses the cached model for the key when there is one, otherwise a new Artist carrying
			// only the key.
			get { return ModelFactory.GetInstance<Artist> ((ObjectKey)key) ?? new Artist ((ObjectKey)key); }
		}

		protected override void Load (ListLoadType type, int index)
		{
			// The page is loaded whole, so appends are ignored, as is a missing key.
			if (type == ListLoadType.Append || IsLoading || key == null)
				return;
			IsLoading = true;
			ShowLoading ();
			ListModel<Album> new_albums = null;
			ArtistTracks new_tracks = null;
			SelbevioError error = null;
			// Two replies are outstanding, and done goes on only when the count reaches zero,
			// whichever reply comes last. Both callbacks run through OnMain, so the counter and
			// the error are touched on the main thread.
			int waiting = 2;
			Action done = () => {
				if (--waiting > 0)
					return;
				IsLoading = false;
				if (error != null) {
					ShowError (error.Message, true, Session.ManualOffline);
					return;
				}
				albums = new_albums;
				tracks = new_tracks;
				View.SetResults (albums, tracks.Tracks, tracks.Total);
				View.SetArtistRadioEnabled (tracks.Total > 0);
				if (albums.Count + tracks.Tracks.Count == 0)
					ShowEmpty (Catalog.GetString ("No albums or songs"), null);
				else
					ShowList ();
			};
			Session.WebService.GetArtistAlbums (key, result => OnMain (() => {
				new_albums = result.Result;
				// Keeps the first error seen; a later reply does not overwrite it.
				error = error ?? result.Error;
				done ();
			}));
			Session.WebService.GetArtistTopTracks (key, 0, TopTracks, result => OnMain (() => {
				new_tracks = result.Result;
				error = error ?? result.Error;
				done ();
			}));
		}

		protected override void OnItemActivated (object sender, int index, ObjectModel item)
		{
			var track = item as Track;
			// Plays the whole top-tracks list from the tapped track. IndexOf returns -1 for a
			// track not in the list, and Math.Max turns that into 0.
			if (track != null)
				SourceContextPresenter.Play (Artist, tracks.Tracks, Math.Max (0, tracks.Tracks.IndexOf (track)), false);
			else if (item is Album)
				NavigationManager.Navigate (item, null);
		}

		void OnMoreActivated (object sender, Type type)
		{
			NavigationManager.Navigate (type == typeof (Album) ? typeof (IAlbumListView) : typeof (ISourceListView), Artist);
		}

		void OnArtistRadioActivated (object sender, EventArgs args)
		{
			View.SetArtistRadioLoading (true);
			// This request is separate from the page's top-tracks list; on success its Tracks play
			// shuffled from the first.
			Session.WebService.GetArtistTopTracks (key, 0, 0, result => OnMain (() => {
				View.SetArtistRadioLoading (false);
				if (result.IsSuccess)
					SourceContextPresenter.Play (Artist, result.Result.Tracks, 0, true);
				else
					DialogManager.ShowToast (ToastType.Error, result.Error.Message);
			}));
		}
	}
}
