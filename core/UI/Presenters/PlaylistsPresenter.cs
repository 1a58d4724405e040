/*
 * Shows one user's playlist groups and reloads them whole whenever SourceContextPresenter reports
 * a change to the collection or a playlist. Each load asks the web service for the owner and the
 * groups together. It then shows either the empty pane or the list, worded for the signed-in user
 * or for someone else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// A user's playlist groups (the signed-in user's without a key); the groups that hold none are
	// left out, and a tap opens the playlist's page.
	public class PlaylistsPresenter : ListPresenter<IPlaylistsView, Playlist>
	{
		readonly string user_key;

		public PlaylistsPresenter (string userKey, IPlaylistsView view) : base (view)
		{
			user_key = userKey;
			// SourcesChanged is static, so it keeps a reference to this presenter until OnDispose
			// removes the handler.
			SourceContextPresenter.SourcesChanged += OnSourcesChanged;
			Load (ListLoadType.Reload, 0);
		}

		protected override void OnDispose ()
		{
			base.OnDispose ();
			SourceContextPresenter.SourcesChanged -= OnSourcesChanged;
		}

		void OnSourcesChanged ()
		{
			Load (ListLoadType.Reload, 0);
		}

		protected override void Load (ListLoadType type, int index)
		{
			LoadWhole<(User Owner, List<PlaylistGroup> Groups)> (type, done => Session.WebService.GetPlaylistGroups (user_key, done), answer => {
				var user = answer.Owner;
				// Compares object keys; with nobody signed in, every owner counts as someone else.
				bool mine = Session.CurrentUser != null && user.ObjectKey == Session.CurrentUser.ObjectKey;
				// A group with two playlists stays, while a group with none is dropped before the
				// empty check.
				var groups = answer.Groups.Where (g => g.Playlists.Count > 0).ToList ();
				if (groups.Count == 0) {
					ShowEmpty (mine ? Catalog.GetGenderString (user, "You don't have any playlists.", null)
						: Catalog.Format (Catalog.GetGenderString (user, "{0} doesn't have any playlists.", "{0} is the name of a user"), user.Name),
						mine ? Catalog.GetString ("Search for a playlist, or start one by finding a song to add and using the + button.") : null);
					return;
				}
				View.SetPlaylists (groups, mine ? Catalog.GetString ("Yours")
					: Catalog.Format (Catalog.GetGenderString (user, "{0}'s Playlists", "{0} is the name of a user"), user.Name));
				ShowList ();
			});
		}

		protected override void OnItemActivated (object sender, int index, Playlist item)
		{
			if (item != null)
				NavigationManager.Navigate (item, null);
		}
	}
}
