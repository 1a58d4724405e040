// Stand-in for the Android platform: Android.Media (the media player, audio focus and media buttons, the lock-screen remote control client).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;

namespace Android.Media
{
	public enum Stream { Music = 3 }

	public enum MediaInfo { BufferingStart = 701, BufferingEnd = 702 }

	public enum MediaError { Unknown = 1 }

	public class MediaPlayer : Java.Lang.Object
	{
		public interface IOnCompletionListener : IJavaObject { void OnCompletion (MediaPlayer mp); }
		public interface IOnPreparedListener : IJavaObject { void OnPrepared (MediaPlayer mp); }
		public interface IOnSeekCompleteListener : IJavaObject { void OnSeekComplete (MediaPlayer mp); }
		public interface IOnBufferingUpdateListener : IJavaObject { void OnBufferingUpdate (MediaPlayer mp, int percent); }
		public interface IOnInfoListener : IJavaObject { bool OnInfo (MediaPlayer mp, MediaInfo what, int extra); }
		public interface IOnErrorListener : IJavaObject { bool OnError (MediaPlayer mp, MediaError what, int extra); }

		internal IOnCompletionListener CompletionListener;
		internal IOnPreparedListener PreparedListener;
		internal IOnSeekCompleteListener SeekCompleteListener;
		internal IOnBufferingUpdateListener BufferingUpdateListener;
		internal IOnInfoListener InfoListener;
		internal IOnErrorListener ErrorListener;
		internal string DataSource;
		internal Stream StreamType;
		internal float LeftVolume = 1, RightVolume = 1;

		public MediaPlayer () { }

		public virtual void SetOnCompletionListener (IOnCompletionListener listener) => CompletionListener = listener;
		public virtual void SetOnPreparedListener (IOnPreparedListener listener) => PreparedListener = listener;
		public virtual void SetOnSeekCompleteListener (IOnSeekCompleteListener listener) => SeekCompleteListener = listener;
		public virtual void SetOnBufferingUpdateListener (IOnBufferingUpdateListener listener) => BufferingUpdateListener = listener;
		public virtual void SetOnInfoListener (IOnInfoListener listener) => InfoListener = listener;
		public virtual void SetOnErrorListener (IOnErrorListener listener) => ErrorListener = listener;

		public void SetDataSource (string path) => DataSource = path;
		public void SetAudioStreamType (Stream streamtype) => StreamType = streamtype;
		public void SetVolume (float leftVolume, float rightVolume) { LeftVolume = leftVolume; RightVolume = rightVolume; }

		public virtual void Prepare () => throw new NotImplementedException ("playback is done by the host");
		public virtual void PrepareAsync () => throw new NotImplementedException ("playback is done by the host");
		public virtual void SeekTo (int msec) => throw new NotImplementedException ("playback is done by the host");
		public virtual void Reset () => throw new NotImplementedException ("playback is done by the host");
		public virtual void Release () => throw new NotImplementedException ("playback is done by the host");
		public void Start () => throw new NotImplementedException ("playback is done by the host");
		public void Pause () => throw new NotImplementedException ("playback is done by the host");
		public void Stop () => throw new NotImplementedException ("playback is done by the host");
		public bool IsPlaying => throw new NotImplementedException ("playback is done by the host");
		public int CurrentPosition => throw new NotImplementedException ("playback is done by the host");
		public int Duration => throw new NotImplementedException ("playback is done by the host");
	}

	public enum AudioFocus { LossTransientCanDuck = -3, LossTransient = -2, Loss = -1, Gain = 1 }

	public enum AudioFocusRequest { Failed = 0, Granted = 1 }

	public sealed class AudioManager : Java.Lang.Object
	{
		public const string ActionAudioBecomingNoisy = "android.media.AUDIO_BECOMING_NOISY";

		public interface IOnAudioFocusChangeListener : IJavaObject
		{
			void OnAudioFocusChange (AudioFocus focusChange);
		}

