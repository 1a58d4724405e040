/*
 * Lists sources with their icon, their name and a secondary line that depends on the source kind.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;

using Selbevio.Data;
using Selbevio.Data.Models;

namespace Selbevio.UI.Android.Adapters {

	public class SyncListAdapter : BaseListModelAdapter<Source, ListItemView> {

		public SyncListAdapter (Context context, ListModel<Source> list) : base (context, list) {
		}

		protected override ListItemView CreateView (Source model,
		                                            View.IOnClickListener activated_listener,
		                                            View.IOnClickListener action_activated_listener) {
			return new ListItemView (this.Context, activated_listener, action_activated_listener);
		}

		protected override void PopulateView (Source model, ListItemView view) {
			// Every row uses the source's own icon, whatever its kind.
			view.SetImageUri (model.IconUri);
			view.SetText (model.Name, GetSecondary (model));
			view.SetSource (model, null);
		}

		/// <summary>
		/// Tracks and albums show their artist, playlists their creator; any other source gets no
		/// secondary text.
		/// </summary>
		private string GetSecondary(Source source) {
			var track = source as Track;
			var album = source as Album;
			var playlist = source as Playlist;
			if (track != null) {
				return track.ArtistName;
			} else if (album != null) {
				return album.ArtistName;
			} else if (playlist != null) {
				return Selbevio.Localization.SelbevioCatalog.GetPlaylistCreatorString (playlist);
			}
			return null;
		}
	}

}
