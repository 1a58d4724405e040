using System;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class UserPresenter : ListPresenter<IUserView, Type>
	{
		readonly string user_key;

		public UserPresenter (string userKey, IUserView view) : base (view)
		{
			user_key = userKey;
		}

		protected override void Load (ListLoadType type, int index)
		{
			throw new NotImplementedException ();
		}
	}
}
