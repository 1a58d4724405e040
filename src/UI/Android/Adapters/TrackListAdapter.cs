/*
 * Shows tracks as one- or two-line rows, the second line being the artist when DisplayArtists is
 * on; the player list adapter builds on it.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;

using Selbevio.UI.Android;
using Selbevio.Data;
using Selbevio.Data.Models;

namespace Selbevio.UI.Android.Adapters {

	public class TrackListAdapter : BaseListModelAdapter<Track, ListItemView> {
		protected bool display_artists;
		/// <summary>
		/// Passed to every row's SetSource together with its track.
		/// </summary>
		Source track_source_context;

		public override bool AreAllItemsEnabled () {
			return true;
		}

		public bool DisplayArtists {
			get { return display_artists; }
			// Refreshes the list only when the value actually changes.
			set {
				if (display_artists != value) {
					display_artists = value;
					NotifyDataSetChanged ();
				}
			}
		}

		public TrackListAdapter (Context context, ListModel<Track> list, Source trackSourceContext, bool displayArtists) : base (context, list) {
			this.display_artists = displayArtists;
			this.track_source_context = trackSourceContext;
		}

		protected override ListItemView CreateView (Track model,
		                                            View.IOnClickListener activated_listener,
		                                            View.IOnClickListener action_activated_listener) {
			var view = new ListItemView (this.Context, activated_listener, action_activated_listener);
			// The line mode is taken from the setting current when the view is created.
			view.IsSingleLine = !display_artists;
			return view;
		}

		protected override void PopulateView (Track model, ListItemView view) {
			if (view is null) return;
			// A null model gives null text and no artist instead of throwing.
			string artist = (!display_artists || model is null) ? null : model.ArtistName;
			var track = (model is null) ? null : model.Name;
			view.SetText (track, artist);
			view.SetSource (model, track_source_context);
		}
	}
}
