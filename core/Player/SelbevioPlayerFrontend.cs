/*
 * Mirrors the player backend in the UI process. Commands become messages on the bus, and the
 * backend's status, track, position, progress and sequence reports update local copies and raise
 * events. Messages sent before anything has arrived from the backend wait in a queue of at most 32
 * and are sent with the first received batch. The static SelbevioPlayerFrontend forwards every
 * interface member except Close and Dispose to the registered implementation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selbevio.Data;
using Selbevio.Ipc;
using Selbevio.Net.Secret;
using Selbevio.Player.Ipc;

namespace Selbevio.Player
{
	public interface ISelbevioPlayerFrontend : IDisposable
	{
		event EventHandler StatusChanged;
		event EventHandler CurrentTrackChanged;
		event EventHandler PositionChanged;
		event EventHandler DownloadProgressChanged;
		event EventHandler PlaySequenceChanged;

		IMessageBus MessageBus { get; }
		double Volume { get; set; }
		bool CanPause { get; }
		bool CanSeek { get; }
		PlayerStatus CurrentStatus { get; }
		bool IsPlaying { get; }
		bool IsPaused { get; }
		bool IsBuffering { get; }
		Track CurrentTrack { get; }
		PlaybackKey CurrentPlaybackKey { get; }
		ObjectKey CurrentSourceKey { get; }
		PlaySequence PlaySequence { get; }
		TimeSpan Position { get; }
		TimeSpan Duration { get; }
		double DownloadProgress { get; }
		bool Shuffle { get; set; }
		RepeatMode RepeatMode { get; set; }

		void Play ();
		void Pause ();
		void TogglePlay ();
		void Stop ();
		void SkipNext ();
		void SkipPrevious ();
		void SeekTo (int msec);
		void PlayIndex (int index);
		void Load (Source source);
		void Load (Source source, int index);
		void Load (Source source, IEnumerable<Track> tracks, int index);
		void AddGorilla ();
		void Close ();
	}

	// The UI-process side of the player: sends commands to the backend and mirrors the state it reports.
	public abstract class BaseSelbevioPlayerFrontend : ISelbevioPlayerFrontend
	{
		/// <summary>
		/// When the queue is full, each new message drops the oldest one.
		/// </summary>
		const int MaxPending = 32;
		static readonly TimeSpan GorillaInterval = TimeSpan.FromSeconds (2);

		readonly List<Timer> gorillas = new List<Timer> ();
		readonly List<Message> pending = new List<Message> ();
		readonly PlaySequence sequence = new PlaySequence ();
		/// <summary>
		/// Set to true by the first received batch and never reset.
		/// </summary>
		bool connected;
		Track current_track;
		int current_position = -1;
		TimeSpan position, duration;
		/// <summary>
		/// position is the last reported position, and position_time is when it or the last status
		/// arrived, so Position can extrapolate from them.
		/// </summary>
		DateTime position_time;

		protected BaseSelbevioPlayerFrontend ()
		{
			// Dispose unsubscribes under the same condition, so the two checks must stay matched.
			if (Session.Implementation != null)
				Session.SessionStatusChanged += OnSessionStatusChanged;
			var bus = MessageBus;
			if (bus != null)
				bus.MessagesAvailable += OnMessagesAvailable;
		}

		public event EventHandler StatusChanged;
		public event EventHandler CurrentTrackChanged;
		public event EventHandler PositionChanged;
		public event EventHandler DownloadProgressChanged;
		public event EventHandler PlaySequenceChanged;

		public abstract IMessageBus MessageBus { get; }

		public virtual double Volume { get { return 100; } set { } }
		public virtual bool CanPause { get { return true; } }
		public virtual bool CanSeek { get { return false; } }

		public PlayerStatus CurrentStatus { get; private set; }
		public PlayerStatus PreviousStatus { get; private set; }

		public bool IsPlaying {
			get { return CurrentStatus == PlayerStatus.Playing || CurrentStatus == PlayerStatus.Buffering; }
		}

		public bool IsPaused {
			get { return CurrentStatus == PlayerStatus.UserPaused; }
		}

		public bool IsBuffering {
			get { return CurrentStatus == PlayerStatus.Loading || CurrentStatus == PlayerStatus.Buffering; }
		}

		public Track CurrentTrack {
			get { return current_track; }
		}

		public PlaybackKey CurrentPlaybackKey {
			// Built from the last TrackChanged message rather than from the mirrored sequence.
			get { return current_track == null ? PlaybackKey.Empty : new PlaybackKey (current_track, current_position, current_track.CanStream); }
		}

		public ObjectKey CurrentSourceKey {
			get { return sequence.SourceKey; }
		}

		public PlaySequence PlaySequence {
			get { return sequence; }
		}

		public TimeSpan Position {
			get {
				// While playing, the time since the last report is added and the sum is capped at
				// the duration. For example, 10 s reported 3 s ago reads 13 s, but only 12 s on a
				// 12 s track.
				var p = IsPlaying ? position + (DateTime.UtcNow - position_time) : position;
				return duration > TimeSpan.Zero && p > duration ? duration : p;
			}
		}

		public TimeSpan Duration {
			// Before any PositionMessage has arrived, the track's own duration is used.
			get { return duration > TimeSpan.Zero || current_track == null ? duration : current_track.Duration; }
		}

		public double DownloadProgress { get; private set; }

		public bool Shuffle {
			get { return sequence.Shuffle; }
			// The setter only sends a command; the getter changes when the backend's
			// PlaySequenceMessage comes back, so a read right after a set can still give the old
			// value.
			set { SendCommand (PlayerCommand.Shuffle, value ? 1 : 0); }
		}

		public RepeatMode RepeatMode {
			get { return sequence.RepeatMode; }
			set { SendCommand (PlayerCommand.Repeat, (int)value); }
		}

		/// <summary>
		/// Every control goes through SendMessage, so it waits in the queue until the backend is
		/// connected.
		/// </summary>
		public void Play () { SendCommand (PlayerCommand.Play, 0); }
		public void Pause () { SendCommand (PlayerCommand.Pause, 0); }
		public void TogglePlay () { SendCommand (PlayerCommand.Toggle, 0); }
		public void Stop () { SendCommand (PlayerCommand.Stop, 0); }
		public void SkipNext () { SendCommand (PlayerCommand.Next, 0); }
		public void SkipPrevious () { SendCommand (PlayerCommand.Previous, 0); }
		public void SeekTo (int msec) { SendCommand (PlayerCommand.Seek, msec); }
		public void PlayIndex (int index) { SendCommand (PlayerCommand.PlayIndex, index); }

		public void Load (Source source)
		{
			Load (source, 0);
		}

		// A source whose tracks are not at hand (a playlist, an artist) has them fetched first.
		public void Load (Source source, int index)
		{
			// A Track plays alone. An album with tracks, a null source, or no session loads what
			// is at hand, possibly nothing. Anything else, including an empty album, fetches its
			// page, and a failed fetch loads nothing.
			if (source is Track)
				Load (source, new[] { (Track)source }, index);
			else if (source is Album && ((Album)source).Tracks.Count > 0 || source == null || Session.Implementation == null)
				Load (source, source is Album ? ((Album)source).Tracks : null, index);
			else
				Session.WebService.GetSourcePage (source.ObjectKey, result => {
					if (result.IsSuccess)
						Load (source, result.Result.Tracks, index);
				});
		}

		public void Load (Source source, IEnumerable<Track> tracks, int index)
		{
			SendMessage (new LoadSourceMessage {
				SourceKey = source == null ? null : source.ObjectKey,
				Tracks = tracks == null ? new List<TrackInfo> () : tracks.Where (t => t != null).Select (TrackInfo.FromTrack).ToList (),
				Index = index
			});
		}

		// A developer's stress test: each gorilla hits a random player control every two seconds.
		public void AddGorilla ()
		{
			// Each timer picks 0 to 4: next, previous, toggle, a seek to a random point within
			// Duration, or flipping shuffle. The timers keep running until Dispose.
			var random = new Random ();
			lock (gorillas)
				gorillas.Add (new Timer (_ => {
					int pick;
					lock (random)
						pick = random.Next (5);
					switch (pick) {
					case 0: SkipNext (); break;
					case 1: SkipPrevious (); break;
					case 2: TogglePlay (); break;
					case 3: SeekTo ((int)(Duration.TotalMilliseconds * random.NextDouble ())); break;
					default: Shuffle = !Shuffle; break;
					}
				}, null, GorillaInterval, GorillaInterval));
		}

		public virtual void Close ()
		{
		}

		public void Dispose ()
		{
			lock (gorillas) {
				foreach (var gorilla in gorillas)
					gorilla.Dispose ();
				gorillas.Clear ();
			}
			if (Session.Implementation != null)
				Session.SessionStatusChanged -= OnSessionStatusChanged;
			var bus = MessageBus;
			if (bus != null)
				bus.MessagesAvailable -= OnMessagesAvailable;
			// Close runs last, after the bus and session handlers are detached.
			Close ();
		}

		protected virtual void OnSessionStatusChanged (object sender, SessionStatusArgs args)
		{
		}

		protected virtual void HandleTrackPlaybackErrorMessage (TrackPlaybackErrorMessage message)
		{
		}

		// Until the backend has answered, messages wait, so that a command given before the bind is not lost.
		protected void SendMessage (Message message)
		{
			if (!connected) {
				lock (pending) {
					// For example, with 32 messages queued, a 33rd drops the oldest one, so the
					// earliest commands are the ones lost.
					if (pending.Count == MaxPending)
						pending.RemoveAt (0);
					pending.Add (message);
				}
				return;
			}
			MessageBus.Send (message);
		}

		void SendCommand (PlayerCommand command, int value)
		{
			SendMessage (new PlayerCommandMessage (command, value));
		}

		void OnMessagesAvailable (object sender, MessagesAvailableEventArgs args)
		{
			// Any received batch counts as the backend's answer. The queue is copied and cleared
			// under the lock, then sent in order before the received batch is handled.
			if (!connected) {
				connected = true;
				Message[] queued;
				lock (pending) {
					queued = pending.ToArray ();
					pending.Clear ();
				}
				if (queued.Length > 0)
					MessageBus.Send (queued);
			}
			foreach (var message in args)
				HandleMessage (message);
		}

		void HandleMessage (Message message)
		{
			if (message is StatusMessage) {
				CurrentStatus = (PlayerStatus)message.IntArg1;
				PreviousStatus = (PlayerStatus)message.IntArg2;
				// Restarts the extrapolation clock, so a change to Playing counts from now.
				position_time = DateTime.UtcNow;
				Raise (StatusChanged);
			} else if (message is TrackChangedMessage) {
				var changed = (TrackChangedMessage)message;
				current_track = changed.Track == null ? null : changed.Track.ToTrack ();
				current_position = changed.Position;
				// Position, duration and progress reset until the backend reports them for the new
				// track.
				position = duration = TimeSpan.Zero;
				DownloadProgress = 0;
				// Moves the mirrored sequence to the reported entry without waiting for a new
				// PlaySequenceMessage.
				if (sequence.CurrentIndex != current_position)
					sequence.MoveTo (current_position);
				Raise (CurrentTrackChanged);
			} else if (message is PositionMessage) {
				position = TimeSpan.FromMilliseconds (message.IntArg1);
				duration = TimeSpan.FromMilliseconds (message.IntArg2);
				position_time = DateTime.UtcNow;
				Raise (PositionChanged);
			} else if (message is DownloadProgressMessage) {
				var progress = (DownloadProgressMessage)message;
				// Progress for any other track is ignored. IntArg1 is in thousandths, so 505 reads
				// as 0.505.
				if (progress.TrackKey == CurrentPlaybackKey.ObjectKey) {
					DownloadProgress = message.IntArg1 / 1000.0;
					Raise (DownloadProgressChanged);
				}
			} else if (message is PlaySequenceMessage) {
				var seq = (PlaySequenceMessage)message;
				var tracks = seq.Tracks == null ? null : seq.Tracks.Select (t => t.ToTrack ());
				// Restore replaces tracks, order and flags all at once, and falls back to list
				// order when the sent order is not a permutation of the indices.
				sequence.Restore (seq.SourceKey, tracks, seq.Order, seq.Index, seq.Shuffle, seq.RepeatMode);
				Raise (PlaySequenceChanged);
			} else if (message is TrackPlaybackErrorMessage) {
				// The player process tells of an expired token or an interruption itself (a notification).
				var error = ((TrackPlaybackErrorMessage)message).PlaybackInfoError;
				if (error != TrackPlaybackInfoError.TokenExpired && error != TrackPlaybackInfoError.AbortDueToInterrupt)
					HandleTrackPlaybackErrorMessage ((TrackPlaybackErrorMessage)message);
			}
		}

		void Raise (EventHandler handler)
		{
			if (handler != null)
				handler (this, EventArgs.Empty);
		}
	}

	public static class SelbevioPlayerFrontend
	{
		static ISelbevioPlayerFrontend Implementation {
			// The container is read on every use, so a replaced implementation takes effect at
			// once. Event handlers added earlier stay on the old instance.
			get { return ImplementationContainer<ISelbevioPlayerFrontend>.Implementation; }
		}

		public static event EventHandler StatusChanged {
			add { Implementation.StatusChanged += value; }
			remove { Implementation.StatusChanged -= value; }
		}

		public static event EventHandler CurrentTrackChanged {
			add { Implementation.CurrentTrackChanged += value; }
			remove { Implementation.CurrentTrackChanged -= value; }
		}

		public static event EventHandler PositionChanged {
			add { Implementation.PositionChanged += value; }
			remove { Implementation.PositionChanged -= value; }
		}

		public static event EventHandler DownloadProgressChanged {
			add { Implementation.DownloadProgressChanged += value; }
			remove { Implementation.DownloadProgressChanged -= value; }
		}

		public static event EventHandler PlaySequenceChanged {
			add { Implementation.PlaySequenceChanged += value; }
			remove { Implementation.PlaySequenceChanged -= value; }
		}

		public static IMessageBus MessageBus { get { return Implementation.MessageBus; } }
		public static bool CanPause { get { return Implementation.CanPause; } }
		public static bool CanSeek { get { return Implementation.CanSeek; } }
		public static PlayerStatus CurrentStatus { get { return Implementation.CurrentStatus; } }
		public static bool IsPlaying { get { return Implementation.IsPlaying; } }
		public static bool IsPaused { get { return Implementation.IsPaused; } }
		public static bool IsBuffering { get { return Implementation.IsBuffering; } }
		public static Track CurrentTrack { get { return Implementation.CurrentTrack; } }
		public static PlaybackKey CurrentPlaybackKey { get { return Implementation.CurrentPlaybackKey; } }
		public static ObjectKey CurrentSourceKey { get { return Implementation.CurrentSourceKey; } }
		public static PlaySequence PlaySequence { get { return Implementation.PlaySequence; } }
		public static TimeSpan Position { get { return Implementation.Position; } }
		public static TimeSpan Duration { get { return Implementation.Duration; } }
		public static double DownloadProgress { get { return Implementation.DownloadProgress; } }

		public static double Volume {
			get { return Implementation.Volume; }
			set { Implementation.Volume = value; }
		}

		public static bool Shuffle {
			get { return Implementation.Shuffle; }
			set { Implementation.Shuffle = value; }
		}

		public static RepeatMode RepeatMode {
			get { return Implementation.RepeatMode; }
			set { Implementation.RepeatMode = value; }
		}

		public static void Play () { Implementation.Play (); }
		public static void Pause () { Implementation.Pause (); }
		public static void TogglePlay () { Implementation.TogglePlay (); }
		public static void Stop () { Implementation.Stop (); }
		public static void SkipNext () { Implementation.SkipNext (); }
		public static void SkipPrevious () { Implementation.SkipPrevious (); }
		public static void SeekTo (int msec) { Implementation.SeekTo (msec); }
		public static void PlayIndex (int index) { Implementation.PlayIndex (index); }
		public static void Load (Source source) { Implementation.Load (source); }
		public static void Load (Source source, int index) { Implementation.Load (source, index); }
		public static void Load (Source source, IEnumerable<Track> tracks, int index) { Implementation.Load (source, tracks, index); }
		public static void AddGorilla () { Implementation.AddGorilla (); }
	}
}
