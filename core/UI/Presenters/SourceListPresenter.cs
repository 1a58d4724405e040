using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class SourceListPresenter : ListModelPresenter<ISourceListView, Track>
	{
		readonly string type;
		readonly string key;
		readonly bool synced_only;
		readonly bool disable_more_by_artist;

		public SourceListPresenter (string type, string key, bool syncedOnly, bool disableMoreByArtist, ISourceListView view) : base (view, 0)
		{
			this.type = type;
			this.key = key;
			synced_only = syncedOnly;
			disable_more_by_artist = disableMoreByArtist;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<Track>> loaded, Action<string> failed)
		{
			throw new NotImplementedException ();
		}
	}
}
