/*
 * Presents an artist list as a sectioned Android list: the artists are split into groups by
 * FilterOnceArtistGroups, empty groups are dropped, and each remaining group shows as one header
 * row followed by its artists. The indexer, Count, GetItemViewType and GetGroup all walk the same
 * flat layout, so they must stay in step with the groups field. BuildGroups rebuilds groups and
 * section titles whenever the data changes, from NotifyDataSetChanged and from the registered
 * observer. ISectionIndexer exposes the headers for fast scrolling.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Database;
using Android.Views;
using Android.Widget;

using Selbevio.UI.Android;
using Selbevio.Data;
using Selbevio.Data.Models;

using Vernacular;

namespace Selbevio.UI.Android.Adapters {
	public class CollectionListAdapter
			: BaseListModelAdapter<Artist, ListItemView>,
			  ISectionIndexer {
		
		private enum ViewType {
			Header,
			Artist
		}

		/// <summary>
		/// Non-empty groups in display order; sections holds their titles at the same indices, so a
		/// section index equals a group index.
		/// </summary>
		IList<ArtistGroup> groups;
		Java.Lang.Object[] sections;
		CollectionDataSetObserver observer;
		FilterOnceArtistGroups filter;

		/// <summary>
		/// Walks the groups, subtracting each group's size plus one header row; position 0 within a
		/// group is its header and yields null. With group sizes 2 and 3, position 4 skips 3 rows,
		/// lands on 1 in the second group and returns that group's first artist.
		/// </summary>
		public override Artist this[int position] {
			get {
				foreach (var group in groups) {
					if (position == 0) return null;
					int len = group.Count + 1;
					if (position < len) return group[position - 1];
					position -= len;
				}
				return null;
			}
		}
		public override int Count {
			get {
				int total = 0;
				// Each group adds one header row plus its artists, so group sizes 2 and 3 give 7.
				foreach (var group in groups) total += 1 + group.Count;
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
			// Two kinds of rows; the Header and Artist enum values double as the view type ids 0
			// and 1.
			get { return System.Enum.GetValues (typeof (ViewType)).Length; }
		}
		public override int GetItemViewType (int position) {
			foreach (var group in groups) {
				if (position == 0) return (int)ViewType.Header;
				int len = group.Count + 1;
				if (position < len) return (int)ViewType.Artist;
				position -= len;
			}
			return base.GetItemViewType (position);
		}
		public override View GetView (int position, View convertView, ViewGroup parent) {
			if (GetItemViewType (position) == (int)ViewType.Header) {
				// A recycled view of the header type arrives as a TextView and is reused;
				// otherwise the section header layout is inflated.
				var textView = (convertView as TextView) ?? Inflater.Inflate (Resource.Layout.list_section_header, null) as TextView;
				var group = GetGroup (position);
				if (group != null) textView.Text = group.DisplayTitle;
				return textView;
			}
			return base.GetView (position, convertView, parent);
		}
		
		public CollectionListAdapter (Context context, ListModel<Artist> list)
				: base (context, list) {
			BuildGroups (list);
			observer = new CollectionDataSetObserver (this);
			RegisterDataSetObserver (observer);
		}

		/// <summary>
		/// Regroups before any observer, the list view included, reads Count: observers are told
		/// last-registered-first, so the one registered above runs after the list view's.
		/// </summary>
		public override void NotifyDataSetChanged () {
			BuildGroups (List);
			base.NotifyDataSetChanged ();
		}

		/// <summary>
		/// Adds header plus artists for every earlier group, giving the header row of the requested
		/// section; section 1 with a first group of 2 artists yields 3.
		/// </summary>
		int ISectionIndexer.GetPositionForSection (int section) {
			int result = 0;
			for (int s = 0; s < section; ++s) {
				result += groups [s].Count + 1;
			}
			return result;
		}
		int ISectionIndexer.GetSectionForPosition (int position) {
			// Returns the index of the group containing the position; past the end this is the
			// group count.
			int index; this.GetGroup (position, out index);
			return index;
		}
		Java.Lang.Object[] ISectionIndexer.GetSections () {
			return sections;
		}

		public override void OnDestroy () {
			base.OnDestroy ();
			// Unregisters before disposing, so no further change notifications reach the disposed
			// observer; the Java section strings are then released.
			UnregisterDataSetObserver (observer);
			observer.Dispose ();
			observer = null;
			for (int i = 0; i < sections.Length; ++i) sections[i] = null;
		}
		
		protected override ListItemView CreateView (Artist model, View.IOnClickListener activated_listener, View.IOnClickListener action_activated_listener) {
			var view = new ListItemView (this.Context, activated_listener, action_activated_listener);
			// Artist rows don't make their action button clickable.
			view.IsActionButtonClickable = false;
			return view;
		}

		protected override void PopulateView (Artist model, ListItemView view) {
			view.SetSource (model, null);
			// The compilation artist is shown under a localized collective title instead of its
			// own name; the album count line appears only when the count is positive.
			var artist_name = !model.IsCompilationArtist
				? model.Name
				: Catalog.GetString ("Compilations");
			var album_count = (int)model.AlbumCount;
			if (album_count > 0) view.SetText (artist_name, Selbevio.Localization.SelbevioCatalog.GetAlbumCountString (album_count));
			else view.SetText (artist_name);
		}

		ArtistGroup GetGroup (int position) {
			int _;
			return GetGroup (position, out _);
		}

		/// <summary>
		/// Returns the group covering the position, its header row included, and that group's
		/// index; null when the position is past the end.
		/// </summary>
		ArtistGroup GetGroup (int position, out int group_index) {
			int index = 0;
			foreach (var group in groups) {
				int len = group.Count + 1;
				if (position < len) { group_index = index; return group; }
				++index;
				position -= len;
			}
			group_index = index;
			return null;
		}

		private void BuildGroups (ListModel<Artist> list) {
			filter = new FilterOnceArtistGroups (list);
			// Empty groups are removed so no header appears without rows beneath it.
			groups = filter.Groups.FindAll ((group) => group.Count > 0);
			sections = new Java.Lang.Object[groups.Count];
			for (int i = 0; i < groups.Count; ++i) sections[i] = new Java.Lang.String (groups[i].DisplayTitle);
		}

		/// <summary>
		/// Rebuilds the adapter's groups whenever its data set changes; it keeps a reference to the
		/// adapter until disposed.
		/// </summary>
		private class CollectionDataSetObserver : DataSetObserver {
			CollectionListAdapter adapter;

			public CollectionDataSetObserver (CollectionListAdapter adapter) {
				this.adapter = adapter;
			}

			public override void OnChanged () {
				adapter.BuildGroups (adapter.List);
			}

			protected override void Dispose (bool disposing) {
				base.Dispose (disposing);
				adapter = null;
			}
		}
	}

}
