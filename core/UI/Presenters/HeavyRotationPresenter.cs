using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class HeavyRotationPresenter : ListModelPresenter<IHeavyRotationView, ObjectModel>
	{
		readonly string user_key;
		readonly int days;
		readonly bool network;
		readonly bool scopes;

		public HeavyRotationPresenter (string userKey, IHeavyRotationView view, int days, bool network, bool scopes) : base (view, 0)
		{
			user_key = userKey;
			this.days = days;
			this.network = network;
			this.scopes = scopes;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<ObjectModel>> loaded, Action<string> failed)
		{
			throw new NotImplementedException ();
		}
	}
}
