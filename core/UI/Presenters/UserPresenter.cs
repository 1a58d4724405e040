/*
 * Loads one user's profile rather than list pages, and fills the view's header, follow controls,
 * counts and destination list. Load is replaced so that appends are ignored and IsLoading allows
 * one request at a time. Follow replies go through the same Loaded callback, so the profile they
 * return replaces the one shown. The count and follower buttons navigate with the profile's user.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.Data.API;
using Selbevio.Net;
using Selbevio.Localization;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// A user's profile (null: the signed-in user): the header, its counts opening their lists, the
	// follow button, and the destinations below.
	public class UserPresenter : ListPresenter<IUserView, Type>
	{
		readonly string user_key;
		/// <summary>
		/// Null until the first successful load; every handler checks for it.
		/// </summary>
		UserProfile profile;

		public UserPresenter (string userKey, IUserView view) : base (view)
		{
			user_key = userKey;
			view.FollowActivated += OnFollowActivated;
			view.SongsActivated += OnSongsActivated;
			view.PlaylistsActivated += OnPlaylistsActivated;
			view.FollowersActivated += OnFollowersActivated;
			view.FollowingActivated += OnFollowingActivated;
			Load (ListLoadType.Reload, 0);
		}

		protected override void OnDispose ()
		{
			View.FollowActivated -= OnFollowActivated;
			View.SongsActivated -= OnSongsActivated;
			View.PlaylistsActivated -= OnPlaylistsActivated;
			View.FollowersActivated -= OnFollowersActivated;
			View.FollowingActivated -= OnFollowingActivated;
			base.OnDispose ();
		}

		protected override void Load (ListLoadType type, int index)
		{
			// Append is ignored because there is only one profile, and a request in flight blocks
			// any other.
			if (IsLoading || type == ListLoadType.Append)
				return;
			IsLoading = true;
			// The loading indicator shows only on the first load; a reload keeps the current
			// profile on screen.
			if (profile == null)
				View.SetLoading (true);
			Session.WebService.GetUserProfile (user_key, Loaded);
		}

		void Loaded (SelbevioResult<UserProfile> result)
		{
			OnMain (() => {
				IsLoading = false;
				if (!result.IsSuccess) {
					// A failed first load puts the view into its error state. A later failure
					// shows a dialog and keeps the old profile.
					if (profile == null)
						ShowError (result.Error.Message, true, Session.ManualOffline);
					else
						DialogManager.Show (SelbevioCatalog.ErrorString, result.Error.Message, true);
					return;
				}
				profile = result.Result;
				var user = profile.User;
				bool me = ActivityStreamPresenter.IsMe (user);
				View.SetImageUri (user.IconUri);
				View.SetUser (user.Name, user.Location);
				// The follow button is hidden on the user's own profile; its text follows
				// profile.Followed.
				View.SetFollow (!me, profile.Followed ? Catalog.GetString ("Unfollow") : Catalog.GetString ("Follow"));
				View.SetFollows (profile.FollowsYou, Catalog.Format (Catalog.GetString ("{0} follows you"), user.Name));
				View.SetCollectionCount (profile.Songs, profile.Playlists);
				View.SetFollowerCount (profile.Followers, profile.Following);
				// Only the user's own profile lists the queue among its destinations.
				if (me)
					View.SetNavigationList (typeof (IHeavyRotationView), typeof (IActivityStreamView), typeof (IQueueView), typeof (IHistoryView));
				else
					View.SetNavigationList (typeof (IHeavyRotationView), typeof (IActivityStreamView), typeof (IHistoryView));
				View.SetLoading (false);
			});
		}

		protected override void OnItemActivated (object sender, int index, Type item)
		{
			if (profile != null)
				NavigationManager.Navigate (item, profile.User);
		}

		void OnFollowActivated (object sender, EventArgs args)
		{
			// Ignored before a profile exists or while a request runs. !Followed turns following
			// on or off.
			if (profile == null || IsLoading)
				return;
			IsLoading = true;
			Session.WebService.Follow (profile.User.ObjectKey, !profile.Followed, Loaded);
		}

		void Open (Type destination, string listType)
		{
			if (profile != null)
				NavigationManager.Navigate (destination, profile.User,
					listType == null ? null : new Dictionary<string, string> { { NavigationManager.EXTRAS_LIST_TYPE, listType } });
		}

		void OnSongsActivated (object sender, EventArgs args)
		{
			Open (typeof (ICollectionView), null);
		}

		void OnPlaylistsActivated (object sender, EventArgs args)
		{
			Open (typeof (IPlaylistsView), null);
		}

		void OnFollowersActivated (object sender, EventArgs args)
		{
			Open (typeof (IUsersView), UsersPresenter.Followers);
		}

		void OnFollowingActivated (object sender, EventArgs args)
		{
			Open (typeof (IUsersView), UsersPresenter.Following);
		}
	}
}
