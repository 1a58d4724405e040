/*
 * Runs playback in the player process: keeps the play sequence, gets each track's audio stream
 * from the stream manager, tracks the status and reports every change to the UI over the message
 * bus. Commands arrive as bus messages or direct calls and end in the sequence moving and
 * PlayLoadedSource. PlayLoadedSource transitions the player, swaps in the track's stream and hands
 * it to the subclass once the stream is ready. Stream callbacks and timeouts are moved back to the
 * main thread before they touch state.
 */
using System;
using System.Linq;
using System.Threading;
using Hyena;
using Selbevio.Data;
using Selbevio.Ipc;
using Selbevio.Net;
using Selbevio.Player.Ipc;

namespace Selbevio.Player
{
	// The playback engine of the player process: owns the play sequence, gets each track's stream, keeps
	// the status and tells the frontends over the message bus. Subclasses drive the actual player.
	public abstract class SelbevioPlayerBackend
	{
		const string TAG = "SelbevioPlayerBackend";
		static readonly TimeSpan PauseTimeout = TimeSpan.FromMinutes (10);

		readonly PlaySequence sequence = new PlaySequence ();
		readonly AudioStreamManager stream_manager = new AudioStreamManager ();
		/// <summary>
		/// In PlayLoadedSource, a track that is left after at least this much played time is
		/// reported as a play.
		/// </summary>
		static readonly TimeSpan PlayedEnough = TimeSpan.FromSeconds (30);

		/// <summary>
		/// The prebuffered stream for NextTrackKey, or null when there is none.
		/// </summary>
		AudioStream next_stream;
		/// <summary>
		/// Each pause timeout remembers the value it was scheduled with; any later bump makes that
		/// timeout do nothing.
		/// </summary>
		int pause_timeout_serial;
		/// <summary>
		/// The last key reported as played, so the same entry is not reported twice in a row.
		/// </summary>
		PlaybackKey reported_key;

		protected SelbevioPlayerBackend ()
		{
			// This runs before the subclass constructor body, so the subclass's MessageBus must
			// already work here. With a null bus, no messages are ever handled.
			var bus = MessageBus;
			if (bus != null)
				bus.MessagesAvailable += OnMessagesAvailable;
		}

		public event EventHandler StatusChanged;
		public event EventHandler EndOfSource;
		public event EventHandler CurrentTrackChanged;

		public abstract IMessageBus MessageBus { get; }
		protected abstract PlaybackEventReporter EventReporter { get; }

		public AudioStreamManager StreamManager {
			get { return stream_manager; }
		}

		public PlaySequence PlaySequence {
			get { return sequence; }
		}

		public PlayerStatus CurrentStatus { get; private set; }
		public PlayerStatus PreviousStatus { get; private set; }

		public Track CurrentTrack {
			get { return sequence.CurrentTrack; }
		}

		public PlaybackKey CurrentPlaybackKey {
			get { return sequence.CurrentKey; }
		}

		public PlaybackKey NextTrackKey {
			get { return sequence.NextKey; }
		}

		public ObjectKey CurrentSourceKey {
			get { return sequence.SourceKey; }
		}

		protected AudioStream CurrentStream { get; private set; }

		public bool IsPlaying {
			get { return CurrentStatus == PlayerStatus.Playing || CurrentStatus == PlayerStatus.Buffering; }
		}

		public virtual bool IsPaused {
			get { return CurrentStatus == PlayerStatus.UserPaused; }
		}

		public virtual bool UsesOneStream {
			get { return false; }
		}

		protected virtual bool PrebufferNextTrack {
			get { return false; }
		}

		public abstract double Volume { get; set; }
		public abstract TimeSpan Position { get; }
		public abstract bool CanPause { get; }
		public abstract bool CanSeek { get; }

		public virtual TimeSpan Duration {
			get { return CurrentTrack == null ? TimeSpan.Zero : CurrentTrack.Duration; }
		}

