/*
 * Drives Android playback through a MediaPlayerManager that holds an active player and, when there
 * are several, a next player used for prebuffering. Loading a stream cycles the players and
 * prepares the active one asynchronously. The nested listener acts only on callbacks from the
 * active player: it moves the status to Loaded and calls Play, which goes through HandleAudioFocus
 * to start, duck or pause according to the remote-control audio focus. HardPause records a pause
 * the user asked for, so that regaining focus does not resume playback. A Messenger-based bus
 * sends IPC messages to connected clients and adds or drops outbound Messengers when hello or
 * goodbye messages arrive.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Linq;

using Android.Content;
using Android.OS;
using Android.Media;
using Android.Net.Wifi;
using Android.Runtime;

using Selbevio.Data;
using Selbevio.Player;
using Selbevio.Player.Ipc;
using Selbevio.Net;
using Selbevio.Net.Secret;
using Selbevio.Util;

namespace Selbevio.Player
{
    sealed class AndroidPlayerBackend : SelbevioPlayerBackend
    {
        const string TAG = "AndroidPlayerBackend";

        /// <summary>
        /// Every audio focus change re-evaluates playback through HandleAudioFocus, and every
        /// position tick reports the position without marking it as a seek.
        /// </summary>
        public AndroidPlayerBackend(Context context, ComponentName remoteControlReceiver)
        {
            RemoteControls = new RemoteControlHelper (context, remoteControlReceiver);
            mp_listener = new MediaPlayerListener (this);
            mp_manager = new MediaPlayerManager (DeviceHelper.AvailableMediaPlayers, mp_listener);

            RemoteControls.AudioFocusChange += delegate { HandleAudioFocus (); };

            event_reporter.PositionTick += (e, m) => OnPositionChanged (false);
        }

        /// <summary>
        /// Releases the media buttons and audio focus when the backend is collected.
        /// </summary>
        ~AndroidPlayerBackend ()
        {
            RemoteControls.UnregisterMediaButtons (true);
            RemoteControls.AbandonFocus ();
        }

        MediaPlayerManager mp_manager;
        MediaPlayerListener mp_listener;

        bool player_prepared;
        object buffer_mutex = new object ();
        /// <summary>
        /// Guarded by buffer_mutex and reset to 0 on each InitializeMediaPlayer, so buffering
        /// updates act only when the percentage rises for the current stream.
        /// </summary>
        int last_buffer_percent;

        PlaybackEventPositionReporter event_reporter = new PlaybackEventPositionReporter ();
        AndroidPlayerMessageBus message_bus = new AndroidPlayerMessageBus { ListenToConnections = true };

        public event Action<ErrorMessage> PlaybackError;

        public RemoteControlHelper RemoteControls { get; private set; }

        /// <summary>
        /// True only when the flag is set and an active player exists; the setter changes just the
        /// flag.
        /// </summary>
        bool IsPrepared {
            get { return player_prepared && mp_manager.ActiveMediaPlayer != null; }
            set { player_prepared = value; }
        }

        public override bool UsesOneStream {
            get { return DeviceHelper.DeviceRequiresChunkedEncoding; }
        }

        protected override bool PrebufferNextTrack {
            get { return true; }
        }

        protected override PlaybackEventReporter EventReporter {
            get { return event_reporter; }
        }

        // Message Bus

        public override Selbevio.Ipc.IMessageBus MessageBus {
            get { return message_bus; }
        }

        public Messenger InboundMessenger {
            get { return message_bus.InboundMessenger; }
        }

        // Hard Pause is true if Pause() was called to Pause the player

        public bool HardPause { get; private set; }

        /// <summary>
        /// A hard pause counts as paused even when the base status does not.
        /// </summary>
        public override bool IsPaused {
            get { return base.IsPaused || HardPause; }
        }

        public override void NotifyError (ErrorMessage error)
        {
            base.NotifyError (error);

            if (PlaybackError != null)
                PlaybackError (error);
        }

        protected override void OnStatusChanged (PlayerStatus newStatus)
        {
            // Focus is abandoned on Stopped before base listeners see the new status.
            RemoteControls.SetStatus (newStatus);

            if (newStatus == PlayerStatus.Stopped)
                RemoteControls.AbandonFocus ();

            base.OnStatusChanged (newStatus);
        }

        // When we've come to the end of the current source we want to
        // reset our Media Players instead of using them to buffer

        protected override void OnEndOfSource ()
        {
            ResetMediaPlayers ();

            base.OnEndOfSource ();
        }

        protected override void LoadStreamForPlayback ()
        {
            // The current stream must belong to the current track; otherwise nothing is loaded.
            if (CurrentTrack == null || CurrentStream.PlaybackKey != CurrentTrack.ObjectKey)
                throw new InvalidOperationException ("Invalid stream track key; does not match CurrentTrack or CurrentTrack is null");

            try {
                // When paused, no Loading status is raised and no focus is requested; the stream
                // is still prepared, but OnPrepared will not start it.
                if (!IsPaused) {
                    OnStatusChanged (PlayerStatus.Loading);
                    RemoteControls.RequestFocus ();
                }

                // True only when the active player already holds this stream and is prepared. In
                // that case no prepare callback will come, so OnPrepared is called directly below;
                // otherwise the asynchronous prepare reports later.
                bool prepared = InitializeMediaPlayer (CurrentStream);

                RemoteControls.RegisterMediaButtons (true);
                RemoteControls.SetCurrentTrack (CurrentTrack, null);

                if (prepared)
                    mp_listener.OnPrepared (mp_manager.ActiveMediaPlayer);
            } catch (Exception e) {
                Hyena.Log.Error (TAG, e, "Exception creating and preparing our media player for track {0}!", CurrentTrack);
                // Failures take the same path as a player error, which reports the error and may
                // skip to the next track.
                mp_listener.OnError (mp_manager.ActiveMediaPlayer, MediaError.Unknown, 0);
                return;
            }
        }

        protected override void OnPrebufferStreamReady (AudioStream stream)
        {
            // With a single player there is nothing to prebuffer into, so the ready stream is
            // ignored.
            if (!mp_manager.HasMultiplePlayers)
                return;

            Hyena.Log.Info (TAG, "Initializing prebuffer media player");

            // The next player is reset before its new source is set and its asynchronous prepare
            // starts.
            mp_manager.ResetNextPlayer ();
            var next_player = mp_manager.NextMediaPlayer;
            next_player.SetDataSource (stream);
            next_player.PrepareAsync ();
        }

        bool InitializeMediaPlayer (AudioStream stream)
        {
            // The active player is read only after CyclePlayers, so the check below uses whichever
            // player the manager now treats as active.
            mp_manager.CyclePlayers ();

            // Basic Implementation:
            //  ActiveMediaPlayer reprsents the currently playing / paused track
            //  If the new stream is the same, just notify that its prepared
            //  If the new stream is different, reset ActiveMediaPlayer and prepare it

            var player = mp_manager.ActiveMediaPlayer;

            bool same_track = false;

            // If the stream is the same but not yet prepared, nothing is reset and false is
            // returned, which leaves the pending prepare callback to finish the load.
            if (player.Stream == stream) {
                if (player.IsPrepared)
                    same_track = true;
            } else {
                ResetActivePlayer ();

                // The active player is read again after the reset before its source is set.
                player = mp_manager.ActiveMediaPlayer;
                player.SetDataSource (stream);
                player.PrepareAsync ();
            }

            lock (buffer_mutex) {
                last_buffer_percent = 0;
            }

            return same_track;
        }

        /// <summary>
        /// Resets only the active player, leaving a prebuffered next player in place; automatic
        /// track transitions use this.
        /// </summary>
        void ResetActivePlayer ()
        {
            CancelPauseTimeoutFuture ();

            event_reporter.StopPositionTimer ();

            mp_manager.ResetActivePlayer ();

            IsPrepared = false;

            // Because IsPrepared is now false, this reports a zero position.
            OnPositionChanged (false);
        }

        // Stop all players entirely
        // this is done in EndOfSource(), Stop(), TransitionTrack(Manual), etc
        // in cases where no media is playing or we want to forget the
        // state of our media players

        void ResetMediaPlayers ()
        {
            CancelPauseTimeoutFuture ();

            event_reporter.StopPositionTimer ();

            mp_manager.ResetAllPlayers ();

            IsPrepared = false;

            OnPositionChanged (false);
        }

        // Volume

        public override double Volume {
            // Volume is fixed at 100 and writes are ignored; the actual output level is set by
            // focus ducking in HandleAudioFocus.
            get { return 100; }
            set { }
        }

        // Seeking

        public override TimeSpan Position {
            get {
                return IsPrepared ? TimeSpan.FromMilliseconds (mp_manager.ActiveMediaPlayer.CurrentPosition) : TimeSpan.Zero;
            }
        }

        public override TimeSpan Duration {
            get {
                // Falls back to the base duration while unprepared or while the player reports a
                // duration of zero or less.
                return IsPrepared && mp_manager.ActiveMediaPlayer.Duration > 0
                    ? TimeSpan.FromMilliseconds (mp_manager.ActiveMediaPlayer.Duration) : base.Duration;
            }
        }

        public override bool CanPause {
            get { return true; }
        }

        public override bool CanSeek {
            get { return DeviceHelper.DeviceCanSeek; }
        }

        // Player Controls

        public override void Stop ()
        {
            // HardPause is set first so that later focus changes cannot restart playback after a
            // stop.
            HardPause = true;
            OnStatusChanged (PlayerStatus.Stopped);
            ResetMediaPlayers ();
            base.Stop ();
        }

        public override void TransitionTrack (bool manual)
        {
            // A manual transition discards all players, including any prebuffered one; if paused
            // it clears HardPause and reports SoftPaused. An automatic transition resets only the
            // active player.
            if (manual) {
                if (IsPaused) {
                    HardPause = false;
                    OnStatusChanged (PlayerStatus.SoftPaused);
                }
                ResetMediaPlayers ();
            } else {
                ResetActivePlayer ();
            }
        }

        public override void Play ()
        {
            CancelPauseTimeoutFuture ();

            // If prepared but not playing, playback resumes through focus handling; if not
            // prepared but a source key exists, the source is loaded again.
            if (IsPrepared) {
                if (!mp_manager.ActiveMediaPlayer.IsPlaying) {
                    RemoteControls.RequestFocus ();
                    HardPause = false;
                    HandleAudioFocus ();

                    // A manual resume is reported only when the previous status was UserPaused.
                    if (PreviousStatus == PlayerStatus.UserPaused)
                        NotifyManualResume ();
                }
            } else if (CurrentSourceKey != null) {
                OnStatusChanged (PlayerStatus.Loading);
                PlayLoadedSource (true);
            }
        }

        public override void Pause ()
        {
            Pause (true);
        }

        public void Pause (bool hardPause)
        {
            // HardPause only ever turns on here: Pause(false) never clears it, and only Play and a
            // manual TransitionTrack reset it. For example, a user pause followed by a focus loss
            // leaves it true.
            HardPause = HardPause ? true : hardPause;

            if (CurrentStatus != PlayerStatus.Stopped)
                OnStatusChanged (PlayerStatus.UserPaused);

            // The status becomes UserPaused even when nothing is playing; the player itself is
            // paused and the timeout started only if it is prepared and playing.
            if (IsPrepared && mp_manager.ActiveMediaPlayer.IsPlaying) {
                mp_manager.ActiveMediaPlayer.Pause ();

                event_reporter.StopPositionTimer ();
                NotifyManualPause ();
                StartPauseTimeoutFuture ();
            }
        }

        public override void SeekTo (int msec)
        {
            // A seek is dropped while no prepared player exists.
            if (IsPrepared) {
                Hyena.Log.Info (TAG, "Seeking to position {0}", msec);
                mp_manager.ActiveMediaPlayer.SeekTo (msec);
                event_reporter.TrackSeek (TimeSpan.FromMilliseconds (msec));
            }
        }

        void HandleAudioFocus ()
        {
            if (!IsPrepared)
                return;

            // On a full focus loss playback pauses softly, without HardPause, so a later focus
            // change can restart it through this method.
            if (RemoteControls.Focus == SelbevioAudioFocus.NoFocusNoDuck) {
                if (IsPlaying) {
                    Pause (false);
                }
                return;
            }

            if (HardPause)
                return;

            // When the app may duck, playback continues at 10% volume; otherwise it is set to full
            // volume.
            float volume = RemoteControls.Focus == SelbevioAudioFocus.NoFocusCanDuck ? 0.1f : 1.0f;
            mp_manager.ActiveMediaPlayer.SetVolume (volume, volume);

            if (!HardPause && !mp_manager.ActiveMediaPlayer.IsPlaying) {
                mp_manager.ActiveMediaPlayer.Start ();
                event_reporter.StartPositionTimer ();
                OnStatusChanged (PlayerStatus.Playing);
            }
        }

        class MediaPlayerListener : ISelbevioMediaPlayerListener
        {
            AndroidPlayerBackend player;

            public MediaPlayerListener (AndroidPlayerBackend player)
            {
                this.player = player;
            }

            public void OnCompletion (SelbevioMediaPlayer mp)
            {
                // Callbacks from a player that is not active, such as one prebuffering the next
                // track, are ignored.
                if (mp != player.mp_manager.ActiveMediaPlayer)
                    return;

                // The end of the track is reported before moving on automatically to the next one.
                player.NotifyTrackEnded ();
                player.SkipNext (false);
            }

            public void OnPrepared (SelbevioMediaPlayer mp)
            {
                if (mp != player.mp_manager.ActiveMediaPlayer)
                    return;

                player.IsPrepared = true;

                // The player is marked prepared but not started, so a later Play finds IsPrepared
                // and starts it through focus handling.
                if (player.IsPaused) {
                    Hyena.Log.Info (TAG, "OnPrepared ignored, since now paused");
                    return;
                }

                player.OnStatusChanged (PlayerStatus.Loaded);
                player.Play ();
                player.NotifyTrackReady ();
            }

            public void OnSeekComplete (SelbevioMediaPlayer mp)
            {
                if (mp != player.mp_manager.ActiveMediaPlayer)
                    return;

                player.OnPositionChanged (true);
            }

            public void OnBufferingUpdate (SelbevioMediaPlayer mp, int percent)
            {
                if (mp != player.mp_manager.ActiveMediaPlayer)
                    return;

                if (player.UsesOneStream || !player.IsPrepared)
                    return;

                // Adds a small offset to the fraction: for example 50 percent gives 0.505 and 100
                // gives 1.005. Progress is sent before the duplicate check below, so repeated
                // percentages are still reported.
                double progress = percent / 100.0 + 0.005;
                player.SendStreamDownloadProgress (player.CurrentPlaybackKey, progress, false);

                lock (player.buffer_mutex) {
                    if (percent <= player.last_buffer_percent)
                        return;

                    player.last_buffer_percent = percent;
                }

                // Since percent must rise past the stored value, preloading of the next track is
                // triggered once per stream, when buffering first reaches 100.
                if (percent == 100) {
                    player.PreloadNextTrack ();
                    return;
                }
            }

            public bool OnInfo (SelbevioMediaPlayer mp, MediaInfo what, int extra)
            {
                if (mp != player.mp_manager.ActiveMediaPlayer)
                    return false;

                Hyena.Log.Info (TAG, "OnInfo Called, What={0}, Extra={1}", what, extra);

                // While playing, a buffering start sets Buffering; a buffering end while in
                // Buffering passes through Loaded and then back to Playing.
                if (what == MediaInfo.BufferingStart || what == MediaInfo.BufferingEnd) {
                    bool buffering = what == MediaInfo.BufferingStart;
                    
                    if (player.IsPlaying) {
                        if (buffering) {
                            player.OnStatusChanged (PlayerStatus.Buffering);                            
                        } else if (player.CurrentStatus == PlayerStatus.Buffering) {
                            player.OnStatusChanged (PlayerStatus.Loaded);                            
                            player.OnStatusChanged (PlayerStatus.Playing);
                        }
                    }

                }
                
                return true;
            }

            public bool OnError (SelbevioMediaPlayer mp, MediaError error, int what)
            {
                if (mp != player.mp_manager.ActiveMediaPlayer)
                    return false;

                player.IsPrepared = false;

                var key = player.CurrentPlaybackKey;

                string message = String.Format ("MediaPlayer.OnError Called, Error={0}, What={1}, Track={2}", error, what, key);

                // Playback stops when paused or when there is no usable next track key; otherwise
                // the error skips ahead.
                bool stop_playback = player.IsPaused || player.NextTrackKey == PlaybackKey.Empty || player.NextTrackKey.ObjectKey == ObjectKey.Empty;

                Hyena.Log.Error (TAG, message);

                var msg = new TrackPlaybackErrorMessage () {
                    TrackKey = key,
                    PlaybackInfoError = TrackPlaybackInfoError.ConnectionClosed,
                    Message = message,
                    StopPlayback = stop_playback
                };

                player.NotifyError (msg);

                if (!stop_playback)
                    player.SkipNext (false);

                return true;
            }
        }
    }

    /// <summary>
    /// Sends IPC messages to every registered outbound Messenger and raises MessagesAvailable for
    /// inbound ones, which arrive through InboundMessenger.
    /// </summary>
    public class AndroidPlayerMessageBus : Selbevio.Ipc.IMessageBus
    {
        const string TAG = "AndroidPlayerMessageBus";

        public event EventHandler<Selbevio.Ipc.MessagesAvailableEventArgs> MessagesAvailable;

        public AndroidPlayerMessageBus ()
        {
            InboundMessenger = new Messenger (new IncomingMessageHandler (this));
        }

        public Messenger InboundMessenger { get; private set; }
        public bool ListenToConnections { get; set; }

        public void SendIfRunning (params Selbevio.Ipc.Message [] messages)
        {
            // Sends to the current connections exactly as Send does, with no extra check.
            Send (messages);
        }

        public void Send (params Selbevio.Ipc.Message [] messages)
        {
            foreach (var message in messages) {
                Send (message);
            }
        }

        AndroidMessageFactory factory = new AndroidMessageFactory ();
        List<Messenger> outbound_messengers = new List<Messenger> ();

        void Send (Selbevio.Ipc.Message message)
        {
            var msg = factory.Write (message);

            lock (outbound_messengers) {
                // The loop runs backwards so that RemoveAt on a failed connection does not skip
                // the next entry; each messenger gets its own copy of the message from Obtain.
                for (int i = outbound_messengers.Count - 1; i > -1; i--) {
                    try {
                        outbound_messengers [i].Send (Android.OS.Message.Obtain (msg));
                    } catch (RemoteException) {
                        // Remove damaged connections
                        outbound_messengers.RemoveAt (i);
                    }
                }
            }
        }

        void OnMessageRecieved (Selbevio.Ipc.Message message)
        {
            // Hello and goodbye register or drop the sender's reply Messenger only while
            // ListenToConnections is set; either way the message is still passed on to
            // subscribers.
            if (message is Selbevio.Ipc.InternalMessage && ListenToConnections) {
                var im = message as Selbevio.Ipc.InternalMessage;

                if (message is Selbevio.Ipc.HelloMessage) {
                    AddOutboundConnection (im.Token as Messenger);
                } else if (message is Selbevio.Ipc.GoodbyeMessage) {
                    RemoveOutboundConnection (im.Token as Messenger);
                }
            }

            var eh = MessagesAvailable;
            if (eh != null)
                eh (this, new Selbevio.Ipc.MessagesAvailableEventArgs (message));
        }

        public void AddOutboundConnection (Messenger connection)
        {
            lock (outbound_messengers) {
                // The same connection is never added twice.
                if (outbound_messengers.Contains (connection))
                    return;

                outbound_messengers.Add (connection);
            }
        }

        public void RemoveOutboundConnection (Messenger connection)
        {
            lock (outbound_messengers) {
                outbound_messengers.Remove (connection);
            }
        }

        public void ClearOutboundConnections ()
        {
            lock (outbound_messengers) {
                outbound_messengers.Clear ();
            }
        }

        /// <summary>
        /// Builds messages between the native process
        /// and Android Message objects
        /// </summary>
        class AndroidMessageFactory : Selbevio.Ipc.MessageFactory
        {
            public AndroidMessageFactory ()
            {
                Selbevio.Player.Ipc.MessageTypes.Register (this);
            }

            public Selbevio.Ipc.Message Read (Android.OS.Message message)
            {
                // PeekData is checked so that a message with no bundle yields null JSON instead of
                // an empty bundle being created.
                string json = message.PeekData () == null ? null : message.Data.GetString ("json");
                var m = CreateMessage (message.What, message.Arg1, message.Arg2, json);

                if (m is Selbevio.Ipc.InternalMessage) {
                    (m as Selbevio.Ipc.InternalMessage).Token = message.ReplyTo;
                }

                // When is on the uptime clock in milliseconds; for example 1500 ms before the
                // current uptime becomes 1.5 seconds before now.
                m.Timestamp = DateTime.UtcNow.AddMilliseconds (message.When - SystemClock.UptimeMillis ());

                return m;
            }

            public Android.OS.Message Write (Selbevio.Ipc.Message message)
            {
                // Obtained with no target handler; the type and both integer arguments map
                // directly onto What, Arg1 and Arg2.
                var ret = Android.OS.Message.Obtain (null, message.Type, message.IntArg1, message.IntArg2);

                // The JSON is stored only when it is non-empty, so Read sees null JSON for
                // messages that have none.
                if (!String.IsNullOrEmpty (message.JsonString))
                    ret.Data.PutString ("json", message.JsonString);

                if (message is Selbevio.Ipc.InternalMessage) {
                    ret.ReplyTo = (message as Selbevio.Ipc.InternalMessage).Token as Messenger;
                }

                return ret;
            }
        }

        class IncomingMessageHandler : Handler
        {
            AndroidPlayerMessageBus bus;

            public IncomingMessageHandler (IntPtr handle, JniHandleOwnership transfer)
                : base (handle, transfer)
            {
            }

            /// <summary>
            /// Handles messages on the thread of the Looper current at construction; instances made
            /// through the runtime constructor have no bus and drop every message.
            /// </summary>
            public IncomingMessageHandler (AndroidPlayerMessageBus bus)
            {
                this.bus = bus;
            }

            public override void HandleMessage (Android.OS.Message message)
            {
                if (bus == null)
                    return;

                var bm = bus.factory.Read (message);

                // Add any additional data that's platform-specific

                if (bm is Selbevio.Ipc.InternalMessage) {
                    (bm as Selbevio.Ipc.InternalMessage).Token = message.ReplyTo;
                }

                bus.OnMessageRecieved (bm);
            }
        }
    }
}
