using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class RecommendationsPresenter : ListModelPresenter<IRecommendedView, RecommendedAlbum>
	{
		readonly string user_key;

		public RecommendationsPresenter (string userKey, IRecommendedView view, int pageSize) : base (view, pageSize)
		{
			user_key = userKey;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<RecommendedAlbum>> loaded, Action<string> failed)
		{
			throw new NotImplementedException ();
		}
	}
}