		public abstract void Play ();
		public abstract void Pause ();
		public abstract void SeekTo (int msec);
		public abstract void TransitionTrack (bool manual);
		protected abstract void LoadStreamForPlayback ();

		public virtual void Stop ()
		{
			CancelPauseTimeoutFuture ();
			UnloadStreams ();
			OnPositionChanged (false);
		}

		public void TogglePlay ()
		{
			// Loading and Loaded count as active here, so a toggle during a load pauses instead of
			// calling Play again.
			if (IsPlaying || CurrentStatus == PlayerStatus.Loading || CurrentStatus == PlayerStatus.Loaded)
				Pause ();
			else
				Play ();
		}

		public void SkipPrevious ()
		{
			if (sequence.MovePrevious ())
				PlayLoadedSource (true);
		}

		public void PlayIndex (int index)
		{
			if (sequence.MoveTo (index))
				PlayLoadedSource (true);
		}

		public void Load (ObjectKey sourceKey, System.Collections.Generic.IEnumerable<Track> tracks, int index)
		{
			sequence.Load (sourceKey, tracks, index);
			// The sequence is sent before playback starts, so frontends have the track list before
			// the TrackChanged message that refers to it.
			SendPlaySequence ();
			if (sequence.CurrentTrack != null)
				PlayLoadedSource (true);
		}

		public void PerformPlayerCommand (PlayerCommand command, int value)
		{
			switch (command) {
			case PlayerCommand.Play: Play (); break;
			case PlayerCommand.Pause: Pause (); break;
			case PlayerCommand.PlayPause:
			case PlayerCommand.Toggle: TogglePlay (); break;
			case PlayerCommand.Stop: Stop (); break;
			// A user's Next is manual, so RepeatMode.Once does not hold the player on the current
			// track.
			case PlayerCommand.Next: SkipNext (true); break;
			case PlayerCommand.Previous: SkipPrevious (); break;
			case PlayerCommand.Seek: SeekTo (value); break;
			// Frontends read shuffle and repeat from their mirrored sequence, so the whole
			// sequence is sent again after either one changes.
			case PlayerCommand.Shuffle: sequence.Shuffle = value != 0; SendPlaySequence (); break;
			case PlayerCommand.Repeat: sequence.RepeatMode = (RepeatMode)value; SendPlaySequence (); break;
			case PlayerCommand.PlayIndex: PlayIndex (value); break;
			}
		}

		public void RestoreState ()
		{
			SendState ();
		}

		public virtual void NotifyError (ErrorMessage error)
		{
			MessageBus.Send (error);
			var track_error = error as TrackPlaybackErrorMessage;
			// Stops only when the error asks for it, and not when the player is already stopped.
			if (track_error != null && track_error.StopPlayback && CurrentStatus != PlayerStatus.Stopped)
				Stop ();
		}

		protected virtual void OnStatusChanged (PlayerStatus newStatus)
		{
			// A repeated status is dropped, so after any change made here PreviousStatus differs
			// from CurrentStatus.
			if (newStatus == CurrentStatus)
				return;
			PreviousStatus = CurrentStatus;
			CurrentStatus = newStatus;
			Raise (StatusChanged);
			MessageBus.Send (new StatusMessage { IntArg1 = (int)CurrentStatus, IntArg2 = (int)PreviousStatus });
		}

		protected virtual void OnEndOfSource ()
		{
			UnloadStreams ();
			OnStatusChanged (PlayerStatus.Stopped);
			Raise (EndOfSource);
		}

		protected virtual void OnPrebufferStreamReady (AudioStream stream)
		{
		}

		protected void OnPositionChanged (bool seek)
		{
			MessageBus.Send (new PositionMessage {
				IntArg1 = (int)Position.TotalMilliseconds, IntArg2 = (int)Duration.TotalMilliseconds
			});
		}

		protected void CancelPauseTimeoutFuture ()
		{
			// Nothing is unscheduled; the bump makes any pending timeout see a stale serial and
			// return.
			pause_timeout_serial++;
		}

