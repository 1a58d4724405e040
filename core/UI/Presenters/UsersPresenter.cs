/*
 * Fetches a user's followers or the people the user follows in a single request. Before handing
 * the users over, sets the empty text using the returned user's name and whether that user is the
 * signed-in user.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// A user's followers or the people the user follows (by listType); a row opens that user.
	public class UsersPresenter : ListModelPresenter<IUsersView, User>
	{
		public const string Followers = "followers";
		public const string Following = "following";

		readonly string user_key;
		readonly string list_type;

		public UsersPresenter (string userKey, string listType, IUsersView view) : base (view, 0)
		{
			user_key = userKey;
			// Any listType other than Following, null included, becomes Followers.
			list_type = listType == Following ? Following : Followers;
			Load (ListLoadType.Reload, 0);
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<User>> loaded, Action<string> failed)
		{
			// offset and count are not used; one request returns the whole list.
			Session.WebService.GetPeople (user_key, list_type, result => {
				if (!result.IsSuccess) {
					failed (result.Error.Message);
					return;
				}
				var user = result.Result.User;
				bool me = ActivityStreamPresenter.IsMe (user);
				string text;
				if (list_type == Following)
					text = me ? Catalog.GetGenderString (user, "You aren't following anybody.", null)
						: Catalog.GetGenderString (user, "{0} isn't following anybody.", "{0} is the name of a user");
				else
					text = me ? Catalog.GetGenderString (user, "Nobody is following you.", null)
						: Catalog.GetGenderString (user, "{0} has no followers.", "{0} is the name of a user");
				// The empty text is set before loaded runs. Format fills {0} with the user's name,
				// and the texts for the signed-in user have no {0}.
				EmptyText = Catalog.Format (text, user.Name);
				loaded (result.Result);
			});
		}

		protected override void OnItemActivated (object sender, int index, User item)
		{
			NavigationManager.Navigate (typeof (IUserView), item);
		}
	}
}
