/*
 * Lists a user's playlists in groups: the presenter gets a user key from the fragment arguments,
 * or null when there are none, and calls SetPlaylists with the groups and a title.
 */
using System.Collections.Generic;

using Hyena;

using Vernacular;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;

using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.Player;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;
using Selbevio.Util;

using Queue = Selbevio.Player.PlaySequence;

namespace Selbevio.Fragments
{
    public class PlaylistsFragment : BaseListFragment<PlaylistsListAdapter, Playlist, ListItemView>, IPlaylistsView
    {
        protected override void CreatePresenters (Android.OS.Bundle savedInstanceState)
        {
            base.CreatePresenters (savedInstanceState);

            string user_key = Arguments != null
                ? Arguments.GetString (NavigationManager.EXTRAS_KEY)
                : null;

            AddPresenter<PlaylistsPresenter> (() => new PlaylistsPresenter(user_key, this));
        }

        /// <summary>
        /// Each call builds a new adapter, so the list is redrawn from scratch rather than updated
        /// row by row.
        /// </summary>
        public void SetPlaylists (IList<PlaylistGroup> groups, string owned_title)
        {
            Adapter = new PlaylistsListAdapter (Activity, groups, owned_title);
        }
    }
}
