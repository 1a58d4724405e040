using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class HistoryPresenter : ListModelPresenter<IHistoryView, ObjectModel>
	{
		readonly string user_key;

		public HistoryPresenter (string userKey, IHistoryView view) : base (view, 0)
		{
			user_key = userKey;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<ObjectModel>> loaded, Action<string> failed)
		{
			throw new NotImplementedException ();
		}
	}
}