		// A pause that lasts too long stops the player, releasing the stream and the service.
		protected void StartPauseTimeoutFuture ()
		{
			int serial = ++pause_timeout_serial;
			Future.ScheduleOnce (PauseTimeout, () => {
				// Runs on the main thread. It stops only if no later pause or cancel has bumped
				// the serial and the player is still user-paused.
				if (serial == pause_timeout_serial && IsPaused)
					Stop ();
			}, ThreadAssist.ProxyToMain);
		}

		protected void NotifyManualPause ()
		{
			EventReporter.ManualPause ();
		}

		protected void NotifyManualResume ()
		{
			EventReporter.ManualResume ();
		}

		protected void NotifyTrackReady ()
		{
			// Reads the key from the sequence at the time of the call, so the call must come after
			// the sequence has moved to the new track.
			EventReporter.TrackReady (CurrentPlaybackKey);
			OnPositionChanged (false);
		}

		protected void NotifyTrackEnded ()
		{
			EventReporter.TrackEnded ();
			ReportPlay ();
		}

		// A track counts as played once it ended, or when left after playing a while; each play once.
		void ReportPlay ()
		{
			var key = EventReporter.CurrentKey;
			// Returns with no track, with no session, or with the same key as last time, which
			// means the same track at the same position. The same track at another position counts
			// again.
			if (key == PlaybackKey.Empty || key == reported_key || Session.Implementation == null)
				return;
			reported_key = key;
			Session.WebService.ReportPlay (key.ObjectKey, CurrentSourceKey, null);
		}

		// Moves to the next track of the sequence and plays it; at the end of the sequence, ends the source.
		protected void SkipNext (bool manual)
		{
			// MoveNext fails when PeekNext gives -1, which happens at the end without PlaySequence
			// repeat or with an empty sequence; that ends the source.
			if (!sequence.MoveNext (manual)) {
				OnEndOfSource ();
				return;
			}
			PlayLoadedSource (manual);
		}

		// Plays the sequence's current track: the player transitions, then the track's stream is loaded.
		protected void PlayLoadedSource (bool manual)
		{
			var track = CurrentTrack;
			if (track == null) {
				OnEndOfSource ();
				return;
			}
			// EventReporter still holds the outgoing track here, because only TrackReady replaces
			// its key. That track is reported if it played 30 s or more.
			if (EventReporter.PlayedTime >= PlayedEnough)
				ReportPlay ();
			TransitionTrack (manual);
			OnCurrentTrackChanged ();

			// The prebuffered stream is taken out of next_stream, so UnloadStreams and
			// PreloadNextTrack no longer treat it as the spare.
			var stream = next_stream;
			next_stream = null;
			// A prebuffered stream is kept for the player that read it, which only an automatic transition keeps;
			// one that the service refused is kept to hand its refusal on.
			bool refused = stream != null && stream.IsRefused && stream.PlaybackKey == track.ObjectKey;
			// For example, an automatic move onto a ready, prebuffered stream of the same track
			// reuses that stream. A manual skip onto the same track unloads it and loads a new
			// stream.
			if (!refused && (manual || stream == null || !stream.IsReady || stream.IsDisposed || stream.PlaybackKey != track.ObjectKey)) {
				Unload (stream);
				stream = stream_manager.Load (track.ObjectKey, IsHighQuality, manual, null);
			}
			// Moves the progress and error handlers to this stream, and unloads the previous
			// current stream unless it is this same one.
			SetCurrentStream (stream);
			// The player is given the stream once its length is known (the proxy serves that many bytes).
			if (!stream.IsReady && !IsPaused)
				OnStatusChanged (PlayerStatus.Loading);
			// A later skip may replace the stream before it becomes ready, so only the stream that
			// is still current is handed to the player.
			WhenReady (stream, s => {
				if (s == CurrentStream)
					LoadStreamForPlayback ();
			});
			// A stream that finished loading before it became current (a prebuffered one) counts as loaded,
			// once the player has it.
			if (stream.IsFullyLoaded)
				OnStreamProgress (stream);
		}

