/*
 * Wraps Android's MediaPlayer to track its own state and forward every callback to one replaceable
 * listener. The constructor registers the instance as its own listener for all six callback kinds,
 * and the public SetOn*Listener methods throw, so the Listener property is the only way to observe
 * events. Audio reaches the player through a local HTTP proxy: SetDataSource registers the stream
 * and plays the returned URI, and Reset and Release deregister it.
 */
using System;
using Android.Media;

using Selbevio.Net;
using Selbevio.Net.Secret;

namespace Selbevio.Player
{
    class SelbevioMediaPlayer : MediaPlayer,
        MediaPlayer.IOnCompletionListener,
        MediaPlayer.IOnPreparedListener,
        MediaPlayer.IOnSeekCompleteListener,
        MediaPlayer.IOnBufferingUpdateListener,
        MediaPlayer.IOnInfoListener,
        MediaPlayer.IOnErrorListener
    {
        /// <summary>
        /// Holds the proxy URI for the current stream, or null when none is registered. Reset and
        /// Release use it to decide whether to deregister.
        /// </summary>
        private Uri proxy_uri;

        public SelbevioMediaPlayer ()
        {
            // These calls go through base because the overrides below throw. This constructor is
            // the only place listeners are installed.
            base.SetOnCompletionListener(this);
            base.SetOnPreparedListener(this);
            base.SetOnSeekCompleteListener(this);
            base.SetOnBufferingUpdateListener(this);
            base.SetOnInfoListener(this);
            base.SetOnErrorListener(this);
        }

        void MediaPlayer.IOnCompletionListener.OnCompletion (MediaPlayer player)
        {
            State = MediaPlayerState.Completed;
            
            // Listener is read into a local once, so a change between the null check and the call
            // cannot yield a null reference.
            var player_listener = Listener;
            if (player_listener != null)
                player_listener.OnCompletion (player as SelbevioMediaPlayer);
        }

        void MediaPlayer.IOnPreparedListener.OnPrepared (MediaPlayer player)
        {
            State = MediaPlayerState.Prepared;

            var player_listener = Listener;
            if (player_listener != null)
                player_listener.OnPrepared (player as SelbevioMediaPlayer);
        }

        void MediaPlayer.IOnSeekCompleteListener.OnSeekComplete (MediaPlayer player)
        {
            var player_listener = Listener;
            if (player_listener != null)
                player_listener.OnSeekComplete (player as SelbevioMediaPlayer);
        }

        void MediaPlayer.IOnBufferingUpdateListener.OnBufferingUpdate (MediaPlayer player, int percent)
        {
            var player_listener = Listener;
            if (player_listener != null)
                player_listener.OnBufferingUpdate (player as SelbevioMediaPlayer, percent);
        }

        bool MediaPlayer.IOnInfoListener.OnInfo (MediaPlayer player, MediaInfo what, int extra)
        {
            var player_listener = Listener;
            // Without a listener this returns false, which tells MediaPlayer the info event was
            // not handled.
            return player_listener != null && player_listener.OnInfo (player as SelbevioMediaPlayer, what, extra);
        }

        bool MediaPlayer.IOnErrorListener.OnError (MediaPlayer player, MediaError error, int what)
        {
            State = MediaPlayerState.Error;

            var player_listener = Listener;
            // Returning false leaves the error unhandled, and MediaPlayer then also calls
            // OnCompletion, which changes State from Error to Completed.
            return player_listener != null && player_listener.OnError (player as SelbevioMediaPlayer, error, what);
        }

        public ISelbevioMediaPlayerListener Listener { get; set; }
        public AudioStream Stream { get; private set; }

        public MediaPlayerState State { get; private set; }
        public bool IsPreparing { get { return State == MediaPlayerState.Preparing; } }
        public bool IsPrepared { get { return State == MediaPlayerState.Prepared; } }
        public bool IsResetting { get { return State == MediaPlayerState.Resetting; } }
        public bool IsReset { get { return State == MediaPlayerState.Reset; } }
        public bool IsCompleted { get { return State == MediaPlayerState.Completed; } }

        public void SetDataSource(AudioStream stream)
        {
            Stream = stream;
            
            proxy_uri = AudioStreamHttpProxy.Instance.RegisterStream(stream, false);
            // The stream type has to be set before preparing for it to take effect.
            SetAudioStreamType(Android.Media.Stream.Music);
            SetDataSource(proxy_uri.AbsoluteUri);
        }

        public override void PrepareAsync()
        {
            // State is set before the asynchronous call, so IsPreparing holds until OnPrepared
            // sets Prepared or OnError sets Error.
            State = MediaPlayerState.Preparing;
            base.PrepareAsync();
        }

        public override void Prepare()
        {
            // If base.Prepare throws, State stays Preparing. MediaPlayerManager treats that as a
            // bad state and replaces the player.
            State = MediaPlayerState.Preparing;
            base.Prepare();
            State = MediaPlayerState.Prepared;
        }

        public override void Reset()
        {
            // While base.Reset runs, IsResetting is true. If it throws, State stays Resetting, the
            // proxy URI is not deregistered and the manager releases the player.
            State = MediaPlayerState.Resetting;
            base.Reset();
            var uri = proxy_uri;
            if(uri != null) {
                AudioStreamHttpProxy.Instance.DeregisterStream(uri);
            }
            Stream = null;
            proxy_uri = null;
            State = MediaPlayerState.Reset;
        }

        /// <summary>
        /// After Release this MediaPlayer cannot be used again, so only the proxy registration is
        /// undone and State and the fields are left as they are.
        /// </summary>
        public override void Release()
        {

            var uri = proxy_uri;
            if(uri != null) {
                AudioStreamHttpProxy.Instance.DeregisterStream(uri);
            }
            base.Release();
        }            
        
        /* SetOn*Listener methods are NOT overridable */ 
        public override void SetOnCompletionListener (MediaPlayer.IOnCompletionListener listener)
        {
            // Throwing keeps the self-registered listeners in place. Callers observe events by
            // setting Listener instead.
            throw new InvalidOperationException ("MediaPlayer listeners are not overridable");
        }

        public override void SetOnPreparedListener (MediaPlayer.IOnPreparedListener listener)
        {
            throw new InvalidOperationException ("MediaPlayer listeners are not overridable");
        }

        public override void SetOnSeekCompleteListener (MediaPlayer.IOnSeekCompleteListener listener)
        {
            throw new InvalidOperationException ("MediaPlayer listeners are not overridable");
        }

        public override void SetOnBufferingUpdateListener (MediaPlayer.IOnBufferingUpdateListener listener)
        {
            throw new InvalidOperationException ("MediaPlayer listeners are not overridable");
        }

        public override void SetOnInfoListener (MediaPlayer.IOnInfoListener listener)
        {
            throw new InvalidOperationException ("MediaPlayer listeners are not overridable");
        }

        public override void SetOnErrorListener (MediaPlayer.IOnErrorListener listener)
        {
            throw new InvalidOperationException ("MediaPlayer listeners are not overridable");
        }
    }
}
