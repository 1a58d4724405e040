using System;
using Selbevio.Data.Updates;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class ActivityStreamPresenter : ListPresenter<IActivityStreamView, Update>
	{
		readonly string user_key;
		readonly bool network;

		public ActivityStreamPresenter (string userKey, IActivityStreamView view, bool network) : base (view)
		{
			user_key = userKey;
			this.network = network;
		}

		protected override void Load (ListLoadType type, int index)
		{
			throw new NotImplementedException ();
		}
	}
}