		static void WhenReady (AudioStream stream, Action<AudioStream> action)
		{
			// once makes sure the action runs a single time, even if the Ready event and the
			// IsReady check below both fire it. The handler also removes itself.
			int once = 0;
			Action<AudioStream> ready = null;
			ready = s => {
				if (Interlocked.Exchange (ref once, 1) != 0)
					return;
				s.Ready -= ready;
				ThreadAssist.ProxyToMain (() => action (s));
			};
			stream.Ready += ready;
			// Checked after subscribing, so a stream that becomes ready in between is still
			// caught.
			if (stream.IsReady)
				ready (stream);
		}

		protected void PreloadNextTrack ()
		{
			var key = NextTrackKey;
			// Nothing is prebuffered when prebuffering is off, at the end of the sequence, or when
			// the next entry is the current track, as RepeatMode.Once gives.
			if (!PrebufferNextTrack || key == PlaybackKey.Empty || key.ObjectKey == CurrentPlaybackKey.ObjectKey)
				return;
			if (next_stream != null && next_stream.PlaybackKey == key.ObjectKey)
				return;
			Unload (next_stream);
			next_stream = stream_manager.Load (key.ObjectKey, IsHighQuality, false, null);
			WhenReady (next_stream, s => {
				// Only the stream that is still pending is announced, not one that a later call
				// has replaced.
				if (s == next_stream)
					OnPrebufferStreamReady (s);
			});
		}

		protected void SendStreamDownloadProgress (PlaybackKey key, double progress, bool fullyLoaded)
		{
			MessageBus.Send (new DownloadProgressMessage {
				TrackKey = key.ObjectKey, Position = key.Position,
				IntArg1 = (int)(Math.Min (progress, 1.0) * 1000), IntArg2 = fullyLoaded ? 1 : 0
			});
		}

		bool IsHighQuality {
			get {
				if (Session.Implementation == null)
					return false;
				var setting = Session.EnableHighQualityStreams;
				// && binds tighter than ||, so high quality means Always, or WiFiOnly while on
				// Wi-Fi.
				return setting == HighQualityStreamSetting.Always || setting == HighQualityStreamSetting.WiFiOnly && MobileCarrier.MobileCarrierHelper.OnWiFi;
			}
		}

		void SetCurrentStream (AudioStream stream)
		{
			var old = CurrentStream;
			if (old != null) {
				// Handlers are removed from the old stream first, so its late events no longer
				// reach this backend.
				old.DownloadProgress -= OnStreamProgress;
				old.FullyLoaded -= OnStreamProgress;
				old.Error -= OnStreamError;
				if (old != stream)
					Unload (old);
			}
			CurrentStream = stream;
			if (stream != null) {
				stream.DownloadProgress += OnStreamProgress;
				stream.FullyLoaded += OnStreamProgress;
				stream.Error += OnStreamError;
			}
		}

		// A failed stream of the current track is reported; playback moves on unless paused or at the end.
		void OnStreamError (AudioStream stream, TrackPlaybackInfoError error, Exception e)
		{
			ThreadAssist.ProxyToMain (() => {
				// Only the stream that is current when this runs on the main thread is handled;
				// errors from replaced streams are dropped.
				if (stream != CurrentStream)
					return;
				var key = CurrentPlaybackKey;
				// Errors of the account's stream (taken elsewhere, expired) stop; a track's own error moves on.
				bool stop = IsPaused || NextTrackKey == PlaybackKey.Empty || error == TrackPlaybackInfoError.TokenExpired
					|| error == TrackPlaybackInfoError.PlayingElsewhere || error == TrackPlaybackInfoError.AbortDueToInterrupt
					|| error == TrackPlaybackInfoError.PermissionDenied;
				Log.Error (TAG, e, "Stream error {0} for {1}", error, key);
				NotifyError (new TrackPlaybackErrorMessage {
					TrackKey = key, PlaybackInfoError = error, Message = e == null ? error.ToString () : e.Message, StopPlayback = stop
				});
				// For example, NotFound in the middle of a sequence is reported without a stop and
				// then skipped automatically. Under RepeatMode.Once that automatic move picks the
				// same track again.
				if (!stop)
					SkipNext (false);
			});
		}

