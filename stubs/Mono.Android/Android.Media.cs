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

		// The player reads its source over HTTP, counts its MP3 frames for the length, and plays by the clock;
		// listeners are called on the looper of the thread that made it (the main one by default).
		enum Phase { Idle, Preparing, Prepared, Started, Paused, Stopped, Completed, Error }
		static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
		static readonly int[] kbps = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
		static readonly int[] rates = { 44100, 48000, 32000 };
		readonly Android.OS.Handler handler = new Android.OS.Handler ();
		readonly object sync = new object ();
		Phase phase;
		int generation, frames, frame_bytes;
		double frame_ms, played_ms;
		long total_bytes = -1;
		bool loaded;
		DateTime? since;

		public MediaPlayer () { }

		public virtual void SetOnCompletionListener (IOnCompletionListener listener) => CompletionListener = listener;
		public virtual void SetOnPreparedListener (IOnPreparedListener listener) => PreparedListener = listener;
		public virtual void SetOnSeekCompleteListener (IOnSeekCompleteListener listener) => SeekCompleteListener = listener;
		public virtual void SetOnBufferingUpdateListener (IOnBufferingUpdateListener listener) => BufferingUpdateListener = listener;
		public virtual void SetOnInfoListener (IOnInfoListener listener) => InfoListener = listener;
		public virtual void SetOnErrorListener (IOnErrorListener listener) => ErrorListener = listener;

		public void SetDataSource (string path) => DataSource = path;
		public void SetAudioStreamType (Stream streamtype) => StreamType = streamtype;
		/// <summary>
		/// Reports a change to the host as the left volume in percent; Android applies the pair to
		/// the output without any such report.
		/// </summary>
		public void SetVolume (float leftVolume, float rightVolume)
		{
			if (leftVolume != LeftVolume || rightVolume != RightVolume)
				Android.Runtime.Host.Ask ("volume", Math.Round (leftVolume * 100) + "%");
			LeftVolume = leftVolume; RightVolume = rightVolume;
		}

		/// <summary>
		/// Returns once the first whole frame is read, not the whole source, and on failure throws
		/// IllegalStateException where Android throws an IOException.
		/// </summary>
		public virtual void Prepare ()
		{
			using var done = new System.Threading.ManualResetEventSlim ();
			int gen = Begin ();
			Reader (() => Load (gen, done));
			done.Wait ();
			lock (sync)
				if (phase != Phase.Prepared)
					throw new Java.Lang.IllegalStateException ("Prepare failed: " + DataSource);
		}

		public virtual void PrepareAsync ()
		{
			int gen = Begin ();
			Reader (() => Load (gen, null));
		}

		// The media server reads each source on a thread of its own, as long as the source lasts.
		static void Reader (Action load) => new System.Threading.Thread (() => load ()) { IsBackground = true }.Start ();

		int Begin ()
		{
			lock (sync) {
				// Android rejects prepare without a source with IllegalStateException; this stub
				// throws InvalidOperationException instead.
				if (DataSource == null)
					throw new InvalidOperationException ("no data source");
				phase = Phase.Preparing;
				frames = 0;
				loaded = false;
				played_ms = 0;
				since = null;
				return ++generation;
			}
		}

		void Load (int gen, System.Threading.ManualResetEventSlim done)
		{
			bool ok = false;
			try {
				using var response = http.Send (new System.Net.Http.HttpRequestMessage (System.Net.Http.HttpMethod.Get, DataSource), System.Net.Http.HttpCompletionOption.ResponseHeadersRead);
				response.EnsureSuccessStatusCode ();
				lock (sync)
					total_bytes = response.Content.Headers.ContentLength ?? -1;
				using var input = response.Content.ReadAsStream ();
				var data = new System.Collections.Generic.List<byte> ();
				var chunk = new byte [8192];
				int read, pos = 0, percent = -1;
				while ((read = input.Read (chunk, 0, chunk.Length)) > 0) {
					if (gen != generation)
						return;
					data.AddRange (new ArraySegment<byte> (chunk, 0, read));
					for (int len; pos + 4 <= data.Count; pos += len) {
						len = FrameLength (data, pos, out double ms);
						if (len == 0) {
							len = 1;
							continue;
						}
						if (pos + len > data.Count)
							break;
						lock (sync) {
							frames++;
							frame_bytes = len;
							frame_ms = ms;
						}
						if (frames == 1 && !ok)
							ok = Prepared (gen, done);
					}
					int p = total_bytes > 0 ? (int) (data.Count * 100 / total_bytes) : -1;
					if (p > percent && ok) {
						percent = p;
						Callback (gen, () => BufferingUpdateListener?.OnBufferingUpdate (this, p));
					}
				}
			} catch (Exception e) {
				Android.Util.Log.WriteLine (Android.Util.LogPriority.Warn, "MediaPlayer", "reading " + DataSource + ": " + e.Message);
			}
			lock (sync)
				if (gen == generation)
					loaded = true;
			if (!ok && gen == generation) {
				lock (sync)
					phase = Phase.Error;
				done?.Set ();
				Callback (gen, () => ErrorListener?.OnError (this, MediaError.Unknown, 0));
			}
		}

		bool Prepared (int gen, System.Threading.ManualResetEventSlim done)
		{
			lock (sync)
				if (gen == generation)
					phase = Phase.Prepared;
			if (done != null)
				done.Set ();
			else
				Callback (gen, () => PreparedListener?.OnPrepared (this));
			return true;
		}

		// The length in bytes of the MPEG-1 layer III frame at pos (0 if none starts there) and its play time.
		static int FrameLength (System.Collections.Generic.List<byte> d, int pos, out double ms)
		{
			ms = 0;
			int b1 = d [pos + 1], b2 = d [pos + 2], rate = (b2 >> 2) & 3, rateIndex = b2 >> 4;
			if (d [pos] != 0xFF || (b1 & 0xFE) != 0xFA || rate == 3 || rateIndex == 0 || rateIndex == 15)
				return 0;
			ms = 1152 * 1000.0 / rates [rate];
			return 144000 * kbps [rateIndex] / rates [rate] + ((b2 >> 1) & 1);
		}

		void Callback (int gen, Action a) => handler.Post (() => { if (gen == generation) a (); });

		double Length {
			get {
				if (loaded || total_bytes <= 0 || frame_bytes == 0)
					return frames * frame_ms;
				return Math.Max (frames, total_bytes / frame_bytes) * frame_ms;
			}
		}

		double Played => since == null ? played_ms : Math.Min (Length, played_ms + (DateTime.UtcNow - since.Value).TotalMilliseconds);

		// While playing, the end is checked when it is due: all frames read and the clock past them completes.
		void Due (int gen)
		{
			double left;
			lock (sync) {
				if (gen != generation || since == null)
					return;
				left = Length - Played;
				if (loaded && left <= 0) {
					played_ms = Length;
					since = null;
					phase = Phase.Completed;
				}
			}
			if (phase == Phase.Completed)
				CompletionListener?.OnCompletion (this);
			else
				handler.PostDelayed (() => Due (gen), Math.Max (20, (long) left));
		}

		public virtual void SeekTo (int msec)
		{
			int gen;
			lock (sync) {
				played_ms = Math.Max (0, Math.Min (msec, Length));
				if (since != null)
					since = DateTime.UtcNow;
				gen = generation;
			}
			Callback (gen, () => SeekCompleteListener?.OnSeekComplete (this));
		}

		public virtual void Reset () { lock (sync) { generation++; phase = Phase.Idle; since = null; played_ms = 0; frames = 0; DataSource = null; } }
		/// <summary>
		/// Leaves the player reusable after a new data source, unlike Android, where a released
		/// player can't be used again.
		/// </summary>
		public virtual void Release () => Reset ();

		public void Start ()
		{
			int gen;
			lock (sync) {
				if (phase == Phase.Completed)
					played_ms = 0;
				// Any other state, or a call while already playing, is ignored without error,
				// whereas Android treats start from Idle, Preparing, Stopped or Error as invalid.
				if (phase != Phase.Prepared && phase != Phase.Paused && phase != Phase.Completed || since != null)
					return;
				phase = Phase.Started;
				since = DateTime.UtcNow;
				gen = generation;
			}
			handler.Post (() => Due (gen));
		}

		public void Pause () { lock (sync) { played_ms = Played; since = null; if (phase == Phase.Started) phase = Phase.Paused; } }
		public void Stop () { lock (sync) { played_ms = Played; since = null; phase = Phase.Stopped; } }
		public bool IsPlaying { get { lock (sync) return since != null; } }
		public int CurrentPosition { get { lock (sync) return (int) Played; } }
		// Unknown (-1) until the first frame, and while the reply's length is unknown until all is read.
		public int Duration { get { lock (sync) return frames == 0 || !loaded && total_bytes <= 0 ? -1 : (int) Length; } }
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

		/// <summary>
		/// Always grants and moves the listener to the top, but never tells the previous holder
		/// that it lost focus, as Android does.
		/// </summary>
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
		/// <summary>
		/// The flags are only stored and the host isn't told, unlike Android, where they set the
		/// lock-screen buttons.
		/// </summary>
		public void SetTransportControlFlags (RemoteControlFlags transportControlFlags) => TransportControlFlags = transportControlFlags;
		public void SetPlaybackState (RemoteControlPlayState state)
		{
			PlaybackState = state;
			Report ();
		}
		internal bool Registered;
		internal void Report ()
		{
			// Only the play state and string metadata reach the host, so artwork and durations
			// given to the editor are not shown, though Android's lock screen displays artwork.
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
