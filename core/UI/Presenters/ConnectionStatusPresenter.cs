/*
 * Tapping the status only flips Session.ManualOffline. The session's change event then runs Update
 * on the main thread, so the view follows the flag rather than the tap itself.
 */
using System;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// Shows whether the app is online and toggles the session's offline mode.
	public class ConnectionStatusPresenter : Presenter<IConnectionStatusView>
	{
		public ConnectionStatusPresenter (IConnectionStatusView view) : base (view)
		{
			view.ConnectionStatusActivated += OnConnectionStatusActivated;
			Session.ConnectionStatusChanged += OnConnectionStatusChanged;
			Update ();
		}

		protected override void OnDispose ()
		{
			View.ConnectionStatusActivated -= OnConnectionStatusActivated;
			Session.ConnectionStatusChanged -= OnConnectionStatusChanged;
		}

		void OnConnectionStatusActivated (object sender, EventArgs args)
		{
			Session.ManualOffline = !Session.ManualOffline;
		}

		void OnConnectionStatusChanged (object sender, EventArgs args)
		{
			OnMain (Update);
		}

		void Update ()
		{
			var offline = Session.ManualOffline;
			// The label names the current mode, and the button text names the mode a tap switches
			// to.
			View.SetConnectionStatus (offline, offline ? Catalog.GetString ("Offline") : Catalog.GetString ("Online"),
				true, !offline, offline ? Catalog.GetString ("Go Online") : Catalog.GetString ("Go Offline"));
		}
	}
}
