/*
 * Contracts for the full player, its track list and the now-playing footer.
 */
using System;
using Selbevio.Player;

namespace Selbevio.UI.Views
{
	public interface IPlayerView
	{
		event EventHandler PlayPauseClicked;
		event EventHandler NextClicked;
		event EventHandler PreviousClicked;
		event EventHandler CollapseClicked;
		event EventHandler ShuffleClicked;
		event EventHandler RepeatClicked;
		/// <summary>
		/// The seek target is passed as an int.
		/// </summary>
		event Action<int> SeekFinished;
		event Action SeekStarted;
		/// <summary>
		/// Elapsed and remaining time arrive as ready-made strings, with progress given as a
		/// double.
		/// </summary>
		void SetPosition (string elapsed, string remaining, double progress);
		void SetDownloadProgress (int progress);
		void SetPlayPause (bool play);
		void SetTrackName (string track_name);
		void SetArtistName (string artist_name);
		void SetAlbumName (string album_name);
		void SetFooterIconUri (Uri uri);
		void SetLargeIconUri (Uri uri);
		void SetShuffleState (bool is_shuffle);
		void SetRepeatModeState (RepeatMode repeatMode);
		void SetCurrentTrackIndex (int index);
		void SetBufferingState (bool is_buffering);
		void Close ();
	}

	/// <summary>
	/// Extends ISourceListView, so the player's list also has the source header and the play and
	/// "More by" events.
	/// </summary>
	public interface IPlayerListView : ISourceListView
	{
		void SetShowHeader (bool show);
		void OnPlayerTrackChanged ();
		void OnPlayerStatusChanged ();
	}

	public interface INowPlayingFooterView
	{
		event EventHandler FooterActivated;
		void SetPrimaryText (string text);
		void SetSecondaryText (string text);
		void SetIconUri (Uri uri);
		void SetVisible (bool visible);
	}
}
