/*
 * Lists playlist groups for a track whose key comes from the fragment arguments. Every
 * SetPlaylists call builds a new adapter, and the Adapter setter detaches the old one. The
 * presenter's Close request goes to the fragment's own Close.
 */
using System.Collections.Generic;
using Android.OS;
using Selbevio.UI;
using Selbevio.Data.Models;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.UI.Views;
using Selbevio.UI.Presenters;

namespace Selbevio.Fragments
{
	public class AddToPlaylistFragment : BaseListFragment<AddToPlaylistAdapter, Data.Playlist, ListItemView>,
		IAddToPlaylistView
	{
		public AddToPlaylistFragment() : base() {}

		// Fragment
		protected override void CreatePresenters(Bundle savedInstanceState)
		{
			base.CreatePresenters(savedInstanceState);

			var track_key = Arguments != null ? Arguments.GetString(NavigationManager.EXTRAS_KEY) : null;
			// A missing Arguments bundle gives the presenter a null track key.
			AddPresenter<AddToPlaylistPresenter>(() => new AddToPlaylistPresenter(track_key, this));
		}

		// IAddToPlaylistView
		public void SetPlaylists(IList<PlaylistGroup> groups)
		{
			Adapter = new AddToPlaylistAdapter(Activity, groups);
		}
		void IAddToPlaylistView.Close()
		{
			Close();
		}
	}
}
