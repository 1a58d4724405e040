/*
 * Shows playlist groups as a sectioned list: each group contributes a header row titled by its
 * involvement, then its playlists. The indexer, Count, GetItemViewType and GetInvolvement walk the
 * same flat layout of one header plus items per group. Unlike the artist adapter, empty groups are
 * kept, so they still produce a header row with nothing under it. The groups list is taken from
 * the caller and only read here, so the rows follow that list as given.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Views;
using Android.Widget;

using Selbevio.Data;
using Selbevio.Data.Models;

using Vernacular;

namespace Selbevio.UI.Android.Adapters {

	public class PlaylistsListAdapter : BaseListAdapter<Playlist, ListItemView> {
		protected enum ViewType {
			Header,
			Playlist
		}

		readonly IList<PlaylistGroup> groups;
		readonly string owned_title;

		/// <summary>
		/// Position 0 of each group is its header and yields null; with groups of 1 and 2
		/// playlists, position 3 maps to the second group's first playlist.
		/// </summary>
		public override Playlist this[int position] {
			get {
				foreach (var group in groups) {
					if (position == 0) return null;
					int len = group.Playlists.Count + 1;
					if (position < len) return group.Playlists[position - 1];
					position -= len;
				}
				return null;
			}
		}
		public override int Count {
			get {
				int total = 0;
				foreach (var group in groups) total += 1 + group.Playlists.Count;
				return total;
			}
		}
		public override bool AreAllItemsEnabled () {
			return false;
		}
		public override bool IsEnabled (int position) {
			return GetItemViewType (position) != (int)ViewType.Header;
		}

		public override int ViewTypeCount {
			get { return Enum.GetValues (typeof (ViewType)).Length; }
		}
		public override int GetItemViewType (int position) {
			foreach (var group in groups) {
				if (position == 0) return (int)ViewType.Header;
				int len = group.Playlists.Count + 1;
				if (position < len) return (int)ViewType.Playlist;
				position -= len;
			}
			return base.GetItemViewType (position);
		}
		public override View GetView (int position, View convertView, ViewGroup parent) {
			// Recycled header views arrive as TextViews; past the end GetInvolvement yields None
			// and the header text is left as it was.
			if (GetItemViewType (position) == (int)ViewType.Header) {
				var text_view = (convertView as TextView) ?? Inflater.Inflate (Resource.Layout.list_section_header, null) as TextView;
				var group = GetInvolvement (position);
				if (group != PlaylistInvolvement.None) {
					var description = GetTitle (group);
					text_view.Text = description;
				}
				return text_view;
			}
			return base.GetView (position, convertView, parent);
		}

		public PlaylistsListAdapter (Context context, IList<PlaylistGroup> groups, string owned_title)
				: base (context) {
			this.groups = groups;
			this.owned_title = owned_title;
		}

		/// <summary>
		/// Without a given title, the owned group's header uses the localized default.
		/// </summary>
		public PlaylistsListAdapter (Context context, IList<PlaylistGroup> groups) : base (context) {
			this.groups = groups;
			this.owned_title = Catalog.GetString ("Yours");
		}

		protected override ListItemView CreateView (Playlist model, View.IOnClickListener activated_listener, View.IOnClickListener action_activated_listener) {
			return new ListItemView (this.Context, activated_listener, action_activated_listener);
		}

		protected override void PopulateView (Playlist model, ListItemView view) {
			var user = Session.CurrentUser.ObjectKey;
			var track_count = Selbevio.Localization.SelbevioCatalog.GetSongCountString ((int)model.Length);
			// Playlists owned by the current user show only the song count; others are prefixed by
			// their creator.
			var secondary = model.OwnerKey == user ? track_count : Catalog.Format ("{0} – {1}", Selbevio.Localization.SelbevioCatalog.GetPlaylistCreatorString (model), track_count);
			view.SetText (model.Name, secondary);
			view.SetSource (model, null);
		}

		/// <summary>
		/// Returns the involvement of the group holding the position, for its header and its
		/// playlists alike.
		/// </summary>
		protected virtual PlaylistInvolvement GetInvolvement (int position) {
			foreach (var group in groups) {
				var list = group.Playlists;
				int len = list.Count + 1;
				if (position < len) return group.Involvement;
				position -= len;
			}
			return PlaylistInvolvement.None;
		}
		private string GetTitle (PlaylistInvolvement involvement) {
			switch (involvement) {
			case PlaylistInvolvement.Owned: return this.owned_title;
			case PlaylistInvolvement.Collaborating: return Catalog.GetString ("Collaborations");
			case PlaylistInvolvement.Subscribed: return Catalog.GetString ("Subscribed");
			// Any other involvement gets a localized fallback header.
			default: return Catalog.GetString ("Unknown");
			}
		}
	}

}
