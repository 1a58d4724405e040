/*
 * Measures how long the current track has really played, leaving out paused time. The backend
 * calls TrackReady at each new track, then ManualPause and ManualResume, and TrackEnded at its
 * end. The subclass adds a one-second timer that reports the played time on the main thread.
 */
using System;
using System.Threading;
using Selbevio.Data;

namespace Selbevio.Player
{
	// Keeps the listening state of the current track: when it started, how long it has played, pauses.
	public class PlaybackEventReporter
	{
		/// <summary>
		/// Set only while the track is running. PlayedTime adds the running stretch to played,
		/// which holds the time banked before the last pause or end.
		/// </summary>
		DateTime? playing_since;
		TimeSpan played;

		public PlaybackKey CurrentKey { get; private set; }
		public bool IsPaused { get; private set; }

		public TimeSpan PlayedTime {
			get { return played + (playing_since.HasValue ? DateTime.UtcNow - playing_since.Value : TimeSpan.Zero); }
		}

		public virtual void TrackReady (PlaybackKey key)
		{
			CurrentKey = key;
			played = TimeSpan.Zero;
			IsPaused = false;
			playing_since = DateTime.UtcNow;
		}

		public virtual void ManualPause ()
		{
			// Banks the running stretch before clearing the start. For example, 40 s banked plus
			// 15 s running leaves played at 55 s.
			played = PlayedTime;
			playing_since = null;
			IsPaused = true;
		}

		public virtual void ManualResume ()
		{
			// A resume without an earlier pause keeps the running start, so no time is lost or
			// counted twice.
			if (playing_since == null)
				playing_since = DateTime.UtcNow;
			IsPaused = false;
		}

		public virtual void TrackEnded ()
		{
			played = PlayedTime;
			playing_since = null;
		}
	}

	// Adds a one-second tick while the track plays, for the position shown in the UI.
	public class PlaybackEventPositionReporter : PlaybackEventReporter
	{
		static readonly TimeSpan Interval = TimeSpan.FromSeconds (1);
		Timer timer;

		public event Action<PlaybackEventPositionReporter, TimeSpan> PositionTick;

		public TimeSpan LastSeek { get; private set; }

		public void StartPositionTimer ()
		{
			lock (this) {
				if (timer == null)
					timer = new Timer (OnTick, null, Interval, Interval);
			}
		}

		public void StopPositionTimer ()
		{
			lock (this) {
				if (timer != null) {
					timer.Dispose ();
					timer = null;
				}
			}
		}

		public void TrackSeek (TimeSpan position)
		{
			LastSeek = position;
		}

		void OnTick (object state)
		{
			// The timer fires on a pool thread and the work moves to the main thread. A tick that
			// lands after StopPositionTimer finds timer null and does nothing.
			Hyena.ThreadAssist.ProxyToMain (() => {
				var handler = PositionTick;
				if (handler != null && timer != null)
					handler (this, PlayedTime);
			});
		}
	}
}
