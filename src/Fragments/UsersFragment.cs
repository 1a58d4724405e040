/*
 * Shows a list of User models. A UsersPresenter is built from the user key and list-type strings
 * in the fragment arguments, and each ListModel passed to CreateAdapter is wrapped in a
 * UsersListAdapter.
 */
using Android.OS;
using Android.Views;

using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;

namespace Selbevio.Fragments
{
    public class UsersFragment : BaseListModelFragment<UsersListAdapter, User, ListItemView>, IUsersView
    {
        public UsersFragment()
        {
        }

        protected override void CreatePresenters(Bundle saveInstanceState)
        {
            base.CreatePresenters(saveInstanceState);

            // Both values are null when the fragment has no arguments bundle and are passed on
            // unchanged.
            var user_key = Arguments != null ? Arguments.GetString(NavigationManager.EXTRAS_KEY) : null;
            var users_list_type = Arguments != null ? Arguments.GetString(NavigationManager.EXTRAS_LIST_TYPE) : null;
            AddPresenter<UsersPresenter>(() => new UsersPresenter(user_key, users_list_type, this));
        }

        protected override UsersListAdapter CreateAdapter(ListModel<User> list)
        {
            return new UsersListAdapter(Activity, list);
        }
    }
}
