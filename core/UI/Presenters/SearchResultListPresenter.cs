/*
 * Lists every hit of one result type for a fixed query, paged through the base class; tapping a
 * track plays it, and tapping a source or user opens it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selbevio.Data;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// All the results of one type (its name in type), a page at a time.
	public class SearchResultListPresenter : ListModelPresenter<ISearchResultListView, ObjectModel>
	{
		readonly Type type;
		readonly string query;

		public SearchResultListPresenter (ISearchResultListView view, string type, string query, int pageSize) : base (view, pageSize)
		{
			// Matches the name against SearchResultsPresenter.Types; an unknown name leaves type
			// null, so Fetch hands back nothing and the empty text shows.
			this.type = SearchResultsPresenter.Types.FirstOrDefault (t => t.Name == type);
			this.query = query;
			EmptyText = Catalog.Format (Catalog.GetString ("No results for \"{0}\""), query);
			Load (ListLoadType.Reload, 0);
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<ObjectModel>> loaded, Action<string> failed)
		{
			if (type == null || String.IsNullOrWhiteSpace (query)) {
				loaded (null);
				return;
			}
			Session.WebService.Search (query, new [] { type }, offset, count, result => {
				if (result.IsSuccess)
					loaded (result.Result.Groups [type]);
				else
					failed (result.Error.Message);
			});
		}

		protected override void OnItemActivated (object sender, int index, ObjectModel item)
		{
			var track = item as Track;
			if (track != null)
				SourceContextPresenter.Play (track, false);
			else if (item is Source || item is User)
				NavigationManager.Navigate (item, null);
		}
	}
}
