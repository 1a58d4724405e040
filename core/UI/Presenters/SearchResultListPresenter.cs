using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class SearchResultListPresenter : ListModelPresenter<ISearchResultListView, ObjectModel>
	{
		readonly string type;
		readonly string query;

		public SearchResultListPresenter (ISearchResultListView view, string type, string query, int pageSize) : base (view, pageSize)
		{
			this.type = type;
			this.query = query;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<ObjectModel>> loaded, Action<string> failed)
		{
			throw new NotImplementedException ();
		}
	}
}