		// In one-stream mode the player reports no buffering, so the stream's own progress is sent.
		void OnStreamProgress (AudioStream stream)
		{
			if (!UsesOneStream)
				return;
			ThreadAssist.ProxyToMain (() => {
				if (stream != CurrentStream)
					return;
				// Progress is bytes buffered over total length, and 0 while the length is unknown;
				// 0.005 is added to it. For example, half loaded sends 505, and a full load sends
				// 1.005, which is capped to 1000.
				double progress = stream.TotalLength > 0 ? (double)stream.BytesBuffered / stream.TotalLength : 0;
				SendStreamDownloadProgress (CurrentPlaybackKey, stream.IsFullyLoaded ? 1.005 : progress + 0.005, stream.IsFullyLoaded);
				// The next track starts prebuffering only once the current one has fully
				// downloaded.
				if (stream.IsFullyLoaded)
					PreloadNextTrack ();
			});
		}

		void UnloadStreams ()
		{
			SetCurrentStream (null);
			// The prebuffered stream is released as well, so a stop or end leaves no download
			// running.
			Unload (next_stream);
			next_stream = null;
		}

		void Unload (AudioStream stream)
		{
			if (stream != null)
				stream_manager.Unload (stream);
		}

		void OnCurrentTrackChanged ()
		{
			Raise (CurrentTrackChanged);
			var track = CurrentTrack;
			MessageBus.Send (new TrackChangedMessage {
				Track = track == null ? null : TrackInfo.FromTrack (track), Position = sequence.CurrentIndex
			});
		}

		void SendPlaySequence ()
		{
			// TrackInfo copies together with the order and the flags are enough for a frontend's
			// PlaySequence.Restore to rebuild the sequence.
			MessageBus.Send (new PlaySequenceMessage {
				SourceKey = sequence.SourceKey, Tracks = sequence.Tracks.Select (TrackInfo.FromTrack).ToList (),
				Order = sequence.Order.ToList (), Index = sequence.CurrentIndex, Shuffle = sequence.Shuffle, RepeatMode = sequence.RepeatMode
			});
		}

		// The full state, for a frontend that connects while the player is already running.
		void SendState ()
		{
			SendPlaySequence ();
			var track = CurrentTrack;
			// Unlike OnCurrentTrackChanged, this sends only the message and raises no local event.
			MessageBus.Send (new TrackChangedMessage {
				Track = track == null ? null : TrackInfo.FromTrack (track), Position = sequence.CurrentIndex
			});
			MessageBus.Send (new StatusMessage { IntArg1 = (int)CurrentStatus, IntArg2 = (int)PreviousStatus });
			OnPositionChanged (false);
		}

		void OnMessagesAvailable (object sender, MessagesAvailableEventArgs args)
		{
			foreach (var message in args) {
				// Each message is handled on its own, so one failure is logged and the rest of the
				// batch still runs.
				try {
					HandleMessage (message);
				} catch (Exception e) {
					Log.Error (TAG, e, "Handling {0} failed", message);
				}
			}
		}

		void HandleMessage (Message message)
		{
			if (message is HelloMessage) {
				SendState ();
			} else if (message is PlayerCommandMessage) {
				PerformPlayerCommand ((PlayerCommand)message.IntArg1, message.IntArg2);
			} else if (message is LoadSourceMessage) {
				var load = (LoadSourceMessage)message;
				// The tracks are converted lazily; PlaySequence.Load enumerates them once and
				// drops nulls.
				var tracks = load.Tracks == null ? null : load.Tracks.Select (t => t.ToTrack ());
				Load (load.SourceKey, tracks, load.Index);
			}
		}

		void Raise (EventHandler handler)
		{
			if (handler != null)
				handler (this, EventArgs.Empty);
		}
	}
}
