using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class UsersPresenter : ListModelPresenter<IUsersView, User>
	{
		readonly string user_key;
		readonly string list_type;

		public UsersPresenter (string userKey, string listType, IUsersView view) : base (view, 0)
		{
			user_key = userKey;
			list_type = listType;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<User>> loaded, Action<string> failed)
		{
			throw new NotImplementedException ();
		}
	}
}
