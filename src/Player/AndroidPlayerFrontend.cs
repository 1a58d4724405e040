// This player class runs in the Main (frontend) process.
// It hooks up to the background process's PlayerService via the IPC bus

using System;
using System.Text;
using System.ComponentModel;

using Android.Content;
using Android.OS;
using Android.Widget;

using Vernacular;

using Hyena;

using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.Ipc;
using Selbevio.Net;
using Selbevio.Net.Secret;
using Selbevio.Services;
using Selbevio.Player.Ipc;

namespace Selbevio.Player
{
    /// <summary>
    /// Holds the frontend end of the player message bus and binds to PlayerService whenever the
    /// session is logged in. is_bound and bind_requested track the binding for the connection
    /// callbacks and Close.
    /// </summary>
    public class AndroidPlayerFrontend : BaseSelbevioPlayerFrontend
    {
        private const string TAG = "AndroidPlayerFrontend";
        /// <summary>
        /// True only between OnServiceConnected and either OnServiceDisconnected or Close; while it
        /// is false, BindToBackendPlayer may bind again.
        /// </summary>
        private bool is_bound = false;
        /// <summary>
        /// Stays true once any BindService call has succeeded, so Close knows an unbind is owed
        /// even if the connection never arrived.
        /// </summary>
        private bool bind_requested = false;
        private PlayerServiceConnection service_connection;
        private Context context;
        private AndroidPlayerMessageBus message_bus = new AndroidPlayerMessageBus {
            ListenToConnections = false
        };

        public AndroidPlayerFrontend(Context context)
        {
            this.context = context;
            service_connection = new PlayerServiceConnection(this);
            Session.Settings.PropertyChanged += OnSettingsChanged;
            // Binding starts at once, but only if the session is already logged in; otherwise the
            // next session status change tries again.
            BindToBackendPlayer();
        }
        
        public override IMessageBus MessageBus
        {
			get { return message_bus; }
        }
        
        protected override void OnSessionStatusChanged(object sender, SessionStatusArgs args)
        {
            BindToBackendPlayer();
        }
        
        protected override void HandleTrackPlaybackErrorMessage (TrackPlaybackErrorMessage message)
        {
			string playbackError;
			
			// Cancelled stays silent, and PlayingElsewhere and PermissionDenied are handed to
			// broadcast and session code. Every other case picks a localized template with {0} for
			// the song name and goes on to the toast.
			switch (message.PlaybackInfoError) {
			case TrackPlaybackInfoError.Cancelled:
				// Don't tell the user about this error.
				return;
			case TrackPlaybackInfoError.NetworkError:
				playbackError = Catalog.GetString("Network error playing {0}", "{0} is the name of a song");
				break;
			case TrackPlaybackInfoError.NotAllowed:
				playbackError = Catalog.GetString("Not allowed to play {0}", "{0} is the name of a song");
				break;
			case TrackPlaybackInfoError.NotFound:
				playbackError = Catalog.GetString("Could not find {0}", "{0} is the name of a song");
				break;
			case TrackPlaybackInfoError.StreamError:
				playbackError = Catalog.GetString("Invalid stream for {0}", "{0} is the name of a song");
				break;
			case TrackPlaybackInfoError.PlayerInternalError:
				playbackError = Catalog.GetString("Media Player error for {0}", "{0} is the name of a song");
				break;
			case TrackPlaybackInfoError.PlayingElsewhere:
				context.SendBroadcast(new Intent(AndroidSession.ActionPlayingElsewhere));
				return;
			case TrackPlaybackInfoError.PermissionDenied:
				Session.Deauthenticate(DeauthenticationReason.PlaybackReportsPermissionDenied, true);
                return;
			default:
				playbackError = Catalog.GetString("Unknown playback error for {0}", "{0} is the name of a song");
				break;
			}
            
            // Try to find the track name for this track state
            string trackName = null;
            // An empty key skips the model lookup; a missing track and an empty key both end with
            // the localized "Unknown".
            if (message.TrackKey != ObjectKey.Empty) {
                var track = ModelFactory.GetInstance<Track>(message.TrackKey);
                if (track != null) {
                    trackName = track.Name;
                }
            }
            if (trackName == null) {
                trackName = Catalog.GetString("Unknown");
            }
            
            Toast.MakeText(context, Catalog.Format(playbackError, trackName), ToastLength.Short).Show();
        }
        
        #region IDisposable
        
        /// <summary>
        /// Unbinds at most once, since bind_requested is cleared before the call. A binding whose
        /// connection has not come yet, or was lost, is unbound too.
        /// </summary>
        public override void Close()
        {
            Session.Settings.PropertyChanged -= OnSettingsChanged;
            if (bind_requested) {
                bind_requested = is_bound = false;
                context.UnbindService(service_connection);
            }
        }
        
        #endregion
        
        #region IPlayerFrontend
        
        public override double Volume
        {
            // The frontend always reports full volume and ignores writes.
            get { return 100.0; }
            set { }
        }

        public override bool CanPause
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return Util.DeviceHelper.DeviceCanSeek; }
        }

        #endregion
        
        #region Private Methods
        
        private void BindToBackendPlayer()
        {
            if (!is_bound && Session.CurrentSessionStatus == SessionStatus.LoggedIn) {
				// Because is_bound turns true only in OnServiceConnected, a second status change
				// before the connection arrives calls BindService again; the |= keeps an earlier
				// success recorded.
				bind_requested |= context.BindService(new Intent(context, typeof(PlayerService)), service_connection, 
                    Bind.AutoCreate);
            }
        }

        private void OnSettingsChanged (object sender, PropertyChangedEventArgs e)
        {
            // Each settings change is forwarded by property name only.
            SendMessage (new SettingChangedMessage {
                SettingName = e.PropertyName
            });
        }

        #endregion

        #region Internal Classes

        private class PlayerServiceConnection : Java.Lang.Object, IServiceConnection
        {
            AndroidPlayerFrontend player_frontend;

            public PlayerServiceConnection(AndroidPlayerFrontend player_frontend) : base()
            {
                this.player_frontend = player_frontend;
            }

            #region IServiceConnection
            
            public void OnServiceConnected(ComponentName name, Android.OS.IBinder service)
            {
                // A repeated callback while bound is ignored, so only one outbound connection is
                // added per binding.
                if (player_frontend.is_bound) {
                    return;
                }
                
                // Build an outbound IPC connection to the backend player in the background process.
                player_frontend.message_bus.AddOutboundConnection(new Messenger(service));
                player_frontend.is_bound = true;
                
                // Say hello to the backend player to connect its end of the bus.
                player_frontend.MessageBus.Send(new HelloMessage {
                    Token = player_frontend.message_bus.InboundMessenger
                });
            }

            public void OnServiceDisconnected(ComponentName name)
            {
                // bind_requested is left set, so Close still unbinds. Android calls
                // OnServiceConnected again if the service comes back, and that call adds the
                // connection again now that is_bound is false.
                player_frontend.is_bound = false;
                player_frontend.message_bus.ClearOutboundConnections();
            }
            
            #endregion
        }

        #endregion
    }
}
