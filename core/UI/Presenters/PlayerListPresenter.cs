using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class PlayerListPresenter : ListModelPresenter<IPlayerListView, Track>
	{
		public PlayerListPresenter (IPlayerListView view) : base (view, 0)
		{
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<Track>> loaded, Action<string> failed)
		{
			throw new NotImplementedException ();
		}
	}
}
