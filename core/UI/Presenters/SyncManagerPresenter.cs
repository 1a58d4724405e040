using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class SyncManagerPresenter : ListModelPresenter<ISyncManagerView, Source>
	{
		public SyncManagerPresenter (ISyncManagerView view) : base (view, 0)
		{
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<Source>> loaded, Action<string> failed)
		{
			throw new NotImplementedException ();
		}
	}
}
