using System;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class PlaylistsPresenter : ListPresenter<IPlaylistsView, Playlist>
	{
		readonly string user_key;

		public PlaylistsPresenter (string userKey, IPlaylistsView view) : base (view)
		{
			user_key = userKey;
		}

		protected override void Load (ListLoadType type, int index)
		{
			throw new NotImplementedException ();
		}
	}
}
