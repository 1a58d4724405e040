using Android.Media;

namespace Selbevio.Player
{
    internal interface ISelbevioMediaPlayerListener
    {
        void OnCompletion(SelbevioMediaPlayer player);
        void OnPrepared(SelbevioMediaPlayer player);
        void OnSeekComplete(SelbevioMediaPlayer player);
        void OnBufferingUpdate(SelbevioMediaPlayer player, int percent);
        bool OnInfo(SelbevioMediaPlayer player, MediaInfo what, int extra);
        bool OnError(SelbevioMediaPlayer player, MediaError error, int what);
    }

    /// <summary>
    /// Lifecycle states of the player wrapper.
    /// </summary>
    internal enum MediaPlayerState
    {
        Reset,
        Resetting,
        Preparing,
        Prepared,
        Completed,
        Error
    }

    /// <summary>
    /// Playback permissions derived from the audio focus state.
    /// </summary>
    public enum SelbevioAudioFocus
    {
        Focused,         // we have full audio focus
        NoFocusCanDuck,  // we lost audio focus, but can play at a low volume
        NoFocusNoDuck    // we lost audio focus. Play at all is prohibited.
    }
}
