/*
 * Turns each springboard destination on or off according to whether the service can be reached.
 * Choosing a destination navigates to it for the current user. Every connection change runs
 * ShowDestinations again on the main thread.
 */
using System;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	// The destinations open for the signed-in user; without the service only the collection,
	// the playlists and the queue (synced music) stay open.
	public class SpringboardPresenter : Presenter<ISpringboardView>
	{
		/// <summary>
		/// Order matters: the first OfflineDestinations entries are the ones left open without the
		/// service.
		/// </summary>
		static readonly Type[] destinations = {
			typeof (ICollectionView), typeof (IPlaylistsView), typeof (IQueueView), typeof (IHeavyRotationView), typeof (IActivityStreamView),
			typeof (IHistoryView), typeof (INewReleasesView), typeof (ITopChartsView), typeof (IRecommendedView)
		};
		/// <summary>
		/// The number of leading entries in destinations that stay open offline.
		/// </summary>
		const int OfflineDestinations = 3;

		public SpringboardPresenter (ISpringboardView view) : base (view)
		{
			view.DestinationActivated += OnDestinationActivated;
			Session.ConnectionStatusChanged += OnConnectionStatusChanged;
			ShowDestinations ();
		}

		protected override void OnDispose ()
		{
			View.DestinationActivated -= OnDestinationActivated;
			Session.ConnectionStatusChanged -= OnConnectionStatusChanged;
		}

		void ShowDestinations ()
		{
			var online = Session.IsSelbevioServiceAccessible;
			for (int i = 0; i < destinations.Length; i++)
				View.SetDestinationEnabled (destinations [i], online || i < OfflineDestinations, online || i < OfflineDestinations);
		}

		void OnConnectionStatusChanged (object sender, EventArgs args)
		{
			OnMain (ShowDestinations);
		}

		void OnDestinationActivated (object sender, Type destination)
		{
			NavigationManager.Navigate (destination, Session.CurrentUser);
		}
	}
}
