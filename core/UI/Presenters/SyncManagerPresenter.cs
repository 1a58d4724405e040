/*
 * Lists the offline sync's sources and turns the coordinator's state into status texts, a progress
 * bar, footer visibility and the text and enabled state of the sync button. Coordinator property
 * changes refresh the status. Source changes reload the list and refresh the status. Both run on
 * the main thread. The button switches the controller's manual sync mode according to the current
 * state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Selbevio.Data;
using Selbevio.Local;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// The synced sources under the sync's state (what runs or why nothing does, how many songs are
	// synced, waiting or failed) and its button: begin, pause or resume syncing.
	public class SyncManagerPresenter : ListModelPresenter<ISyncManagerView, Source>
	{
		/// <summary>
		/// Read from Session.OfflineSync once, and the constructor uses it at once, so it must be
		/// set before this presenter is built.
		/// </summary>
		readonly OfflineSync sync;

		public SyncManagerPresenter (ISyncManagerView view) : base (view, 0)
		{
			sync = Session.OfflineSync;
			EmptyText = Catalog.GetGenderString (Session.CurrentUser, "You haven't synced any songs to play offline.", null);
			view.SyncButtonActivated += OnSyncButtonActivated;
			sync.Coordinator.PropertyChanged += OnCoordinatorChanged;
			sync.SourcesChanged += OnSourcesChanged;
			sync.Coordinator.Update ();
			ShowStatus ();
			Load (ListLoadType.Reload, 0);
		}

		protected override void OnDispose ()
		{
			base.OnDispose ();
			View.SyncButtonActivated -= OnSyncButtonActivated;
			sync.Coordinator.PropertyChanged -= OnCoordinatorChanged;
			sync.SourcesChanged -= OnSourcesChanged;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<Source>> loaded, Action<string> failed)
		{
			// The whole source list is handed over at once, and offset and count are ignored.
			loaded (sync.Sources);
		}

		protected override void OnItemActivated (object sender, int index, Source item)
		{
			if (item != null)
				NavigationManager.Navigate (item, null);
		}

		void OnSourcesChanged ()
		{
			OnMain (() => {
				Load (ListLoadType.Reload, 0);
				ShowStatus ();
			});
		}

		void OnCoordinatorChanged (object sender, PropertyChangedEventArgs args)
		{
			OnMain (ShowStatus);
		}

		void OnSyncButtonActivated (object sender, EventArgs args)
		{
			var coordinator = sync.Coordinator;
			// Passes false while running, syncing or paused, which are the states whose button
			// reads "Pause Sync", and passes true in any other state.
			bool running = coordinator.State == OfflineSyncCoordinator.SyncState.Running || coordinator.State == OfflineSyncCoordinator.SyncState.Syncing
				|| coordinator.State == OfflineSyncCoordinator.SyncState.Paused;
			coordinator.Controller.SetManualSyncMode (!running);
		}

		static string Songs (string one, string many, int n)
		{
			// The plural form is picked by n and then n fills {0}; for example n = 1 gives "Synced
			// 1 song".
			return Catalog.Format (Catalog.GetPluralString (one, many, n), n);
		}

		void ShowStatus ()
		{
			var c = sync.Coordinator;
			// Defaults are: button "Begin Sync", button enabled, footer shown, no progress. Each
			// case overrides only what it changes.
			string primary, secondary = null, button = Catalog.GetString ("Begin Sync");
			bool progress = false, enabled = true, hidden = false;
			switch (c.State) {
			case OfflineSyncCoordinator.SyncState.Running:
				primary = Catalog.GetString ("Starting sync...");
				button = Catalog.GetString ("Pause Sync");
				break;
			case OfflineSyncCoordinator.SyncState.Syncing:
				primary = c.CurrentSource == null ? Catalog.GetString ("Syncing") : Catalog.Format (Catalog.GetString ("Syncing {0}"), c.CurrentSource.Name);
				secondary = Songs ("Syncing {0} song", "Syncing {0} songs", c.WaitingCount);
				button = Catalog.GetString ("Pause Sync");
				progress = true;
				break;
			case OfflineSyncCoordinator.SyncState.Paused:
				// In the Paused state the offline text is shown, yet progress stays visible and
				// the button still offers to pause.
				primary = Catalog.GetString ("Offline: No network available");
				secondary = Songs ("Waiting to sync {0} song", "Waiting to sync {0} songs", c.WaitingCount);
				button = Catalog.GetString ("Pause Sync");
				progress = true;
				break;
			default:
				// With nothing waiting the footer is hidden, and failures take precedence over the
				// synced count. For example, 5 synced and 2 failed gives "Sync complete" and
				// "Unable to sync 2 songs".
				if (c.WaitingCount == 0) {
					int synced = c.SyncedCount;
					primary = synced > 0 ? Catalog.GetString ("Sync complete") : Catalog.GetString ("No songs to sync");
					secondary = c.FailedCount > 0 ? Songs ("Unable to sync {0} song", "Unable to sync {0} songs", c.FailedCount)
						: synced > 0 ? Songs ("Synced {0} song", "Synced {0} songs", synced) : null;
					hidden = true;
					break;
				}
				secondary = Songs ("Waiting to sync {0} song", "Waiting to sync {0} songs", c.WaitingCount);
				// Songs are waiting but nothing runs, and Block says why. Offline, SignedOut,
				// NoStorage and LowSpace disable the button. User offers "Resume Sync". WiFiNeeded
				// and any other block keep "Begin Sync" enabled.
				switch (c.Block) {
				case SyncBlock.User:
					primary = Catalog.GetString ("Paused");
					button = Catalog.GetString ("Resume Sync");
					break;
				case SyncBlock.Offline:
				case SyncBlock.SignedOut:
					primary = Catalog.GetString ("Offline");
					enabled = false;
					break;
				case SyncBlock.NoStorage:
					primary = Catalog.GetString ("No Storage Available");
					// For NoStorage this text replaces the waiting count set just above.
					secondary = Catalog.GetString ("Unplug your phone from your computer or turn off mass storage in order to use offline playback.");
					enabled = false;
					break;
				case SyncBlock.LowSpace:
					primary = Catalog.GetString ("Not enough storage space");
					enabled = false;
					break;
				case SyncBlock.WiFiNeeded:
					primary = Catalog.GetString ("Wi-Fi Connection Needed");
					break;
				default:
					primary = Catalog.GetString ("Auto Syncing Disabled");
					break;
				}
				break;
			}
			View.SetPrimaryStatusText (primary);
			View.SetSecondaryStatusText (secondary);
			// c.Progress is passed even when the bar is hidden.
			View.SetProgress (progress, c.Progress);
			View.SetFooterHidden (hidden);
			View.SetSyncButtonEnabled (enabled);
			View.SetSyncButtonText (button);
		}
	}
}
