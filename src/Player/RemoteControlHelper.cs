/*
 * Links the music player to the Android audio system: it asks for and gives up audio focus and
 * registers a receiver component for hardware media buttons. On Ice Cream Sandwich and later it
 * also feeds a RemoteControlClient with track metadata, artwork and playback state. A private
 * FocusListener turns platform focus changes into the Focus property and raises AudioFocusChange.
 * SetCurrentTrack and SetStatus do nothing until RegisterMediaButtons has created the client, and
 * UnregisterMediaButtons drops it again. Artwork is fetched asynchronously and written in a second
 * SetCurrentTrack call when it arrives.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;

using AudioFocus = Android.Media.AudioFocus;

namespace Selbevio.Player
{
    public class RemoteControlHelper : IDisposable
    {
        private const string TAG = "RemoteControlHelper";

        private Context context;
        private AudioManager audio_manager;
        private ComponentName media_button_receiver;
        /// <summary>
        /// Set by Dispose (true) so that later calls return early; volatile so every thread reads
        /// the latest value.
        /// </summary>
        private volatile bool disposed;
        /// <summary>
        /// Kept in a field so the same listener object goes to both RequestAudioFocus and
        /// AbandonAudioFocus, which the platform matches to release the request.
        /// </summary>
        private FocusListener focus_listener;
        /// <summary>
        /// Last track passed to SetCurrentTrack and the artwork known for it. A call for the same
        /// IconUri reuses this bitmap, and the image callback checks that its result still belongs
        /// to this track.
        /// </summary>
        private Data.Track current_track;
        private Bitmap current_artwork;
        /// <summary>
        /// Created by RegisterMediaButtons and set back to null by UnregisterMediaButtons; while it
        /// is null, remote-control updates are skipped.
        /// </summary>
        private RemoteControlClient rc_client;

        public RemoteControlHelper (Context context, ComponentName mediaButtonReceiver)
        {
            this.context = context;
            this.audio_manager = (AudioManager)this.context.GetSystemService (Context.AudioService);
            this.media_button_receiver = mediaButtonReceiver;

            // Before Froyo there is no focus API, so the helper starts Focused, stays that way,
            // and creates no listener. Otherwise it starts without focus until RequestFocus is
            // granted.
            if (SupportsAudioFocus) {
                Focus = SelbevioAudioFocus.NoFocusNoDuck;
                focus_listener = new FocusListener (this);
            } else {
                Focus = SelbevioAudioFocus.Focused;
            }
        }

        public event EventHandler AudioFocusChange;

        public SelbevioAudioFocus Focus { get; private set; }

        public bool SupportsAudioFocus {
            // True on Froyo (API 8) and later.
            get { return Build.VERSION.SdkInt >= BuildVersionCodes.Froyo; }
        }

        public bool SupportsMediaButtons {
            // Media-button registration uses the same Froyo-level check as audio focus.
            get { return SupportsAudioFocus; }
        }

        public bool SupportsRemoteControls {
            // RemoteControlClient requires Ice Cream Sandwich (API 14) or later.
            get { return Build.VERSION.SdkInt >= BuildVersionCodes.IceCreamSandwich; }
        }

#region IDisposable
        public void Dispose ()
        {
            Dispose (true);
        }

        protected virtual void Dispose (bool disposing)
        {
            // Only an explicit Dispose call clears state; a call with disposing false or a
            // repeated call does nothing.
            if (disposed || !disposing) {
                return;
            }

            disposed = true;

            audio_manager = null;
            context = null;
            media_button_receiver = null;
            focus_listener = null;
        }
#endregion

#region Audio Focus
        public void RequestFocus ()
        {
            // Do nothing if not supported.  We're already Focused.
            if (!SupportsAudioFocus) {
                return;
            }

            // Skips the platform call when already Focused. If the request is not granted, Focus
            // keeps its previous value, NoFocusNoDuck or NoFocusCanDuck.
            if (Focus != SelbevioAudioFocus.Focused) {
                Hyena.Log.Info (TAG, "Requesting audio focus");
                var ret = audio_manager.RequestAudioFocus (focus_listener, Stream.Music, AudioFocus.Gain);
                if (ret == AudioFocusRequest.Granted) {
                    Focus = SelbevioAudioFocus.Focused;
                }
           }
        }

        public void AbandonFocus ()
        {
            if (!SupportsAudioFocus) {
                return;
            }

            // Abandoned whatever Focus says: after a loss the request is still registered, and its
            // listener would hear the later gain.
            if (focus_listener != null) {
                Hyena.Log.Info (TAG, "Abandoning audio focus");
                var ret = audio_manager.AbandonAudioFocus (focus_listener);
                if (ret == AudioFocusRequest.Granted) {
                    Focus = SelbevioAudioFocus.NoFocusNoDuck;
                }
            }

        }

        /// <summary>
        /// Can be called repeatedly: the RemoteControlClient is built and registered only the first
        /// time, while the transport flags are set again on every call. Passing false registers
        /// only the media-button receiver.
        /// </summary>
        public void RegisterMediaButtons (bool includeRemoteControls = true)
        {
            if (SupportsMediaButtons) {
                Hyena.Log.Info (TAG, "Registering media buttons");
                audio_manager.RegisterMediaButtonEventReceiver (media_button_receiver);
            }

            if (includeRemoteControls && SupportsRemoteControls) {
                Hyena.Log.Info (TAG, "Registering remote controls");
                if (rc_client == null) {
                    var mediaButtonIntent = new Intent (Intent.ActionMediaButton);
                    mediaButtonIntent.SetComponent (media_button_receiver);
                    // The PendingIntent broadcasts ACTION_MEDIA_BUTTON straight to
                    // media_button_receiver, so remote-control presses reach the same component as
                    // hardware button presses.
                    var pi = PendingIntent.GetBroadcast (context, 0, mediaButtonIntent, 0);
                    rc_client = new RemoteControlClient (pi);
                    audio_manager.RegisterRemoteControlClient (rc_client);
                }

                // Advertises play, pause, play/pause, next, previous and stop to the remote
                // control; no other transport actions are offered.
                rc_client.SetTransportControlFlags (
                    RemoteControlFlags.Play
                    | RemoteControlFlags.Pause
                    | RemoteControlFlags.PlayPause
                    | RemoteControlFlags.Next
                    | RemoteControlFlags.Previous
                    | RemoteControlFlags.Stop
                );
            }
        }

        public void UnregisterMediaButtons (bool includeRemoteControls = true)
        {
            // Releases remote controls before the media-button receiver, the reverse of
            // RegisterMediaButtons. Clearing rc_client makes SetCurrentTrack and SetStatus return
            // early afterwards.
            if (includeRemoteControls && SupportsRemoteControls) {
                Hyena.Log.Info (TAG, "Unregistering remote controls");
                audio_manager.UnregisterRemoteControlClient (rc_client);
                rc_client = null;
            }

            if (SupportsMediaButtons) {
                Hyena.Log.Info (TAG, "Unregistering media buttons");
                audio_manager.UnregisterMediaButtonEventReceiver (media_button_receiver);
            }
        }

        private class FocusListener : Java.Lang.Object, AudioManager.IOnAudioFocusChangeListener
        {
            private RemoteControlHelper helper;

            public FocusListener (RemoteControlHelper helper)
            {
                this.helper = helper;
            }

            /// <summary>
            /// Maps platform values to SelbevioAudioFocus. A transient loss where ducking is
            /// allowed becomes NoFocusCanDuck, a permanent or transient loss becomes NoFocusNoDuck,
            /// and a gain becomes Focused. Other values, such as transient gains, are only logged:
            /// they change neither Focus nor the event.
            /// </summary>
            public void OnAudioFocusChange (AudioFocus focus)
            {
                Hyena.Log.Info (TAG, "Audio Focus changed to {0}", focus);
                switch (focus) {
                case AudioFocus.LossTransientCanDuck:
                    helper.Focus = SelbevioAudioFocus.NoFocusCanDuck;
                    break;
                case AudioFocus.Loss:
                case AudioFocus.LossTransient:
                    helper.Focus = SelbevioAudioFocus.NoFocusNoDuck;
                    break;
                case AudioFocus.Gain:
                    helper.Focus = SelbevioAudioFocus.Focused;
                    break;
                default:
                    Hyena.Log.Info (TAG, "Ignoring audio focus change: {0}", focus);
                    return;
                }

                if (helper.AudioFocusChange != null) {
                    // The event args carry the raw platform focus value, not the mapped
                    // SelbevioAudioFocus.
                    helper.AudioFocusChange (helper, new AudioManager.AudioFocusChangeEventArgs (focus));
                }
            }
        }
#endregion

#region Remote Control
        public void SetCurrentTrack (Data.Track track, Bitmap artwork = null)
        {
            // Do nothing if not currently registered.
            if (!SupportsRemoteControls || rc_client == null) {
                return;
            }

            Hyena.Log.Info (TAG, "Setting track to {0}", track);
            // avoid refetching artwork
            if (current_track != null && track != null && track.IconUri != null && current_track.IconUri == track.IconUri && artwork == null) {
                artwork = current_artwork;
            }
            current_track = track;


            // EditMetadata (true) starts from empty metadata, so any field or artwork not put
            // below is cleared from the remote control on Apply.
            var editor = rc_client.EditMetadata (true);
            if (track != null) {
                editor
                    .PutString (MetadataKey.Album, track.AlbumName)
                    .PutString (MetadataKey.AlbumArtist, track.AlbumArtistName)
                    .PutString (MetadataKey.Title, track.Name)
                    .PutString (MetadataKey.Artist, track.ArtistName)
                    .PutLong (MetadataKey.Duration, (long)track.Duration.TotalMilliseconds)
                    ;
            } else {
                // A null track leaves the editor empty, which clears the displayed metadata, and
                // forgets the cached artwork.
                current_artwork = null;
            }

            if (artwork != null) {
                editor.PutBitmap (BitmapKey.Artwork, artwork);
            } else if (track != null && track.IconUri != null) {
                // With no bitmap at hand, the old one is dropped now and the request below fetches
                // a new one. Meanwhile the metadata is applied without artwork.
                current_artwork = null;
                // Fetch appropriate sized artwork
                var wm = context.GetSystemService (Context.WindowService).JavaCast<Android.Views.IWindowManager> ();
                var metrics = new Android.Util.DisplayMetrics ();
                wm.DefaultDisplay.GetMetrics (metrics);

                // Requests a square as wide as the screen, for example 720 by 720 on a
                // 720-pixel-wide display.
                Selbevio.Session.Images.Get (track.IconUri, metrics.WidthPixels, metrics.WidthPixels, (uri, bitmap) => {
                    // Make sure we still need this artwork
                    if (bitmap != null && current_track != null && current_track.IconUri == uri) {
                        current_artwork = bitmap;
                        SetCurrentTrack (current_track, current_artwork);
                    }
                });
            }

            editor.Apply ();
        }

        public void SetStatus (PlayerStatus remoteControlStatus)
        {
            // Do nothing if not currently registered.
            if (!SupportsRemoteControls || rc_client == null) {
                return;
            }

            Hyena.Log.Info (TAG, "Setting status to {0}", remoteControlStatus);
            var state = remoteControlStatus;
            // Changing, Finished and Seeking all show as Buffering. A status not listed here
            // leaves the remote control's previous state in place.
            switch (state) {
            case PlayerStatus.Changing:
            case PlayerStatus.Finished:
            case PlayerStatus.Seeking:
                rc_client.SetPlaybackState (RemoteControlPlayState.Buffering);
                break;
            case PlayerStatus.Paused:
                rc_client.SetPlaybackState (RemoteControlPlayState.Paused);
                break;
            case PlayerStatus.Playing:
                rc_client.SetPlaybackState (RemoteControlPlayState.Playing);
                break;
            case PlayerStatus.Stopped:
                rc_client.SetPlaybackState (RemoteControlPlayState.Stopped);
                break;
            }
        }

#endregion
    }
}
