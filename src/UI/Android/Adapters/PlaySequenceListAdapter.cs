/*
 * Renders a list of mixed models as rows, choosing the title and two subtitle lines by the model's
 * concrete type (artist, album, track, playlist or user), with just the plain name for anything
 * else.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Selbevio.Data;
using Selbevio.Data.Models;

namespace Selbevio.UI.Android.Adapters {

	public class PlaySequenceListAdapter : BaseListModelAdapter<ObjectModel, ListItemView> {

		public PlaySequenceListAdapter (Context context, ListModel<ObjectModel> list)
			: base (context, list) {
		}

		protected override ListItemView CreateView (ObjectModel model,
		                                            View.IOnClickListener activated_listener,
		                                            View.IOnClickListener action_activated_listener)
		{
			return new ListItemView (this.Context, activated_listener, action_activated_listener);
		}

		protected override void PopulateView (ObjectModel model, ListItemView view) {
			var artist = model as Artist;
			var album = model as Album;
			var song = model as Track;
			var playlist = model as Playlist;
			var user = model as User;

			string title = null;
			string album_name = null;
			string source_info = null;
			// Each row starts with its model's own icon; artists and tracks clear it, so those
			// rows get no image.
			var icon = model.IconUri;
			// Null for models that are not sources; passed to SetSource as is.
			var source = model as Source;

			// The type checks run in this order, and the first matching branch decides the row's
			// text.
			if (artist != null) {
				icon = null;
				title = artist.Name;
				album_name = Selbevio.Localization.SelbevioCatalog.GetAlbumCountString ((int)artist.AlbumCount);
			} else if (album != null) {
				title = album.Name;
				album_name = album.ArtistName;
				source_info = Selbevio.Localization.SelbevioCatalog.GetSongCountString ((int)album.Length);
			} else if (song != null) {
				icon = null;
				title = song.Name;
				album_name = song.ArtistName;
			} else if (playlist != null) {
				title = playlist.Name;
				// Playlists show their creator, then the song count.
				album_name = Selbevio.Localization.SelbevioCatalog.GetPlaylistCreatorString (playlist);
				source_info = Selbevio.Localization.SelbevioCatalog.GetSongCountString ((int)playlist.Length);
			} else if (user != null) {
				title = user.Name;
				album_name = user.Location;
			} else {
				title = model.Name;
			}

			view.SetImageUri (icon);
			view.SetSource (source, null);
			view.SetText (title, album_name, source_info);
		}
	}

}
