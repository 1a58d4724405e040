/*
 * The item's key and type go to GetMoreSources in one request, and the base class's offset and
 * count are not used. The result or the error message is handed to the base list.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	// The other albums and playlists that hold the item's tracks; a tap opens one.
	public class MoreSourcesPresenter : ListModelPresenter<IMoreSourcesView, Source>
	{
		/// <summary>
		/// Key and type name the item whose tracks are looked up; both go to the service as given.
		/// </summary>
		readonly ObjectKey key;
		readonly string type;

		public MoreSourcesPresenter (IMoreSourcesView view, ObjectKey key, string type) : base (view, 0)
		{
			this.key = key;
			this.type = type;
			Load (ListLoadType.Reload, 0);
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<Source>> loaded, Action<string> failed)
		{
			Session.WebService.GetMoreSources (key, type, result => {
				if (result.IsSuccess)
					loaded (result.Result);
				else
					failed (result.Error.Message);
			});
		}

		protected override void OnItemActivated (object sender, int index, Source item)
		{
			if (item != null)
				NavigationManager.Navigate (item, null);
		}
	}
}
