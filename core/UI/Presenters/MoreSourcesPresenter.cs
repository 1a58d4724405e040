using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class MoreSourcesPresenter : ListModelPresenter<IMoreSourcesView, Source>
	{
		readonly ObjectKey key;
		readonly string type;

		public MoreSourcesPresenter (IMoreSourcesView view, ObjectKey key, string type) : base (view, 0)
		{
			this.key = key;
			this.type = type;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<Source>> loaded, Action<string> failed)
		{
			throw new NotImplementedException ();
		}
	}
}
