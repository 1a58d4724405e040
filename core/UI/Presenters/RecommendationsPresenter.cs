/*
 * Asks the web service for recommendations from the offset the base class passes, which is the
 * number of albums shown so far, and reports the answer or the error message through the given
 * callbacks.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// Albums recommended to a user (the signed-in one without a key), a page at a time; a tap
	// opens the album.
	public class RecommendationsPresenter : ListModelPresenter<IRecommendedView, RecommendedAlbum>
	{
		readonly string user_key;

		public RecommendationsPresenter (string userKey, IRecommendedView view, int pageSize) : base (view, pageSize)
		{
			user_key = userKey;
			var user = Session.CurrentUser;
			// The empty text is worded with the signed-in user's gender, read once here.
			EmptyText = Catalog.GetGenderString (user, "We don't have any recommendations for you.", null);
			Load (ListLoadType.Reload, 0);
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<RecommendedAlbum>> loaded, Action<string> failed)
		{
			Session.WebService.GetRecommendations (user_key, offset, count, result => {
				if (result.IsSuccess)
					loaded (result.Result);
				else
					failed (result.Error.Message);
			});
		}

		protected override void OnItemActivated (object sender, int index, RecommendedAlbum item)
		{
			// A row whose album is missing does nothing.
			if (item != null && item.Album != null)
				NavigationManager.Navigate (item.Album, null);
		}
	}
}
