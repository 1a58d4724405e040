using System;
using System.Collections.Generic;
using System.Linq;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	// The catalogue's albums, newest release first. The fragment passes the heavy-rotation day
	// count; the list is not cut by it, so older releases still show.
	public class NewReleasesPresenter : ListModelPresenter<INewReleasesView, Album>
	{
		public NewReleasesPresenter (INewReleasesView view, int days) : base (view, 0)
		{
			Load (ListLoadType.Reload, 0);
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<Album>> loaded, Action<string> failed)
		{
			Session.WebService.GetNewReleases (offset, count, result => {
				if (result.IsSuccess)
					loaded (result.Result.OfType<Album> ());
				else
					failed (result.Error.Message);
			});
		}

		protected override void OnItemActivated (object sender, int index, Album item)
		{
			if (item != null)
				NavigationManager.Navigate (item, null);
		}
	}
}
