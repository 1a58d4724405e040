using System;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class ArtistPresenter : ListPresenter<IArtistView, ObjectModel>
	{
		readonly string key;

		public ArtistPresenter (string key, IArtistView view) : base (view)
		{
			this.key = key;
		}

		protected override void Load (ListLoadType type, int index)
		{
			throw new NotImplementedException ();
		}
	}
}