		public class AudioFocusChangeEventArgs : EventArgs
		{
			public AudioFocusChangeEventArgs (AudioFocus focusChange) { FocusChange = focusChange; }
			public AudioFocus FocusChange { get; }
		}

		internal readonly List<IOnAudioFocusChangeListener> FocusStack = new List<IOnAudioFocusChangeListener> ();
		internal ComponentName MediaButtonReceiver;
		internal RemoteControlClient RemoteControlClient;

		public AudioFocusRequest RequestAudioFocus (IOnAudioFocusChangeListener l, Stream streamType, AudioFocus durationHint)
		{
			FocusStack.Remove (l);
			FocusStack.Add (l);
			return AudioFocusRequest.Granted;
		}

		public AudioFocusRequest AbandonAudioFocus (IOnAudioFocusChangeListener l)
		{
			FocusStack.Remove (l);
			return AudioFocusRequest.Granted;
		}

		public void RegisterMediaButtonEventReceiver (ComponentName eventReceiver) => MediaButtonReceiver = eventReceiver;
		public void UnregisterMediaButtonEventReceiver (ComponentName eventReceiver) { if (Equals (MediaButtonReceiver, eventReceiver)) MediaButtonReceiver = null; }
		public void RegisterRemoteControlClient (RemoteControlClient rcClient)
		{
			RemoteControlClient = rcClient;
			rcClient.Registered = true;
			rcClient.Report ();
		}
		public void UnregisterRemoteControlClient (RemoteControlClient rcClient)
		{
			if (RemoteControlClient != rcClient)
				return;
			RemoteControlClient = null;
			rcClient.Registered = false;
			Android.Runtime.Host.Ask ("lockscreen", null);
		}
	}

	[Flags]
	public enum RemoteControlFlags { Previous = 1, Play = 4, PlayPause = 8, Pause = 16, Stop = 32, Next = 128 }

	public enum RemoteControlPlayState { Stopped = 1, Paused = 2, Playing = 3, Buffering = 8 }

	public enum MetadataKey { Album = 1, Artist = 2, Title = 7, Duration = 9, AlbumArtist = 13 }

	public enum BitmapKey { Artwork = 100 }

	public class RemoteControlClient : Java.Lang.Object
	{
		public RemoteControlClient (PendingIntent mediaButtonIntent) { MediaButtonIntent = mediaButtonIntent; }
		internal readonly PendingIntent MediaButtonIntent;
		internal RemoteControlFlags TransportControlFlags;
		internal RemoteControlPlayState PlaybackState;
		internal readonly Dictionary<int, object> Metadata = new Dictionary<int, object> ();
		public void SetTransportControlFlags (RemoteControlFlags transportControlFlags) => TransportControlFlags = transportControlFlags;
		public void SetPlaybackState (RemoteControlPlayState state)
		{
			PlaybackState = state;
			Report ();
		}
		internal bool Registered;
		internal void Report ()
		{
			if (Registered)
				Android.Runtime.Host.Ask ("lockscreen", string.Join (" ", new[] { PlaybackState.ToString () }.Concat (Metadata.Values.OfType<string> ().Select (v => "\"" + v + "\""))));
		}
		public MetadataEditor EditMetadata (bool startEmpty) => new MetadataEditor (this, startEmpty);

		public class MetadataEditor : Java.Lang.Object
		{
			readonly RemoteControlClient client;
			readonly Dictionary<int, object> values;
			internal MetadataEditor (RemoteControlClient client, bool startEmpty)
			{
				this.client = client;
				values = startEmpty ? new Dictionary<int, object> () : new Dictionary<int, object> (client.Metadata);
			}
			public MetadataEditor PutString (MetadataKey key, string value) { values[(int) key] = value; return this; }
			public MetadataEditor PutLong (MetadataKey key, long value) { values[(int) key] = value; return this; }
			public MetadataEditor PutBitmap (BitmapKey key, Bitmap bitmap) { values[(int) key] = bitmap; return this; }
			public void Apply ()
			{
				client.Metadata.Clear ();
				foreach (var p in values) client.Metadata[p.Key] = p.Value;
				client.Report ();
			}
		}
	}
}
