using System;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class SearchResultsPresenter : ListPresenter<ISearchResultsView, ObjectModel>
	{
		readonly string query;
		readonly bool play_from_search;

		public SearchResultsPresenter (string query, bool playFromSearch, ISearchResultsView view) : base (view)
		{
			this.query = query;
			play_from_search = playFromSearch;
		}

		protected override void Load (ListLoadType type, int index)
		{
			throw new NotImplementedException ();
		}
	}
}
