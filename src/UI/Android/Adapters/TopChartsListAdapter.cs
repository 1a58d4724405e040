/*
 * Shows chart entries of mixed type as rows with the model's icon and up to three text lines
 * chosen per type.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;

using Selbevio.Data;
using Selbevio.Data.Models;

namespace Selbevio.UI.Android.Adapters {

	public class TopChartsListAdapter : BaseListModelAdapter<ObjectModel, ListItemView> {

		public TopChartsListAdapter (Context context, ListModel<ObjectModel> list): base (context, list) {
		}

		protected override ListItemView CreateView (ObjectModel model, View.IOnClickListener activated_listener, View.IOnClickListener action_activated_listener) {
			return new ListItemView (this.Context, activated_listener, action_activated_listener);
		}

		protected override void PopulateView (ObjectModel model, ListItemView view) {
			var artist = model as Artist;
			var album = model as Album;
			var track = model as Track;
			var playlist = model as Playlist;
			string source1 = null;
			string source2 = null;
			string source3 = null;
			// Artists fill two lines (name and album count); albums, tracks and playlists fill
			// three; other models show only their name.
			if (artist != null) {
				source1 = artist.Name;
				source2 = Selbevio.Localization.SelbevioCatalog.GetAlbumCountString ((int)artist.AlbumCount);
			} else if (album != null) {
				source1 = album.Name;
				source2 = album.ArtistName;
				source3 = Selbevio.Localization.SelbevioCatalog.GetSongCountString ((int)album.Length);
			} else if (track != null) {
				source1 = track.Name;
				source2 = track.ArtistName;
				// Track rows use the album name as third line instead of a count.
				source3 = track.AlbumName;
			} else if (playlist != null) {
				source1 = playlist.Name;
				source2 = Selbevio.Localization.SelbevioCatalog.GetPlaylistCreatorString (playlist);
				source3 = Selbevio.Localization.SelbevioCatalog.GetSongCountString ((int)playlist.Length);
			} else {
				source1 = model.Name;
			}
			// Unlike the play sequence adapter, icons are kept for every kind.
			view.SetImageUri (model.IconUri);
			// The source binding is null for models that are not sources.
			view.SetSource (model as Source, null);
			view.SetText (source1, source2, source3);
		}
	}

}
