/*
 * Keeps the scope chosen in the header, turns it into a chart type for GetTopCharts and loads the
 * results in pages. A scope change reloads from the start. A reply that arrives for an older scope
 * is dropped, and the first page is asked for again under the current scope.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	// The charts in the header's scope: the top-charts grid (albums), or the list of albums,
	// artists, songs or playlists; a scope change reloads.
	public class TopChartsPresenter : ListModelPresenter<ITopChartsView, ObjectModel>
	{
		/// <summary>
		/// These buttons are registered on the header, with TopCharts selected at the start.
		/// </summary>
		static readonly ScopeAction[] scopes = { ScopeAction.TopCharts, ScopeAction.ByAlbum, ScopeAction.ByArtist, ScopeAction.ByTrack, ScopeAction.ByPlaylist };
		ScopeAction scope = ScopeAction.TopCharts;

		public TopChartsPresenter (ITopChartsView view, int pageSize) : base (view, pageSize)
		{
			var header = view.HeaderView;
			if (header != null) {
				header.ScopeChanged += OnScopeChanged;
				header.RegisterScopeButton (scopes, scope);
			}
			Load (ListLoadType.Reload, 0);
		}

		protected override void OnDispose ()
		{
			var header = View.HeaderView;
			if (header != null)
				header.ScopeChanged -= OnScopeChanged;
			base.OnDispose ();
		}

		void OnScopeChanged (ScopeAction value)
		{
			// Unset, or the scope already shown, causes no reload.
			if (value == ScopeAction.Unset || value == scope)
				return;
			scope = value;
			Load (ListLoadType.Reload, 0);
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<ObjectModel>> loaded, Action<string> failed)
		{
			// The scope at request time, compared with the current scope when the reply arrives.
			var asked = scope;
			// TopCharts and ByAlbum both become "album", as does any scope that is not matched.
			var type = asked == ScopeAction.ByArtist ? "artist" : asked == ScopeAction.ByTrack ? "track" : asked == ScopeAction.ByPlaylist ? "playlist" : "album";
			Session.WebService.GetTopCharts (type, offset, count, result => {
				// A scope chosen while this page was on its way asks again, from the start.
				if (asked != scope)
					Refetch (offset, count, loaded, failed);
				else if (result.IsSuccess)
					loaded (result.Result);
				else
					failed (result.Error.Message);
			});
		}

		void Refetch (int offset, int count, Action<IEnumerable<ObjectModel>> loaded, Action<string> failed)
		{
			// Only a first page is asked for again. For example, a page at offset 20 whose scope
			// has changed ends with loaded(null).
			if (offset == 0)
				Fetch (0, count, loaded, failed);
			else
				loaded (null);
		}

		protected override void OnItemActivated (object sender, int index, ObjectModel item)
		{
			if (item != null)
				NavigationManager.Navigate (item, null);
		}
	}
}
