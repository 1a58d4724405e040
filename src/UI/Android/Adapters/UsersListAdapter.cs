/*
 * Lists users with their icon, their name, and their location as the second line.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;

using Selbevio.Data;
using Selbevio.Data.Models;

namespace Selbevio.UI.Android.Adapters {

	public class UsersListAdapter : BaseListModelAdapter<User, ListItemView> {

		public UsersListAdapter (Context context, ListModel<User> list)
			: base (context, list) {
		}

		protected override ListItemView CreateView (User model,
		                                            View.IOnClickListener activated_listener,
		                                            View.IOnClickListener action_activated_listener)
		{
			return new ListItemView (this.Context, activated_listener, action_activated_listener);
		}

		/// <summary>
		/// No source is bound to user rows; only the image and text are set.
		/// </summary>
		protected override void PopulateView (User model, ListItemView view) {
			view.SetImageUri (model.IconUri);
			view.SetText (model.Name, model.Location);
		}
	}

}
