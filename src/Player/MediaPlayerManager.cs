/*
 * Keeps a small ring of SelbevioMediaPlayer instances so one can play while the next is prepared.
 * The pool is filled once, either by a call scheduled 250 ms after construction or by the first
 * CyclePlayers call; later setup calls see a non-empty pool and return. CyclePlayers resets the
 * active player and advances the active index round-robin. ResetPlayer stops and resets a player,
 * and swaps in a fresh instance with the same listener when the player is in a bad state or fails
 * to reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Media;

namespace Selbevio.Player
{
    class MediaPlayerManager
    {
        private const string TAG = "MediaPlayerManager";

        private readonly List<SelbevioMediaPlayer> media_player_pool = new List<SelbevioMediaPlayer>();
        private readonly int pool_size;
        private readonly ISelbevioMediaPlayerListener mp_listener;
        /// <summary>
        /// -1 means no player is active yet, so ActiveMediaPlayer is null and ResetActivePlayer
        /// does nothing. The first CyclePlayers call moves it to 0.
        /// </summary>
        private int active_media_player_index = -1;

        public MediaPlayerManager (int poolSize, ISelbevioMediaPlayerListener mediaPlayerListener)
        {
            pool_size = poolSize;
            mp_listener = mediaPlayerListener;

            // Pool creation is deferred. CyclePlayers fills the pool itself if it runs before this
            // scheduled call.
            Hyena.Future.ScheduleOnce (TimeSpan.FromMilliseconds (250), SetupMediaPlayerPool);
        }

        public bool HasMultiplePlayers {
            get {
                return media_player_pool.Count > 1;
            }
        }

        public SelbevioMediaPlayer ActiveMediaPlayer {
            get {
                return active_media_player_index >= 0 
                    ? media_player_pool[active_media_player_index] : null;
            }
        }

        /// <summary>
        /// Returns the player after the active one in the ring. With a single player there is no
        /// distinct next player, so it returns null.
        /// </summary>
        public SelbevioMediaPlayer NextMediaPlayer {
            get {
                if(!HasMultiplePlayers)
                    return null;

                return media_player_pool[GetNextMediaPlayerIndex()];
            }
        }

        public void ResetActivePlayer ()
        {
            ResetPlayer(active_media_player_index);
        }

        public void ResetNextPlayer ()
        {
            if(!HasMultiplePlayers)
                return;

            ResetPlayer(GetNextMediaPlayerIndex());
        }

        public void ResetAllPlayers ()
        {
            for(int i = 0; i < media_player_pool.Count; i++) {
                ResetPlayer(i);
            }
        }

        private void ResetPlayer (int index)
        {
            // Out-of-range indices are ignored, including -1 before the first cycle and any index
            // into a still-empty pool.
            if(index < 0 || index >= media_player_pool.Count)
                return;

            var player = media_player_pool[index];
            if(player == null || player.IsReset)
                return;

            var media_player_bad_state = false;

            try {
                // Players in Error, Resetting or Preparing state are not reset. Instead they are
                // released and replaced below.
                media_player_bad_state = player.State == MediaPlayerState.Error
                    || player.IsResetting || player.IsPreparing;

                if(player.IsPlaying) {
                    Hyena.Log.Info (TAG, "Stopping player at index {0} in state {1}", index, player.State);
                    player.Stop();
                }

                if(!media_player_bad_state) {
                    Hyena.Log.Info(TAG, "Resetting player at index {0} in state {1}", index, player.State);
                    player.Reset();
                }
            } catch(Exception e) {
                Hyena.Log.Error(TAG, e, "Exception when resetting media player {0}!", index);
                media_player_bad_state = true;
            }

            // A player still not marked Reset after the attempt is also released and replaced, so
            // every player left in the pool is ready for new data.
            if(media_player_bad_state || !player.IsReset) {
                try {
                    Hyena.Log.Info(TAG, "Releasing player at index {0} in state {1}", index, player.State);
                    player.Release();
                } catch(Exception e) {
                    Hyena.Log.Error(TAG, e, "Exception when releasing media player {0}!", index);
                }
                // The replacement gets the shared listener, so callbacks keep reaching the owner.
                media_player_pool[index] = player = new SelbevioMediaPlayer() { Listener = mp_listener };
            }
        }

        public void CyclePlayers ()
        {
            ResetActivePlayer();

            if(active_media_player_index < 0)
                SetupMediaPlayerPool();

            // With two players the index goes -1, 0, 1, 0, 1. With one player it stays at 0.
            active_media_player_index = GetNextMediaPlayerIndex();
        }

        private void SetupMediaPlayerPool ()
        {
            // The lock keeps the scheduled setup and a CyclePlayers call from both filling the
            // pool at the same time.
            lock(media_player_pool) {
                if(media_player_pool.Count > 0)
                    return;

                for(var index = 0; index < pool_size; index++) {
                    media_player_pool.Add(new SelbevioMediaPlayer() { Listener = mp_listener });
                }
            }
        }

        private int GetNextMediaPlayerIndex ()
        {
            var index = active_media_player_index+1;
            return index == media_player_pool.Count ? 0 : index;
        }
    }
}
