using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class NewReleasesPresenter : ListModelPresenter<INewReleasesView, Album>
	{
		readonly int days;

		public NewReleasesPresenter (INewReleasesView view, int days) : base (view, 0)
		{
			this.days = days;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<Album>> loaded, Action<string> failed)
		{
			throw new NotImplementedException ();
		}
	}
}
