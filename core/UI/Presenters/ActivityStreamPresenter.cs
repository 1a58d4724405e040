/*
 * Pages are fetched from the web service PageSize updates at a time, and count serves as the
 * offset of the next page. A reload asks from offset 0 and resets count. An append asks from count
 * and adds the page's size to it. IsLoading lets one request run at a time. HasMore is cleared
 * when a page comes back without Updates or an append fails, and that stops further appends.
 * Replies are handled on the main thread through OnMain.
 */
using System;
using System.Linq;
using Selbevio.Data;
using Selbevio.Data.Updates;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// Pages the feed of the user (null: the signed-in user) and, with network, of those the user
	// follows; a page whose Updates is null is the end.
	public class ActivityStreamPresenter : ListPresenter<IActivityStreamView, Update>
	{
		/// <summary>
		/// After a reload of 20 and two full appends, count is 60, so the next append asks the
		/// service for offset 60.
		/// </summary>
		const int PageSize = 20;

		readonly string user_key;
		readonly bool network;
		/// <summary>
		/// Number of updates shown so far. It is the offset of the next page, and it decides
		/// whether a reload shows the full loading state.
		/// </summary>
		int count;

		public ActivityStreamPresenter (string userKey, IActivityStreamView view, bool network) : base (view)
		{
			user_key = userKey;
			this.network = network;
			Load (ListLoadType.Reload, 0);
		}

		protected override void Load (ListLoadType type, int index)
		{
			bool append = type == ListLoadType.Append;
			if (IsLoading || (append && !HasMore))
				return;
			IsLoading = true;
			// An append shows only the scroll spinner. A reload over a list that already has items
			// keeps them on screen instead of showing the loading state.
			if (append)
				View.ShowScrollLoadingIndicator = true;
			else if (count == 0)
				ShowLoading ();
			Session.WebService.GetActivityStream (user_key, network, append ? count : 0, PageSize, result => OnMain (() => {
				IsLoading = false;
				if (append)
					View.ShowScrollLoadingIndicator = false;
				// A failed append only stops paging and leaves the shown items. A failed reload
				// replaces the list with the error view.
				if (!result.IsSuccess) {
					if (append)
						HasMore = false;
					else
						ShowError (result.Error.Message, true, Session.ManualOffline);
					return;
				}
				var set = result.Result;
				// Null Updates counts as zero items and marks the last page, so HasMore turns
				// false.
				int n = set.Updates == null ? 0 : set.Updates.Count ();
				HasMore = set.Updates != null;
				if (append) {
					count += n;
					View.AddRangeToUpdateSet (set);
					return;
				}
				count = n;
				// The view always gets a non-null array, so a reload that returns nothing still
				// clears the old items.
				View.SetUpdateSet (new UpdateSet { Updates = set.Updates ?? new Update [0], User = set.User });
				if (n > 0)
					ShowList ();
				else if (IsMe (set.User))
					ShowEmpty (Catalog.GetGenderString (set.User, "You don't have any activity.", null), null);
				else
					ShowEmpty (Catalog.Format (Catalog.GetGenderString (set.User, "{0} has no activity.", "{0} is the name of a user"), set.User.Name), null);
			}));
		}

		/// <summary>
		/// True only when both users are known and the key matches the signed-in user's key;
		/// HistoryPresenter uses it for its empty text as well.
		/// </summary>
		internal static bool IsMe (User user)
		{
			var me = Session.CurrentUser;
			return me != null && user != null && me.ObjectKey == user.ObjectKey;
		}
	}
}
