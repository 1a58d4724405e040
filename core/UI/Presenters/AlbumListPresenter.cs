using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class AlbumListPresenter : ListModelPresenter<IAlbumsInCollectionListView, Album>
	{
		readonly string artist_key;
		readonly string user_key;
		readonly bool synced_only;

		public AlbumListPresenter (string artistKey, string userKey, bool syncedOnly, IAlbumsInCollectionListView view) : base (view, 0)
		{
			artist_key = artistKey;
			user_key = userKey;
			synced_only = syncedOnly;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<Album>> loaded, Action<string> failed)
		{
			throw new NotImplementedException ();
		}
	}
}
