/*
 * The history comes in one request. Before the items reach the list, the empty text is worded from
 * the returned user: second person when IsMe matches the signed-in user, otherwise with the user's
 * name.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// The sources the user (null: the signed-in user) played lately, the latest first; a row opens its page.
	public class HistoryPresenter : ListModelPresenter<IHistoryView, ObjectModel>
	{
		readonly string user_key;

		public HistoryPresenter (string userKey, IHistoryView view) : base (view, 0)
		{
			user_key = userKey;
			Load (ListLoadType.Reload, 0);
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<ObjectModel>> loaded, Action<string> failed)
		{
			Session.WebService.GetHistory (user_key, result => {
				if (!result.IsSuccess) {
					failed (result.Error.Message);
					return;
				}
				var user = result.Result.User;
				// Set before loaded runs, so the text is in place if the list turns out empty.
				EmptyText = ActivityStreamPresenter.IsMe (user)
					? Catalog.GetGenderString (user, "You haven't played any music.", null)
					: Catalog.Format (Catalog.GetGenderString (user, "{0} hasn't played any music.", "{0} is the name of a user"), user.Name);
				loaded (result.Result);
			});
		}

		protected override void OnItemActivated (object sender, int index, ObjectModel item)
		{
			NavigationManager.Navigate (item, null);
		}
	}
}
