/*
 * Track list for the player screen that also marks the row whose playback key matches the one now
 * playing.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;

using Selbevio.UI.Android;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.Player;

namespace Selbevio.UI.Android.Adapters {

	public class PlayerListAdapter : TrackListAdapter {

		public PlayerListAdapter (Context context, ListModel<Track> list, Source trackSourceContext, bool displayArtists) : base (context, list, trackSourceContext, displayArtists) {
		}

		protected override ListItemView CreateView (Track model, View.IOnClickListener activated_listener, View.IOnClickListener action_activated_listener) {
			var view = new PlayerListItemView (this.Context, activated_listener, action_activated_listener);
			view.IsSingleLine = !display_artists;
			// Keeps images loaded across window visibility changes.
			view.UnloadImageOnWindowVisibilityChange = false;
			return view;
		}

		protected override void PopulateView (Track model, ListItemView view) {
			base.PopulateView (model, view);
			// The view's Tag is read as the row position; the key combines track, position and
			// streamability, so the same track at another position does not match.
			var position = System.Convert.ToInt32 (view.Tag);
			bool stream = model is not null && model.CanStream;
			var key = new PlaybackKey (model, position, stream);

			if (SelbevioPlayerFrontend.CurrentPlaybackKey == key) {
				view.ImageVisibility = ViewStates.Visible;
			} else {
				// Invisible rather than Gone keeps the indicator's layout space in the row.
				view.ImageVisibility = ViewStates.Invisible;
			}
		}
	}

}
