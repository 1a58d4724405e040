using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class TopChartsPresenter : ListModelPresenter<ITopChartsView, ObjectModel>
	{
		public TopChartsPresenter (ITopChartsView view, int pageSize) : base (view, pageSize)
		{
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<ObjectModel>> loaded, Action<string> failed)
		{
			throw new NotImplementedException ();
		}
	}
}
