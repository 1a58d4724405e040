using System;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class AddToPlaylistPresenter : ListPresenter<IAddToPlaylistView, Playlist>
	{
		readonly string track_key;

		public AddToPlaylistPresenter (string trackKey, IAddToPlaylistView view) : base (view)
		{
			track_key = trackKey;
		}

		protected override void Load (ListLoadType type, int index)
		{
			throw new NotImplementedException ();
		}
	}
}
