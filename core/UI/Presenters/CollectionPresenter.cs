using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class CollectionPresenter : ListModelPresenter<ICollectionView, Artist>
	{
		readonly string user_key;

		public CollectionPresenter (string userKey, ICollectionView view) : base (view, 0)
		{
			user_key = userKey;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<Artist>> loaded, Action<string> failed)
		{
			throw new NotImplementedException ();
		}
	}
}
