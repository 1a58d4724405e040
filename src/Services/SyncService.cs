/*
 * Keeps a status-bar progress notification and a wake lock plus wifi lock in step with the offline
 * sync coordinator's state. The constructor builds the locks and subscribes to three coordinator
 * events. Each handler funnels into UpdateSyncNotification, ShowSyncNotification or
 * CancelSyncNotification for the notification, and into UpdateLocks for the locks. Lock release is
 * usually deferred: a stopped state schedules a later UpdateLocks(true) on the main thread, which
 * rereads the state and acts on it then. OnDestroy sets the destroyed flag that silences those
 * pending callbacks, detaches the handlers and releases any held lock.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net.Wifi;
using Android.OS;
using Android.Webkit;

using Hyena;
using Selbevio.Activities;
using Selbevio.Local;
using Selbevio.Net;
using Vernacular;

namespace Selbevio.Services
{
	internal class SyncService : ISelbevioPluginService
	{
		const string TAG = "SyncService";
		/// <summary>
		/// Serves as the notification id, so show and cancel address the same notification. It is
		/// also the progress bar maximum, and its value of 100 matches the Progress == 100
		/// completion check.
		/// </summary>
		const int NOTIFICATION_ID = 100;

		// The amount of time to wait before emitting the (somewhat expensive) update events
		readonly TimeSpan UI_UPDATE_THRESHOLD = TimeSpan.FromSeconds(3);

		// How long after a sync state change to take the wifi and wake locks
		readonly TimeSpan LOCK_UPDATE_DELAY = TimeSpan.FromMinutes(5);

		/// <summary>
		/// Starts at MinValue so the first unforced ShowSyncNotification always passes the
		/// throttle.
		/// </summary>
		DateTime ui_last_updated = DateTime.MinValue;
		SelbevioMasterService context;

		NotificationManager notification_manager;
		/// <summary>
		/// Null until first shown and again after every cancel; ShowSyncNotification rebuilds it
		/// when it finds it null.
		/// </summary>
		Notification progress_notification;

		PowerManager.WakeLock wake_lock;
		WifiManager.WifiLock wifi_lock;

		OfflineSyncCoordinator sync_coordinator;
		/// <summary>
		/// Set only by OnDestroy and read by the deferred lock callback, so a callback that fires
		/// after destruction does nothing.
		/// </summary>
		bool destroyed;

		public SyncService (SelbevioMasterService service)
		{
			context = service;

			// Initialize wake and wifi locks
			var power_manager = context.GetSystemService(Context.PowerService) as PowerManager;
			wake_lock = power_manager.NewWakeLock(WakeLockFlags.Partial, "SyncService-wake");
			// Not reference counted, so repeated Acquire calls from repeated Syncing events don't
			// stack, and one Release frees the lock however often it was acquired.
			wake_lock.SetReferenceCounted(false);

			var wifi_manager = context.GetSystemService(Context.WifiService) as WifiManager;
			wifi_lock = wifi_manager.CreateWifiLock(Application.WifiLockMode, "SyncService-wifi");
			wifi_lock.SetReferenceCounted(false);


			// Notifications
			notification_manager = context.GetSystemService(Context.NotificationService) as NotificationManager;

			sync_coordinator = Session.OfflineSync.Coordinator;
			
			// These three subscriptions are removed as the same three in OnDestroy.
			sync_coordinator.PropertyChanged += OnSyncCoordinatorPropertyChanged;
			sync_coordinator.SyncStateChanged += OnSyncCoordinatorStateChanged;
			sync_coordinator.Controller.Updated += OnSyncControllerUpdated;
		}
		
		public void OnDestroy ()
		{
			// Set first so any deferred lock callback already scheduled finds it and skips
			// UpdateLocks.
			destroyed = true;

			// Shutdown sync coordinator
			sync_coordinator.PropertyChanged -= OnSyncCoordinatorPropertyChanged;
			sync_coordinator.SyncStateChanged -= OnSyncCoordinatorStateChanged;
			sync_coordinator.Controller.Updated -= OnSyncControllerUpdated;

			// Cancel the notification (if it's still up)
			CancelSyncNotification ();

			// Release wake and wifi locks
			if (wifi_lock.IsHeld) {
				Log.Info (TAG, "Releasing wifi lock");
				wifi_lock.Release ();
			}

			if (wake_lock.IsHeld) {
				Log.Info (TAG, "Releasing wake lock");
				wake_lock.Release ();
			}
		}

		#region SyncCoordinator event handlers

		void OnSyncCoordinatorPropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			switch (args.PropertyName) {
				case "Progress":
					// Reaching 100 removes the notification. Any other value redraws the bar
					// unforced, so rapid progress ticks are held back by the three-second
					// throttle.
					if (sync_coordinator.Progress == 100) {
						CancelSyncNotification ();
					} else {
						ShowSyncNotification (true, false);
					}
					break;
				case "CurrentSource":
					if (sync_coordinator.CurrentSource != null) {
						// A new source is forced through so the title changes at once; a null
						// source leaves the title as it is.
						ShowSyncNotification (false, true, true);
					}
					break;
			}
		}

		void OnSyncCoordinatorStateChanged (OfflineSyncCoordinator.SyncState oldstate, OfflineSyncCoordinator.SyncState newstate)
		{
			UpdateSyncNotification ();
			UpdateLocks ();
		}

		void OnSyncControllerUpdated ()
		{
			UpdateSyncNotification ();

			// Update the lock state, in case the controller has finished syncing
			UpdateLocks ();
		}

		#endregion

		#region Locks

		/// <summary>
		/// Grabs the wifi and wake locks if we're syncing
		/// </summary>
		void UpdateLocks (bool unlockImmediately = false)
		{
			// Syncing and Paused take both locks on every event; the four stopped states release
			// them, either now or through the deferred rerun. Example: a Done event at minute 0
			// schedules UpdateLocks(true) for minute 5. If the state is Syncing by then the locks
			// are acquired again; otherwise they are released.
			OfflineSyncCoordinator.SyncState state = sync_coordinator.State;

			switch (state) {
				
				// Grab both wifi and wake locks
				case OfflineSyncCoordinator.SyncState.Syncing:
				case OfflineSyncCoordinator.SyncState.Paused:
					Log.Info (TAG, "Grabbing wake and wifi locks");
					wake_lock.Acquire ();
					wifi_lock.Acquire ();
					break;

				// Release locks if both paused and user paused
				case OfflineSyncCoordinator.SyncState.PausedByUser:
				case OfflineSyncCoordinator.SyncState.PausedBySystem:
				case OfflineSyncCoordinator.SyncState.Cancelled:
				case OfflineSyncCoordinator.SyncState.Done:
					if (unlockImmediately) {
						if (wifi_lock.IsHeld) {
							Log.Info (TAG, "Releasing wifi lock");
							wifi_lock.Release ();
						}

						if (wake_lock.IsHeld) {
							Log.Info (TAG, "Releasing wake lock");
							wake_lock.Release ();
						}
					} else {
						Log.Info (TAG, "Deferring lock update");
						// Release is deferred: five minutes after entering a paused or cancelled
						// state the locks drop; if sync resumed meanwhile, the rerun sees Syncing
						// and acquires again, unless the service was destroyed by then.
						Future.ScheduleOnce (LOCK_UPDATE_DELAY, () => { if (!destroyed) UpdateLocks (true); }, ThreadAssist.ProxyToMain);
					}
					break;

				default:
					Log.Warning (TAG, "Unknown sync state {0}", state);
					break;
			}
		}

		#endregion

		#region Notifications

		void UpdateSyncNotification ()
		{
			// Done is not listed, so it falls to the default branch and leaves the notification as
			// it is.
			var state = sync_coordinator.State;
			switch (state) {

				// Cancel the notification
				case OfflineSyncCoordinator.SyncState.PausedByUser:
				case OfflineSyncCoordinator.SyncState.PausedBySystem:
				case OfflineSyncCoordinator.SyncState.Cancelled:
					CancelSyncNotification ();
					break;

				// Update the notification
				case OfflineSyncCoordinator.SyncState.Syncing:
				case OfflineSyncCoordinator.SyncState.Paused:
					// Forced, so state changes are never held back by the throttle.
					ShowSyncNotification (true, true, true);
					break;

				default:
					Log.Warning (TAG, "Unknown sync state {0}", state);
					break;
			}
		}

		void ShowSyncNotification (bool updateProgress, bool updateSource, bool force = false)
		{
			// Emit update events at most UI_UPDATE_THRESHOLD secs apart
			if (!force && DateTime.Now - ui_last_updated < UI_UPDATE_THRESHOLD) {
				return;
			}

			if (progress_notification == null) {
				InitializeProgressNotification();
			}

			if (updateProgress) {
				progress_notification.ContentView.SetProgressBar(Resource.Id.sync_progress_bar, NOTIFICATION_ID, sync_coordinator.Progress, false);
			}

			// The title changes only when a source exists; otherwise the text already in the view
			// stays.
			if (updateSource && sync_coordinator.CurrentSource != null) {
				string sync_source_message = Vernacular.Catalog.Format(
					Vernacular.Catalog.GetString("Syncing {0}", "{0} is the name of a source (album, song, playlist, etc.)"),
					sync_coordinator.CurrentSource.Name);

				progress_notification.ContentView.SetTextViewText(Resource.Id.notification_title, sync_source_message);
			}

			try {
				// A failed Notify is logged and swallowed, yet ui_last_updated is still reset
				// below, so the next unforced update waits the full threshold.
				notification_manager.Notify(NOTIFICATION_ID, progress_notification);
			} catch (Exception e) {
				Log.Error(TAG, e, "Exception when updating notification!");
			}

			ui_last_updated = DateTime.Now;
		}

		void CancelSyncNotification ()
		{
			notification_manager.Cancel (NOTIFICATION_ID);

			// Explicitly clear this field, so that a fresh one
			// is built each time the notification goes up.
			progress_notification = null;
		}

		void InitializeProgressNotification ()
		{
			progress_notification = new Notification(Resource.Drawable.status_sync, Vernacular.Catalog.GetString("[product_name] is syncing your music", null));
			// OngoingEvent keeps the user from dismissing it, and OnlyAlertOnce lets only the
			// first Notify of this object alert.
			progress_notification.Flags = NotificationFlags.OngoingEvent | NotificationFlags.OnlyAlertOnce;

			progress_notification.ContentView = new Android.Widget.RemoteViews(context.PackageName, Resource.Layout.sync_progress_notification);
			progress_notification.ContentView.SetImageViewResource(Resource.Id.notification_icon, Resource.Drawable.theme_oi_launcher_icon);

			// Tapping the notification opens SyncManagerActivity.
			progress_notification.ContentIntent = PendingIntent.GetActivity(context, 0, new Intent (context, typeof(SyncManagerActivity)), 0);
			progress_notification.ContentView.SetProgressBar(Resource.Id.sync_progress_bar, NOTIFICATION_ID, 0, false);
		}

		void OnSourceUriLoaded(Uri imageUri, object bitmap)
		{
			progress_notification.ContentView.SetImageViewBitmap(Resource.Id.notification_icon, bitmap as Android.Graphics.Bitmap);
		}

		#endregion

		/// <summary>
		/// The bodies are empty; this service acts only on coordinator events and OnDestroy.
		/// </summary>
		public void HandleCommand (Intent intent, int startId)
		{
		}

		public void OnForegroundStateChanged(bool isForeground)
		{
		}

		public void OnSessionStatusChanged(object sender, Selbevio.Net.Secret.SessionStatusArgs eventArgs)
		{
		}
	}
}
