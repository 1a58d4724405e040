/*
 * Runs the music player as an Android service in its own process and connects the shared player
 * backend to the system. OnCreate starts the audio HTTP proxy, hooks the backend's events and
 * creates the wake, wifi and headphone-unplug handling; OnDestroy undoes each of these. Status
 * events drive a foreground notification, widget refreshes and metadata broadcasts. UpdateLocks
 * decides when the wake and wifi locks and the self-binding are held, and releases them either at
 * once or after a delay. Other components control playback through the messenger binder or through
 * PendingIntents built by CreatePlayerAction that come back in OnStartCommand.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Views;
using Android.Widget;
using Java.Util.Concurrent;

using Hyena;
using Vernacular;
using Selbevio.Activities;
using Selbevio.Data;
using Selbevio.Local;
using Selbevio.Net;
using Selbevio.Player;
using Selbevio.Player.Ipc;
using Selbevio.Ipc;

namespace Selbevio.Services
{
    /// <summary>
    /// Process=":remote" makes Android run this service in a separate private process, so its
    /// static state is not shared with activities in the main process.
    /// </summary>
    [Service(Process=":remote", Exported=false)]
    public class PlayerService : Service
    {
        const string TAG = "PlayerService";

        const string METADATA_CHANGED_BROADCAST = "com.selbevio.android.metachanged";
        const string PLAYBACK_STATE_CHANGED_BROADCAST = "com.selbevio.android.playstatechanged";

        const int PLAYER_NOTIFICATION_ID = 50;
        const int PLAYER_ERROR_NOTIFICATION_ID = 51;

        /// <summary>
        /// Grace period between playback stopping and the locks being released by UpdateLocks.
        /// </summary>
        static readonly TimeSpan LOCK_UPDATE_DELAY = TimeSpan.FromSeconds(30);

        const string PLAYER_SERVICE_EXTRA_BASE = "selbevio.playerservice.command";
        public const string PLAYER_SERVICE_EXTRA_COMMAND_KEY = PLAYER_SERVICE_EXTRA_BASE + ".key";
        public const string PLAYER_SERVICE_EXTRA_VALUE_KEY = PLAYER_SERVICE_EXTRA_BASE + ".value";

        NotificationManager notification_manager;
        BroadcastReceiver noisy_receiver;
        PhoneStateListener phone_state_listener;
        WifiManager.WifiLock wifi_lock;
        PowerManager.WakeLock wake_lock;

        /// <summary>
        /// Set while a delayed UpdateLocks callback is pending, so that at most one callback is
        /// queued at a time. It is volatile because the flag is read and written from the posted
        /// callback.
        /// </summary>
        volatile bool lock_update_deferred;
        /// <summary>
        /// Becomes true only when PlayerServiceConnection.OnServiceConnected runs, not when
        /// BindService is called.
        /// </summary>
        bool is_bound;
        PlayerServiceConnection service_connection;
        Notification player_notification;
        /// <summary>
        /// Cache of the most recent notification artwork, keyed by icon URI. The bitmap is held
        /// weakly, so it can be collected and then loaded again.
        /// </summary>
        KeyValuePair<Uri, WeakReference> last_icon;
        AndroidPlayerBackend BackendPlayer { get; set; }
        Handler message_handler = new Handler();
        /// <summary>
        /// Playback key the current notification was built for. Any status change with the same key
        /// skips rebuilding the notification.
        /// </summary>
        PlaybackKey last_notification_key = PlaybackKey.Empty;

        /// <summary>
        /// The proxy is configured before Start so that it streams in the mode the backend expects.
        /// Event handlers are attached before RestoreState, so any events that RestoreState raises
        /// are handled.
        /// </summary>
        public override void OnCreate ()
        {
            notification_manager = (NotificationManager) GetSystemService (Context.NotificationService);

            BackendPlayer = ImplementationContainer<SelbevioPlayerBackend>.Implementation as AndroidPlayerBackend;
            var proxy = AudioStreamHttpProxy.Instance;
            proxy.SendChunked = BackendPlayer.UsesOneStream;
            proxy.StreamManager = BackendPlayer.StreamManager;
            proxy.Start ();

            BackendPlayer.StatusChanged += OnPlayerStatusChanged;
            BackendPlayer.PlaybackError += OnPlayerError;
            BackendPlayer.EndOfSource += OnPlayerEndOfSource;
            BackendPlayer.CurrentTrackChanged += OnPlayerTrackChanged;
            BackendPlayer.MessageBus.MessagesAvailable += OnPlayerMessagesAvailable;

            try {
                // A failure in the widget update is only logged, so service creation continues.
                PlayerWidget.UpdatePlayerWidget (this, BackendPlayer);
            } catch (Exception e) {
                Log.Info (TAG, e, "UpdatePlayerWidget() failed");
            }

            // We listen to the OnNoisy broadcast that tells us when headphones
            // are unplugged.  This allows us to pause playback in that case.
            noisy_receiver = new NoisyBroadcastReceiver(BackendPlayer);
            RegisterReceiver (noisy_receiver, new IntentFilter (AudioManager.ActionAudioBecomingNoisy));

            // Only enable phone state listener pre-FroYo, since in FroYo
            // and later we'll receive AudioFocus loss ("transient can duck")
            // events instead.
            if (!BackendPlayer.RemoteControls.SupportsAudioFocus) {
                phone_state_listener = new PlayerControlPhoneStateListener (BackendPlayer);
                TelephonyManager tmgr = (TelephonyManager)GetSystemService (Context.TelephonyService);
                tmgr.Listen (phone_state_listener, PhoneStateListenerFlags.CallState);
            }

            var pwr = (PowerManager) GetSystemService (Context.PowerService);
            // The partial wake lock keeps the CPU running with the screen off. Because it is not
            // reference-counted, repeated Acquire calls from UpdateLocks need just one Release.
            wake_lock = pwr.NewWakeLock (WakeLockFlags.Partial, "PlayerService-wake");
            wake_lock.SetReferenceCounted (false);

            var wifi = (WifiManager) GetSystemService (Context.WifiService);
            wifi_lock = wifi.CreateWifiLock (Application.WifiLockMode, "PlayerService-wifi");
            wifi_lock.SetReferenceCounted (false);

            service_connection = new PlayerServiceConnection(this);
            BackendPlayer.RestoreState ();

            PubSubConnection.Instance.PubSubStateChanged += OnPubSubStateChanged;
        }

        /// <summary>
        /// Detaches from each event subscribed in OnCreate, then removes the notifications, stops
        /// the proxy, and releases any locks that are still held.
        /// </summary>
        public override void OnDestroy ()
        {
            Log.Info (TAG, "About to be destroyed...");

            BackendPlayer.StatusChanged -= OnPlayerStatusChanged;
            BackendPlayer.PlaybackError -= OnPlayerError;
            BackendPlayer.EndOfSource -= OnPlayerEndOfSource;
            BackendPlayer.CurrentTrackChanged -= OnPlayerTrackChanged;
            BackendPlayer.MessageBus.MessagesAvailable -= OnPlayerMessagesAvailable;

            PubSubConnection.Instance.PubSubStateChanged -= OnPubSubStateChanged;

            ClearNotification (true, true);
            notification_manager.Cancel (PLAYER_NOTIFICATION_ID);

            AudioStreamHttpProxy.Instance.Stop ();

            UnregisterReceiver (noisy_receiver);

            if (phone_state_listener != null) {
                ((TelephonyManager) GetSystemService (Context.TelephonyService)).Listen (phone_state_listener, PhoneStateListenerFlags.None);
            }

            if (wifi_lock.IsHeld) {
                Log.Info (TAG, "Releasing wifi lock");
                wifi_lock.Release ();
            }

            if (wake_lock.IsHeld) {
                Log.Info (TAG, "Releasing wake lock");
                wake_lock.Release ();
            }
        }

        public override IBinder OnBind (Intent intent)
        {
            // Clients bind straight to the backend's messenger, so their commands go to the
            // backend without passing through this class.
            return BackendPlayer.InboundMessenger.Binder;
        }

        /// <summary>
        /// Handles the PendingIntents built by CreatePlayerAction. Other intents and null intents,
        /// such as a sticky restart, are ignored. A missing extra reads as 0.
        /// </summary>
        public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
        {
            if (intent != null && intent.Action == AndroidSession.ActionPlayerServiceCmd)
            {
                PlayerCommand command = (PlayerCommand)intent.GetIntExtra(PLAYER_SERVICE_EXTRA_COMMAND_KEY, 0);
                int value = intent.GetIntExtra(PLAYER_SERVICE_EXTRA_VALUE_KEY, 0);
                BackendPlayer.PerformPlayerCommand (command, value);
            }

            return StartCommandResult.StickyCompatibility;
        }

        private void OnPlayerTrackChanged (object sender, EventArgs e)
        {
            SendPlayerBroadcast (METADATA_CHANGED_BROADCAST);
        }

        /// <summary>
        /// Broadcasts every status change, then updates the notification. While playing, the
        /// notification is rebuilt only when the playback key changes; for example, two status
        /// events for the same track build it once. A pause clears the key so that resuming
        /// rebuilds the notification.
        /// </summary>
        private void OnPlayerStatusChanged (object sender, EventArgs e)
        {
            SendPlayerBroadcast (PLAYBACK_STATE_CHANGED_BROADCAST);

             if (BackendPlayer.IsPlaying)
             {
                 if (BackendPlayer.CurrentTrack == null) {
                     return;
                 }

                 if (!last_notification_key.Equals (BackendPlayer.CurrentPlaybackKey)) {
                     last_notification_key = BackendPlayer.CurrentPlaybackKey;
                     UpdateNotification (true);
                 }
             }
             else if (BackendPlayer.IsPaused)
             {
                 last_notification_key = PlaybackKey.Empty;
                 UpdateNotification (false);
             }
             else if (BackendPlayer.CurrentStatus == PlayerStatus.Ready && BackendPlayer.PreviousStatus == PlayerStatus.Paused)
             {
                 // we went into the ready state from paused, we're actually  stopped
                 last_notification_key = PlaybackKey.Empty;
                 // Keeps the widget showing the player, and releases the locks only after the
                 // deferral delay.
                 ClearNotification (false);
             }
        }

        /// <summary>
        /// Publishes the current player state as a broadcast intent. Track fields, duration and
        /// position are added only when there is a current track; isPlaying and isPaused are always
        /// included. Times are given in milliseconds.
        /// </summary>
        private void SendPlayerBroadcast (string action)
        {
            var track = BackendPlayer.CurrentTrack;

            Intent intent = new Intent (action);
            if (track != null) {
                intent.PutExtra ("selbevioTrackKey", track.ObjectKey);
                intent.PutExtra ("album", track.AlbumName);
                intent.PutExtra ("albumArtist", track.AlbumArtistName);
                intent.PutExtra ("track", track.Name);
                intent.PutExtra ("artist", track.ArtistName);
                intent.PutExtra ("duration", BackendPlayer.Duration.TotalMilliseconds);
                intent.PutExtra ("position", BackendPlayer.Position.TotalMilliseconds);
            }

            if (BackendPlayer.CurrentSourceKey != null) {
                intent.PutExtra ("selbevioSourceKey", BackendPlayer.CurrentSourceKey);
            }

            intent.PutExtra ("isPlaying", BackendPlayer.IsPlaying);
            intent.PutExtra ("isPaused", BackendPlayer.IsPaused);

            SendBroadcast (intent);
        }

        [Conditional("DEBUG")]
        private void DebugDumpBroadcast (string action, Intent intent) {
            var bundle = intent.Extras;
            foreach (var key in bundle.KeySet()) {
            }
        }

        /// <summary>
        /// Reacts only to track playback errors whose code is AbortDueToInterrupt or TokenExpired.
        /// It posts an auto-cancelling error notification, then clears the player notification and
        /// releases the locks at once. Every other error is ignored here.
        /// </summary>
        private void OnPlayerError (ErrorMessage error)
        {
            var trackError = error as TrackPlaybackErrorMessage;
            if (trackError != null)
            {
                TrackPlaybackInfoError errorCode = trackError.PlaybackInfoError;
                if (errorCode == TrackPlaybackInfoError.AbortDueToInterrupt ||
                        errorCode == TrackPlaybackInfoError.TokenExpired) {
                    Log.Warning (TAG, "Stopping playback due to fatal error: {0}",
                        errorCode);

                    string error_message = Catalog.GetString ("You started playing music elsewhere.");
                    if (errorCode == TrackPlaybackInfoError.TokenExpired) {
                        error_message = Catalog.GetString ("You have been logged out as our token has expired.");
                    }

                    if (errorCode == TrackPlaybackInfoError.TokenExpired ||
                        errorCode == TrackPlaybackInfoError.AbortDueToInterrupt) {
                        int iconId = Android.Resource.Drawable.StatNotifyError;
                        string notificationText = Catalog.GetString ("[product_name] Playback Stopped!");
                        PendingIntent pendingIntent = null;

                        // The notification tap opens a different activity depending on the error.
                        if (errorCode == TrackPlaybackInfoError.AbortDueToInterrupt) {
                            // if we have another instance running on the same device then we don't want
                            // to continually be warning the user so we will just start the main app and
                            // force playback to be re-enabled on this device.
                            iconId = Resource.Drawable.R_logo_192_red;
                            Intent intent = new Intent(this, typeof(PlayerActivity));
                            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                            pendingIntent = PendingIntent.GetActivity(this, 0, intent, 0);
                        } else if (errorCode == TrackPlaybackInfoError.TokenExpired) {
                            Intent intent = new Intent (this, typeof (MainActivity));
                            intent.AddFlags (ActivityFlags.NewTask | ActivityFlags.ClearTop);
                            pendingIntent = PendingIntent.GetActivity (this, 0, intent, 0);
                        }

                        var notification = new Notification (iconId, notificationText);
                        notification.Flags |= NotificationFlags.AutoCancel;
                        notification.SetLatestEventInfo (this, notificationText, error_message, pendingIntent);

                        try {
                            notification_manager.Notify (PLAYER_ERROR_NOTIFICATION_ID, notification);
                        } catch (Exception e ) {
                            Log.Error (TAG, e, "Exception when updating notification!");
                        }
                    }

                    // Passing true for the lock update means the locks are released without the
                    // deferral delay.
                    ClearNotification (true, true);
                }
            }
        }

        private void OnPlayerEndOfSource (object sender, EventArgs e)
        {
            // Resets the remembered key so that the next playback builds a fresh notification.
            last_notification_key = default;
            ClearNotification (true, true);
        }

        private void OnPlayerMessagesAvailable (object sender, MessagesAvailableEventArgs e)
        {
            foreach (var msg in e) {
                if (msg is PlayerWidgetRefreshMessage) {
                    PlayerWidget.UpdatePlayerWidget (this, BackendPlayer);
                }
            }
        }

        /// <summary>
        /// Builds the ongoing now-playing notification and makes the service foreground, or, when
        /// not playing, removes the notification and stops foreground while letting the locks be
        /// released later. It reads the track from the backend rather than from a parameter, and
        /// returns early when there is no current track.
        /// </summary>
        private void UpdateNotification (bool isPlaying)
        {
            if (isPlaying) {
                Log.Info (TAG, "Updating notification, playing={0}", isPlaying);
                var track = BackendPlayer.CurrentTrack;
                if (track == null) {
                    return;
                }

                var intent = new Intent(this, typeof(PlayerActivity));
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent);

                string notificationText = Catalog.GetString ("[product_name] - Now Playing",
                    "[product_name] - Now Playing notification text");

                RemoteViews notificationView = new RemoteViews(PackageName, Resource.Layout.notification_view);
                notificationView.SetTextViewText (Resource.Id.notification_title, notificationText);
                notificationView.SetTextViewText (Resource.Id.notification_text, Catalog.Format ("{0} - {1}", track.Name, track.ArtistName));

                // The play/pause and next buttons are shown only on API level 11 and above.
                if ((int) Build.VERSION.SdkInt >= 11) {
                    notificationView.SetImageViewResource (Resource.Id.notification_toggle, Resource.Drawable.player_pause);
                    // Each button carries a service PendingIntent that comes back to
                    // OnStartCommand.
                    notificationView.SetOnClickPendingIntent (Resource.Id.notification_toggle, CreatePlayerAction (this, PlayerCommand.Toggle));
                    notificationView.SetOnClickPendingIntent (Resource.Id.notification_next, CreatePlayerAction (this, PlayerCommand.Next));
                    notificationView.SetViewVisibility (Resource.Id.notification_actions, ViewStates.Visible);
                }

                player_notification = new Notification();
                player_notification.Icon = Resource.Drawable.status_play;
                player_notification.TickerText = new Java.Lang.String (track.Name);
                player_notification.ContentIntent = pendingIntent;
                player_notification.ContentView = notificationView;
                player_notification.Flags |= NotificationFlags.OngoingEvent | NotificationFlags.OnlyAlertOnce | NotificationFlags.NoClear;

                PlayerWidget.UpdatePlayerWidget (this, BackendPlayer);
                notification_manager.Cancel (PLAYER_ERROR_NOTIFICATION_ID);
                StartForeground (PLAYER_NOTIFICATION_ID, player_notification);
                UpdateLocks (true);

                int width = Resources.GetDimensionPixelSize (Resource.Dimension.notification_large_icon_width);
                int height = Resources.GetDimensionPixelSize (Resource.Dimension.notification_large_icon_height);

                Bitmap icon = null;
                // The cached bitmap is used only if its URI matches the current track's icon and
                // it has not been collected. Otherwise the image is loaded asynchronously and
                // passed to SetNotificationIcon.
                if (last_icon.Value != null && Object.Equals(last_icon.Key, track.IconUri)) {
                    icon = (Bitmap)last_icon.Value.Target;
                }

                if (icon != null) {
                    notificationView.SetImageViewBitmap(Resource.Id.notification_icon, icon);
                } else {
                    Session.Images.Get(track.IconUri, width, height, SetNotificationIcon);
                }

                PlayerWidget.UpdatePlayerWidget (this, BackendPlayer);
                notification_manager.Cancel (PLAYER_ERROR_NOTIFICATION_ID);
                StartForeground (PLAYER_NOTIFICATION_ID, player_notification);
                UpdateLocks (true);
            }
            else {
                ClearNotification (false, false, true);
            }
        }

        /// <summary>
        /// Callback for the asynchronous icon load. It drops the result if the track has changed,
        /// playback has stopped, or no image was loaded. Otherwise it applies the bitmap, re-posts
        /// the foreground notification so the change appears, and caches the bitmap.
        /// </summary>
        private void SetNotificationIcon (Uri uri, Bitmap image)
        {
            if (BackendPlayer.CurrentTrack == null || !Object.Equals (uri, BackendPlayer.CurrentTrack.IconUri)
                    || !BackendPlayer.IsPlaying || image == null) {
                return;
            }

            WeakReference reference = new WeakReference (image);
            player_notification.ContentView.SetImageViewBitmap (Resource.Id.notification_icon, image);
            StartForeground (PLAYER_NOTIFICATION_ID, player_notification);
            UpdateLocks (true);
            last_icon = new KeyValuePair<Uri, WeakReference> (uri, reference);
        }

        /// <summary>
        /// clearWidget passes a null player to the widget so it shows no track.
        /// updateLocksImmediately picks between immediate and deferred lock release. stopForeground
        /// drops foreground status at once; otherwise the deferred UpdateLocks callback drops it.
        /// </summary>
        private void ClearNotification (bool clearWidget, bool updateLocksImmediately = false, bool stopForeground = false)
        {
            var player = clearWidget ? null : BackendPlayer;
            PlayerWidget.UpdatePlayerWidget (this, player);
            notification_manager.Cancel (PLAYER_NOTIFICATION_ID);
            player_notification = null;

            if (stopForeground)
                StopForeground (true);

            UpdateLocks (updateLocksImmediately);
        }

        /// <summary>
        /// While playing, it acquires both locks and binds the service to itself. When not playing
        /// and immediately is true, it releases whatever is held, unbinds and leaves foreground.
        /// Otherwise it schedules one re-check after LOCK_UPDATE_DELAY. For example, on pause at 0
        /// s the check runs at 30 s; if playback resumed at 10 s, that check only acquires the
        /// locks again.
        /// </summary>
        private void UpdateLocks (bool immediately = false)
        {
            if (BackendPlayer.IsPlaying) {
                Log.Info (TAG, "Acquiring wake and wifi locks");
                wake_lock.Acquire ();
                wifi_lock.Acquire ();
                BindToService ();
            } else if (immediately) {
                if (wifi_lock.IsHeld) {
                    Log.Info (TAG, "Releasing wifi lock");
                    wifi_lock.Release ();
                }
                if (wake_lock.IsHeld) {
                    Log.Info (TAG, "Releasing wake lock");
                    wake_lock.Release ();
                }
                UnbindFromService ();
                Log.Info (TAG, "No longer a foreground process");
                StopForeground (true);
            } else if (!lock_update_deferred) { // If it's already deferred, do nothing.
                Log.Info (TAG, "Deferring lock update for a while");
                lock_update_deferred = true;
                message_handler.PostDelayed (() => {
                    Log.Info (TAG, "Updating locks after delay");
                    // The delayed call re-reads IsPlaying, so it never releases locks while
                    // playback is running.
                    UpdateLocks (true);
                    lock_update_deferred = false;
                }, (long)LOCK_UPDATE_DELAY.TotalMilliseconds);
            }
        }

        /// <summary>
        /// Binds to this same service with AutoCreate, so the service stays bound while playing.
        /// Because is_bound is set only by the connection callback, a call made before that
        /// callback arrives issues BindService again. Binding failures are logged and ignored.
        /// </summary>
        private void BindToService ()
        {
            if (!is_bound) {
                try {
                    BindService (new Intent(this, typeof (PlayerService)),
                        service_connection, Bind.AutoCreate);
                } catch (Exception e) {
                    Log.Error (TAG, e, "Binding to service failed");
                }
            }
        }

        private void UnbindFromService ()
        {
            if (is_bound) {
                // The flag is cleared before UnbindService, so a failing unbind still leaves the
                // service marked unbound.
                is_bound = false;
                try {
                    UnbindService (service_connection);
                } catch (Exception e) {
                    Log.Error (TAG, e, "Unbinding from service failed");
                }
            }
        }

        private void OnPubSubStateChanged (PubSubState oldState, PubSubState newState)
        {
            // Re-subscribes to the user topic on each transition to Connected, including
            // reconnections.
            if (newState == PubSubState.Connected) {
                PubSubConnection.Instance.SubscribeToTopic (PubSubConnection.Instance.UserTopic);
            }
        }

        /// <summary>
        /// Used only when the backend lacks audio-focus support. It pauses when a call rings or is
        /// answered, and resumes on Idle only after a pause that was not a hard pause.
        /// </summary>
        class PlayerControlPhoneStateListener : PhoneStateListener
        {
            AndroidPlayerBackend player;

            /// <summary>
            /// This constructor is used when the Java runtime creates the managed wrapper. It
            /// leaves player null, so the handler does nothing.
            /// </summary>
            public PlayerControlPhoneStateListener (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

            public PlayerControlPhoneStateListener (AndroidPlayerBackend player)
            {
                this.player = player;
            }

            public override void OnCallStateChanged (CallState state, string incomingNumber)
            {
                if (player == null) {
                    return;
                }

                if (player.IsPlaying) {
                    if (state == CallState.Ringing || state == CallState.Offhook) {
                        player.Pause (false);
                    }
                } else if (!player.HardPause && player.IsPaused) {
                    if (state == CallState.Idle) {
                        // Phone call ended
                        player.Play ();
                    }
                }
            }
        }

        /// <summary>
        /// Registered for the audio-becoming-noisy broadcast in OnCreate, and pauses the backend
        /// each time that broadcast is received.
        /// </summary>
        class NoisyBroadcastReceiver : BroadcastReceiver
        {
            AndroidPlayerBackend player;

            public NoisyBroadcastReceiver (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

            public NoisyBroadcastReceiver (AndroidPlayerBackend player)
            {
                this.player = player;
            }

            public override void OnReceive (Context context, Intent intent)
            {
                if (player == null) {
                    return;
                }

                Log.Info (TAG, "About to get noisy... pausing.");
                player.Pause ();
            }
        }

        /// <summary>
        /// Tracks the service's binding to itself by setting and clearing is_bound. These are the
        /// only places where is_bound becomes true.
        /// </summary>
        class PlayerServiceConnection : Java.Lang.Object, IServiceConnection
        {
            PlayerService player_service;

            public PlayerServiceConnection (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

            public PlayerServiceConnection (PlayerService playerService)
            {
                player_service = playerService;
            }

            public void OnServiceConnected (ComponentName name, IBinder service)
            {
                if (player_service == null) {
                    return;
                }

                Log.Info (TAG, "Bound to PlayerService");
                player_service.is_bound = true;
            }

            public void OnServiceDisconnected (ComponentName name)
            {
                if (player_service == null) {
                    return;
                }

                // We've been disconnected from the service process.  There's not much we should do
                // to the player since its presumably been killed.  When we're bound later we'll be
                // running in a new process.
                player_service.is_bound = false;
            }
        }

        /// <summary>
        /// Builds a PendingIntent that delivers a command and value to OnStartCommand. The command
        /// number is used as the request code, because PendingIntents that differ only in extras
        /// are treated as the same one; this keeps Toggle and Next separate. The value does not
        /// affect that identity, so a later call for the same command reuses the existing
        /// PendingIntent.
        /// </summary>
        public static PendingIntent CreatePlayerAction (Context context, PlayerCommand command, int value = 0)
        {
            var serviceName = new ComponentName (context, Java.Lang.Class.FromType (typeof (PlayerService)));
            var intent = new Intent (AndroidSession.ActionPlayerServiceCmd);

            intent.SetComponent (serviceName);
            intent.PutExtra (PLAYER_SERVICE_EXTRA_COMMAND_KEY, (int)command);
            intent.PutExtra (PLAYER_SERVICE_EXTRA_VALUE_KEY, value);
            return PendingIntent.GetService (context, (int)command, intent, 0);
        }
    }
}
