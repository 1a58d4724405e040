/*
 * The presenter subscribes to the player's status, track, position, download and queue events and
 * redraws through three methods. ShowTrack covers names, icons, modes and index; ShowStatus covers
 * play and buffering; ShowPosition covers times and progress, and both of the others end with it.
 * Each handler hops to the main thread first. While the seek bar is dragged, seeking keeps
 * position updates off it, and the release seeks the player to the chosen millisecond. Control
 * taps go straight to the player frontend, and OnDispose removes every subscription.
 */
using System;
using Selbevio.Data;
using Selbevio.Player;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	// The now-playing screen: shows the player's track, position, buffering and modes as the player
	// reports them, and sends the screen's controls to it.
	public class PlayerPresenter : Presenter<IPlayerView>
	{
		/// <summary>
		/// True between SeekStarted and SeekFinished. ShowPosition then still updates download
		/// progress but leaves the time labels and bar alone.
		/// </summary>
		bool seeking;

		public PlayerPresenter (IPlayerView view) : base (view)
		{
			view.PlayPauseClicked += OnPlayPauseClicked;
			view.NextClicked += OnNextClicked;
			view.PreviousClicked += OnPreviousClicked;
			view.CollapseClicked += OnCollapseClicked;
			view.ShuffleClicked += OnShuffleClicked;
			view.RepeatClicked += OnRepeatClicked;
			view.SeekStarted += OnSeekStarted;
			view.SeekFinished += OnSeekFinished;
			SelbevioPlayerFrontend.StatusChanged += OnStatusChanged;
			SelbevioPlayerFrontend.CurrentTrackChanged += OnTrackChanged;
			SelbevioPlayerFrontend.PositionChanged += OnPositionChanged;
			// Download progress shares the position handler, since ShowPosition draws both.
			SelbevioPlayerFrontend.DownloadProgressChanged += OnPositionChanged;
			SelbevioPlayerFrontend.PlaySequenceChanged += OnTrackChanged;
			ShowTrack ();
			ShowStatus ();
		}

		protected override void OnDispose ()
		{
			View.PlayPauseClicked -= OnPlayPauseClicked;
			View.NextClicked -= OnNextClicked;
			View.PreviousClicked -= OnPreviousClicked;
			View.CollapseClicked -= OnCollapseClicked;
			View.ShuffleClicked -= OnShuffleClicked;
			View.RepeatClicked -= OnRepeatClicked;
			View.SeekStarted -= OnSeekStarted;
			View.SeekFinished -= OnSeekFinished;
			SelbevioPlayerFrontend.StatusChanged -= OnStatusChanged;
			SelbevioPlayerFrontend.CurrentTrackChanged -= OnTrackChanged;
			SelbevioPlayerFrontend.PositionChanged -= OnPositionChanged;
			SelbevioPlayerFrontend.DownloadProgressChanged -= OnPositionChanged;
			SelbevioPlayerFrontend.PlaySequenceChanged -= OnTrackChanged;
		}

		// The track playing, or before the player has started one, the current one of the loaded queue.
		public static Track CurrentTrack {
			get { return SelbevioPlayerFrontend.CurrentTrack ?? SelbevioPlayerFrontend.PlaySequence.CurrentTrack; }
		}

		void ShowTrack ()
		{
			var track = CurrentTrack;
			View.SetTrackName (track == null ? null : track.Name);
			View.SetArtistName (track == null ? null : track.ArtistName);
			View.SetAlbumName (track == null ? null : track.AlbumName);
			// Icons are set only when there is a track. With none, the names clear to null but the
			// old images stay.
			if (track != null) {
				View.SetFooterIconUri (track.IconUri);
				View.SetLargeIconUri (track.IconUri);
			}
			View.SetShuffleState (SelbevioPlayerFrontend.Shuffle);
			View.SetRepeatModeState (SelbevioPlayerFrontend.RepeatMode);
			View.SetCurrentTrackIndex (SelbevioPlayerFrontend.PlaySequence.CurrentIndex);
			ShowPosition ();
		}

		void ShowStatus ()
		{
			View.SetPlayPause (SelbevioPlayerFrontend.IsPlaying);
			View.SetBufferingState (SelbevioPlayerFrontend.IsBuffering);
			ShowPosition ();
		}

		void ShowPosition ()
		{
			var duration = SelbevioPlayerFrontend.Duration;
			var position = SelbevioPlayerFrontend.Position;
			// Scaled by 100 and rounded to a whole number, so 0.426 becomes 43.
			View.SetDownloadProgress ((int)Math.Round (SelbevioPlayerFrontend.DownloadProgress * 100));
			if (seeking)
				return;
			// Remaining time is rounded up to a whole second and shown with a minus: a 3:00 track
			// at 1:10.4 leaves 109.6 s, shown as -1:50. The bar fraction is capped at 1 and is 0
			// when the duration is not positive.
			View.SetPosition (FormatTime (position), "-" + FormatTime (TimeSpan.FromSeconds (Math.Ceiling ((duration - position).TotalSeconds))),
				duration > TimeSpan.Zero ? Math.Min (1, position.TotalMilliseconds / duration.TotalMilliseconds) : 0);
		}

		/// <summary>
		/// Negative times show as 0:00. Under an hour the minutes are not padded, so 75 s gives
		/// "1:15"; from an hour on the format is h:mm:ss, so 3725 s gives "1:02:05".
		/// </summary>
		static string FormatTime (TimeSpan time)
		{
			if (time < TimeSpan.Zero)
				time = TimeSpan.Zero;
			return time.TotalHours >= 1 ? time.ToString (@"h\:mm\:ss") : String.Format ("{0}:{1:00}", (int)time.TotalMinutes, time.Seconds);
		}

		void OnStatusChanged (object sender, EventArgs args)
		{
			OnMain (ShowStatus);
		}

		void OnTrackChanged (object sender, EventArgs args)
		{
			OnMain (ShowTrack);
		}

		void OnPositionChanged (object sender, EventArgs args)
		{
			OnMain (ShowPosition);
		}

		void OnPlayPauseClicked (object sender, EventArgs args)
		{
			SelbevioPlayerFrontend.TogglePlay ();
		}

		void OnNextClicked (object sender, EventArgs args)
		{
			SelbevioPlayerFrontend.SkipNext ();
		}

		void OnPreviousClicked (object sender, EventArgs args)
		{
			SelbevioPlayerFrontend.SkipPrevious ();
		}

		void OnCollapseClicked (object sender, EventArgs args)
		{
			View.Close ();
		}

		// The new mode shows at once; the player's answer confirms it.
		void OnShuffleClicked (object sender, EventArgs args)
		{
			bool shuffle = !SelbevioPlayerFrontend.Shuffle;
			SelbevioPlayerFrontend.Shuffle = shuffle;
			View.SetShuffleState (shuffle);
		}

		// Off, then the whole queue, then the one track.
		void OnRepeatClicked (object sender, EventArgs args)
		{
			var mode = SelbevioPlayerFrontend.RepeatMode;
			// Once and any other value go back to None, so the cycle always restarts from off.
			mode = mode == RepeatMode.None ? RepeatMode.PlaySequence : mode == RepeatMode.PlaySequence ? RepeatMode.Once : RepeatMode.None;
			SelbevioPlayerFrontend.RepeatMode = mode;
			View.SetRepeatModeState (mode);
		}

		void OnSeekStarted ()
		{
			seeking = true;
		}

		/// <summary>
		/// msec is the position picked on the bar, in milliseconds. Clearing seeking first lets the
		/// next position event redraw the bar.
		/// </summary>
		void OnSeekFinished (int msec)
		{
			seeking = false;
			SelbevioPlayerFrontend.SeekTo (msec);
		}
	}
}
