/*
 * Fills grid items for a mixed list of albums and playlists, showing name, artist or owner, and a
 * localized song count.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;

using Selbevio.Data;
using Selbevio.Data.Models;

using UI.Android;

namespace Selbevio.UI.Android.Adapters {

	public class HeavyRotationListAdapter : BaseListModelAdapter<ObjectModel, GridListItemView> {

		public HeavyRotationListAdapter (Context context, ListModel<ObjectModel> list): base (context, list) {
		}

		protected override GridListItemView CreateView (ObjectModel model,
		                                                View.IOnClickListener activated_listener,
		                                                View.IOnClickListener action_activated_listener) {
			var view = new GridListItemView (this.Context, activated_listener, action_activated_listener);
			return view;
		}

		protected override void PopulateView (ObjectModel model, GridListItemView view) {
			// Albums and playlists supply the second line and the track count; any other model
			// keeps a null subtitle and a count of zero.
			var album = model as Album;
			var playlist = model as Playlist;
			string artist = null;
			// Length is a long and is narrowed to int for the count text.
			long track_count = 0;
			if (album != null) {
				artist = album.ArtistName;
				track_count = album.Length;
			}
			if (playlist != null) {
				artist = playlist.OwnerName;
				track_count = playlist.Length;
			}
			// Models that are not sources pass null here.
			view.PopulateImageAndSource (model as Source, null);
			view.SetText (model.Name,
			              artist,
			              Selbevio.Localization.SelbevioCatalog.GetSongCountString ((int)track_count));
		}
	}

}
