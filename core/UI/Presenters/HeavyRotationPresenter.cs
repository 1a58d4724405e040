/*
 * The whole list comes from one GetHeavyRotation call for the given number of days; the base
 * class's offset and count are not passed on. The empty text is set only for the signed-in user's
 * own rotation, worded for the network or for the user.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// The albums and playlists a user (the signed-in one without a key) played most in the last
	// days; a tap opens one.
	public class HeavyRotationPresenter : ListModelPresenter<IHeavyRotationView, ObjectModel>
	{
		readonly string user_key;
		readonly int days;

		public HeavyRotationPresenter (string userKey, IHeavyRotationView view, int days, bool network, bool scopes) : base (view, 0)
		{
			user_key = userKey;
			this.days = days;
			// A null key means the signed-in user, so it also gets the personal text. For anyone
			// else the empty text is left as the base class has it.
			if (userKey == null || (Session.CurrentUser != null && userKey == Session.CurrentUser.ObjectKey))
				EmptyText = network ? Catalog.GetString ("Your network's heavy rotation is a selection of your friends' top albums.")
					: Catalog.GetString ("Your heavy rotation is a selection of your top albums.");
			Load (ListLoadType.Reload, 0);
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<ObjectModel>> loaded, Action<string> failed)
		{
			Session.WebService.GetHeavyRotation (user_key, days, result => {
				if (result.IsSuccess)
					loaded (result.Result);
				else
					failed (result.Error.Message);
			});
		}

		protected override void OnItemActivated (object sender, int index, ObjectModel item)
		{
			if (item != null)
				NavigationManager.Navigate (item, null);
		}
	}
}
