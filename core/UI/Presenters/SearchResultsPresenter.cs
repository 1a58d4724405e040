/*
 * Searches all five types at once, three hits each, and keeps only the answer to the latest query.
 * A new query from the view resets loading and reloads, and an older answer is dropped when it
 * arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selbevio.Data;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// The first few results of each type, each type's "more" row opening all of that type; with
	// play-from-search the first track, album or playlist found starts playing.
	public class SearchResultsPresenter : ListPresenter<ISearchResultsView, ObjectModel>
	{
		/// <summary>
		/// Order matters: the view lays the groups out in this order, and play-from-search skips
		/// Artist to look at Album, Track and Playlist.
		/// </summary>
		public static readonly IList<Type> Types = new [] { typeof (Artist), typeof (Album), typeof (Track), typeof (Playlist), typeof (User) };
		const int ShownPerType = 3;

		string query;
		bool play_from_search;

		public SearchResultsPresenter (string query, bool playFromSearch, ISearchResultsView view) : base (view)
		{
			view.UpdatedQuery += OnUpdatedQuery;
			view.MoreActivated += OnMoreActivated;
			OnUpdatedQuery (query, playFromSearch);
		}

		protected override void OnDispose ()
		{
			base.OnDispose ();
			View.UpdatedQuery -= OnUpdatedQuery;
			View.MoreActivated -= OnMoreActivated;
		}

		void OnUpdatedQuery (string query, bool playFromSearch)
		{
			this.query = (query ?? "").Trim ();
			play_from_search = playFromSearch;
			// Cleared so the new query starts even while an older search is still running.
			IsLoading = false;
			Load (ListLoadType.Reload, 0);
		}

		protected override void Load (ListLoadType type, int index)
		{
			if (type == ListLoadType.Append || IsLoading)
				return;
			if (query.Length == 0) {
				ShowEmpty (Catalog.GetString ("No results"), Catalog.GetString ("Type what you are looking for."));
				return;
			}
			IsLoading = true;
			ShowLoading ();
			var asked = query;
			Session.WebService.Search (asked, Types, 0, ShownPerType, result => OnMain (() => {
				// An older query's answer returns here without touching IsLoading, which the
				// newest search still owns.
				if (asked != query)
					return;
				IsLoading = false;
				if (!result.IsSuccess) {
					ShowError (result.Error.Message, true, Session.ManualOffline);
					return;
				}
				// The empty pane shows only when every type's count is zero; a single user hit is
				// enough for the list.
				if (result.Result.Counts.Values.All (c => c == 0)) {
					ShowEmpty (Catalog.Format (Catalog.GetString ("No results for \"{0}\""), asked), null);
					return;
				}
				View.SetResults (Types, result.Result);
				ShowList ();
				if (play_from_search) {
					// Cleared first so a later reload of the same query does not start playback
					// again.
					play_from_search = false;
					// Takes the first source that can stream from those three groups, in that
					// order; if there is none, playback is left alone.
					var first = Types.Skip (1).Take (3).SelectMany (t => result.Result.Groups [t]).OfType<Source> ().FirstOrDefault (s => s.CanStream);
					if (first != null)
						SourceContextPresenter.Play (first, false);
				}
			}));
		}

		protected override void OnItemActivated (object sender, int index, ObjectModel item)
		{
			var track = item as Track;
			if (track != null)
				SourceContextPresenter.Play (track, false);
			else if (item is Source || item is User)
				NavigationManager.Navigate (item, null);
		}

		void OnMoreActivated (object sender, Type type)
		{
			NavigationManager.Navigate (typeof (ISearchResultListView), new Dictionary<string, string> {
				{ NavigationManager.EXTRAS_TYPE, type.Name }, { NavigationManager.EXTRAS_QUERY, query }
			});
		}
	}
}
