/*
 * Shows the now-playing screen and serves as the IPlayerView that a PlayerPresenter drives. The
 * presenter pushes position, track text, artwork, shuffle, repeat and buffering state in through
 * the Set methods. It subscribes to the click events, and those events are forwarded straight to
 * buttons held in a view holder. CreateView builds that holder and wires the flip toggle and the
 * seek listener, and DestroyView undoes the wiring and drops the holder, so every view-touching
 * member only works between those two calls. Seeking flows from the seek bar listener out through
 * SeekStarted and SeekFinished, with the position converted to milliseconds, while track index and
 * next/previous clicks are passed on to a PlayerListFragment found in the same fragment manager,
 * when present.
 */
using System;
using System.Runtime.CompilerServices;

using Android.OS;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Views;
using Android.Widget;
using Hyena;
using Vernacular;
using Selbevio.Player;
using Selbevio.UI.Android;
using Selbevio.UI.Views;
using Selbevio.UI.Presenters;
using Selbevio.Util;

namespace Selbevio.Fragments
{
    public class PlayerFragment: BaseFragment, IPlayerView
    {
        /// <summary>
        /// Bridges the Android seek bar callbacks to the fragment's SeekStarted and SeekFinished
        /// events; it derives from Java.Lang.Object because Android listener interfaces must be
        /// implemented by Java-backed objects.
        /// </summary>
        class SeekPositionChangeListener: Java.Lang.Object, SeekBar.IOnSeekBarChangeListener
        {
            PlayerFragment fragment;
            
            public SeekPositionChangeListener(PlayerFragment fragment)
            {
                this.fragment = fragment;
            }
            public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
            {
                // Progress set from code, such as SetPosition on each position update, is ignored
                // so only user drags are clamped.
                if (!fromUser) {
                    return;
                }
                
                // On devices flagged by DeviceHelper, a drag beyond the downloaded part
                // (SecondaryProgress, set by SetDownloadProgress) is pulled back to the buffer
                // edge; e.g. dragging to 70 with 40 buffered leaves the bar at 40.
                if (DeviceHelper.DeviceCannotSeekPastBuffer && progress > seekBar.SecondaryProgress) {
                    Log.Warning(TAG, "Device cannot seek past buffer, clamping seek position to buffer position");
                    seekBar.Progress = seekBar.SecondaryProgress;
                }
            }
            
            public void OnStartTrackingTouch(SeekBar seekBar)
            {
                // The delegate is copied to a local so the null check and the call see the same
                // handler list.
                var handler = fragment.SeekStarted;
                if (handler != null) {
                    handler();
                }
            }
            
            public void OnStopTrackingTouch(SeekBar seekBar)
            {
                var handler = fragment.SeekFinished;
                if (handler != null) {
                    // Progress is read as a percentage of the track: with a 200000 ms duration and
                    // progress 42, ms is 200000 * 0.42 = 84000. The conversion only runs when
                    // someone is subscribed.
                    int ms = (int)(SelbevioPlayerFrontend.Duration.TotalMilliseconds * (seekBar.Progress / 100.0));
                    handler(ms);
                }
            }
        }
        
        /// <summary>
        /// Looks up each control of the player layout once so the rest of the fragment reaches them
        /// through fields instead of repeated FindViewById calls.
        /// </summary>
        class PlayerFragmentViewHolder
        {
            public ViewFlipper main_view_flipper;
            public ViewFlipper button_flipper;
            public AsyncImageView album_art;
            public ImageButton play_button;
            public ImageButton next_button;
            public ImageButton prev_button;
            public TextView current_time_text;
            public TextView remaining_time_text;
            public SeekBar seek_bar;
            public SeekBar seek_bar_indeterminate;
            public ImageButton shuffle_button;
            public ImageButton repeat_mode_button;
            public TextView track_name_text;
            public TextView artist_name_text;
            public TextView track_name_songinfo_text;
            public TextView artist_name_songinfo_text;
            public TextView album_name_songinfo_text;
            public AsyncImageView toggle_artwork;
            public ImageButton collapse_button;
            
            public PlayerFragmentViewHolder(PlayerFragment fragment, View view)
            {
                main_view_flipper = view.FindViewById<ViewFlipper> (Resource.Id.detail_container);
                button_flipper = view.FindViewById<ViewFlipper> (Resource.Id.toggle_detail);
                album_art = view.FindViewById<AsyncImageView> (Resource.Id.nowPlaying_Artwork);
                play_button = view.FindViewById<ImageButton> (Resource.Id.nowPlaying_playButton);
                next_button = view.FindViewById<ImageButton> (Resource.Id.nowPlaying_nextButton);
                prev_button = view.FindViewById<ImageButton> (Resource.Id.nowPlaying_prevButton);
                current_time_text = view.FindViewById<TextView> (Resource.Id.nowPlaying_CurrentTime);
                remaining_time_text = view.FindViewById<TextView> (Resource.Id.nowPlaying_RemainingTime);
                seek_bar = view.FindViewById<SeekBar> (Resource.Id.seek_bar);
                seek_bar_indeterminate = view.FindViewById<SeekBar> (Resource.Id.seek_bar_indeterminate);
                shuffle_button = view.FindViewById<ImageButton> (Resource.Id.shuffle);
                repeat_mode_button = view.FindViewById<ImageButton> (Resource.Id.repeat_mode);
                track_name_text = view.FindViewById<TextView> (Resource.Id.TrackText);
                artist_name_text = view.FindViewById<TextView> (Resource.Id.ArtistText);
                track_name_songinfo_text = view.FindViewById<TextView> (Resource.Id.songinfo_primary_text);
                artist_name_songinfo_text = view.FindViewById<TextView> (Resource.Id.songinfo_secondary_text);
                album_name_songinfo_text = view.FindViewById<TextView> (Resource.Id.songinfo_tertiary_text);
                toggle_artwork = view.FindViewById<AsyncImageView> (Resource.Id.toggle_artwork);
                collapse_button = view.FindViewById<ImageButton> (Resource.Id.collapse_player);
                
                // Both time labels get a minimum width measured from a sample time text with the
                // label's own paint, so they keep a steady width as the digits change.
                string textExample = "-0:00:00";
                float textWidth = current_time_text.Paint.MeasureText(textExample);
                current_time_text.SetMinWidth((int)textWidth);
                remaining_time_text.SetMinWidth((int)textWidth);
            }
        }
        
        const string TAG = "PlayerFragment";
        
        /// <summary>
        /// Each click event forwards its handlers to the matching button in view_holder, so
        /// handlers can only be added or removed while the view exists, after CreateView and before
        /// DestroyView clears the holder.
        /// </summary>
        public event EventHandler PlayPauseClicked
        {
            add { view_holder.play_button.Click += value; }
            remove { view_holder.play_button.Click -= value; }
        }

        public event EventHandler NextClicked
        {
            add { view_holder.next_button.Click += value; }
            remove { view_holder.next_button.Click -= value; }
        }

        public event EventHandler PreviousClicked
        {
            add { view_holder.prev_button.Click += value; }
            remove { view_holder.prev_button.Click -= value; }
        }

        public event EventHandler CollapseClicked
        {
            add { view_holder.collapse_button.Click += value; }
            remove { view_holder.collapse_button.Click -= value; }
        }
        
        public event EventHandler ShuffleClicked
        {
            add { view_holder.shuffle_button.Click += value; }
            remove { view_holder.shuffle_button.Click -= value; }
        }
        
        public event EventHandler RepeatClicked
        {
            add { view_holder.repeat_mode_button.Click += value; }
            remove { view_holder.repeat_mode_button.Click -= value; }
        }
        
        /// <summary>
        /// Raised by SeekPositionChangeListener when a drag ends, with the chosen position in
        /// milliseconds.
        /// </summary>
        public event Action<int> SeekFinished;

        public event Action SeekStarted;

        PlayerFragmentViewHolder view_holder;
        /// <summary>
        /// Looked up by id on every access, so it reflects the current fragment manager state and
        /// is null when no fragment has that id or it is not a PlayerListFragment.
        /// </summary>
        PlayerListFragment ListFragment {
            get { return FragmentManager.FindFragmentById (Resource.Id.list_fragment) as PlayerListFragment; }
        }
        
        protected override void CreatePresenters (Android.OS.Bundle savedInstanceState)
        {
            base.CreatePresenters (savedInstanceState);
            // The presenter receives this fragment as its IPlayerView and drives the Set methods
            // below.
            AddPresenter<PlayerPresenter> (() => new PlayerPresenter (this));
        }

        protected override View CreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate (Resource.Layout.player, container, false);
            
            view_holder = new PlayerFragmentViewHolder (this, view);

            HeaderView.Title = Catalog.GetString ("Now Playing");

            // Makes the hardware volume keys adjust the music stream for the hosting activity.
            Activity.VolumeControlStream = Stream.Music;

            // These subscriptions are mirrored in DestroyView; NextClicked and PreviousClicked go
            // through the event accessors, so view_holder must already be assigned here.
            view_holder.button_flipper.Click += OnButtonFlipperClicked;
            NextClicked += OnNextPreviousClicked;
            PreviousClicked += OnNextPreviousClicked;

            // With seek support, the thumb offset comes from the thumb drawable: its intrinsic
            // width divided by the density scale (DensityDpi / 160), rounded, then halved. E.g. a
            // 48 px thumb at 320 dpi gives 48 / 2.0 = 24, so ThumbOffset is 12.
            if (SelbevioPlayerFrontend.CanSeek) {
                Drawable thumb = Resources.GetDrawable (Resource.Drawable.player_progress_thumb);
                int thumbOffset = (int)Math.Round (thumb.IntrinsicWidth / ((int)Resources.DisplayMetrics.DensityDpi / 160.0));
                view_holder.seek_bar.ThumbOffset = thumbOffset / 2;

                view_holder.seek_bar.SetOnSeekBarChangeListener (new SeekPositionChangeListener (this));
            } else {
                view_holder.seek_bar.SetThumb (null);
                view_holder.seek_bar.Enabled = false;
            }
            
            return view;
        }

        protected override void DestroyView()
        {
            // Unsubscribing must happen before view_holder is cleared, since the event accessors
            // read it.
            view_holder.button_flipper.Click -= OnButtonFlipperClicked;
            NextClicked -= OnNextPreviousClicked;
            PreviousClicked -= OnNextPreviousClicked;

            // Clearing the artwork bitmap and the seek listener drops the views' references to the
            // image and, through the listener, to this fragment before the holder is released.
            view_holder.album_art.SetImageBitmap(null);
            view_holder.seek_bar.SetOnSeekBarChangeListener(null);
            
            view_holder = null;
        }

        /// <summary>
        /// Toggles both flippers together between child 0 and child 1, giving both the same in and
        /// out animations so they move in step.
        /// </summary>
        void OnButtonFlipperClicked (object sender, EventArgs e)
        {
            int displayedChild;
            int inAnimation;
            int outAnimation;
            // Going to child 1 also forces the list to scroll to the current track, bypassing the
            // recent-scroll check in ScrollToCurrentTrack.
            if (view_holder.button_flipper.DisplayedChild == 0) {
                displayedChild = 1;
                inAnimation = Resource.Animation.push_down_in;
                outAnimation = Resource.Animation.push_up_out;

                var list_fragment = ListFragment;
                if (list_fragment != null) {
                    list_fragment.ScrollToCurrentTrack (true);
                }
            } else {
                displayedChild = 0;
                inAnimation = Resource.Animation.slide_out_down;
                outAnimation = Resource.Animation.slide_in_up;
            }

            view_holder.main_view_flipper.SetInAnimation (Activity, inAnimation);
            view_holder.button_flipper.SetInAnimation (Activity, inAnimation);
            view_holder.main_view_flipper.SetOutAnimation (Activity, outAnimation);
            view_holder.button_flipper.SetOutAnimation (Activity, outAnimation);

            view_holder.main_view_flipper.DisplayedChild = displayedChild;
            view_holder.button_flipper.DisplayedChild = displayedChild;
        }

        /// <summary>
        /// Passes skip clicks on to the list fragment, which resets its scroll state.
        /// </summary>
        void OnNextPreviousClicked (object sender, EventArgs args)
        {
            var list_fragment = ListFragment;
            if (list_fragment != null) {
                list_fragment.OnNextPreviousClicked (sender, args);
            }
        }

        #region IPlayerView

        /// <summary>
        /// progress is a fraction of the track scaled to the seek bar's percent scale and rounded:
        /// 0.426 becomes 42.6, rounded to 43. OnStopTrackingTouch reads the same percent scale
        /// back.
        /// </summary>
        public void SetPosition (string elapsed, string remaining, double progress)
        {
            var per_thousand = (int)Math.Round (progress * 100);
            view_holder.seek_bar.Progress = per_thousand;
            view_holder.current_time_text.Text = elapsed;
            view_holder.remaining_time_text.Text = remaining;
        }

        /// <summary>
        /// SecondaryProgress marks how far the track has downloaded, and OnProgressChanged uses it
        /// as the seek limit on some devices.
        /// </summary>
        public void SetDownloadProgress (int progress)
        {
            view_holder.seek_bar.SecondaryProgress = progress;
        }

        /// <summary>
        /// When play is true the button shows the pause icon, otherwise the play icon.
        /// </summary>
        public void SetPlayPause (bool play)
        {
            Drawable drawable = play
                ? Resources.GetDrawable (Resource.Drawable.player_pause)
                : Resources.GetDrawable (Resource.Drawable.player_play);
            view_holder.play_button.SetImageDrawable (drawable);
        }

        /// <summary>
        /// Track and artist names are written to both the main labels and the songinfo labels so
        /// both show the same text.
        /// </summary>
        public void SetTrackName (string track_name)
        {
            view_holder.track_name_text.Text = track_name;
            view_holder.track_name_songinfo_text.Text = track_name;
        }

        public void SetArtistName (string artist_name)
        {
            view_holder.artist_name_text.Text = artist_name;
            view_holder.artist_name_songinfo_text.Text = artist_name;
        }

        public void SetAlbumName (string album_name)
        {
            view_holder.album_name_songinfo_text.Text = album_name;
        }

        public void SetFooterIconUri (Uri uri)
        {
            view_holder.toggle_artwork.LoadUriFromImageStore (uri, 50, 50);
        }

        /// <summary>
        /// The large artwork is requested as a square as wide as the display in pixels, read from
        /// the default display's metrics.
        /// </summary>
        public void SetLargeIconUri (Uri uri)
        {
            var size = new Android.Util.DisplayMetrics ();
            Activity.WindowManager.DefaultDisplay.GetMetrics (size);
            int width = size.WidthPixels;
            view_holder.album_art.LoadUriFromImageStore (uri, width, width);
        }

        public void SetShuffleState (bool is_shuffle)
        {
            int drawable = is_shuffle
                ? Resource.Drawable.player_shuffle_on
                : Resource.Drawable.player_shuffle_off;
            view_holder.shuffle_button.SetImageDrawable (Resources.GetDrawable (drawable));
        }

        /// <summary>
        /// Any mode other than Once and PlaySequence keeps the repeat-off icon.
        /// </summary>
        public void SetRepeatModeState (RepeatMode repeatMode)
        {
            int drawable = Resource.Drawable.player_repeat_off;
            if (repeatMode == RepeatMode.Once) {
                drawable = Resource.Drawable.player_repeat_one;
            } else if (repeatMode == RepeatMode.PlaySequence) {
                drawable = Resource.Drawable.player_repeat_all;
            }

            view_holder.repeat_mode_button.SetImageDrawable (Resources.GetDrawable (drawable));
        }

        /// <summary>
        /// Forwards the index and scrolls without forcing, so the list stays put if the user is
        /// scrolling or has scrolled within the last five seconds.
        /// </summary>
        public void SetCurrentTrackIndex (int index)
        {
            var list_fragment = ListFragment;
            if (list_fragment != null) {
                list_fragment.SetCurrentTrackIndex (index);
                list_fragment.ScrollToCurrentTrack (false);
            }
        }

        /// <summary>
        /// The two bars swap visibility; Invisible rather than Gone keeps the hidden bar's layout
        /// space so surrounding views don't move.
        /// </summary>
        public void SetBufferingState (bool is_buffering)
        {
            if (is_buffering) {
                view_holder.seek_bar_indeterminate.Visibility = ViewStates.Visible;
                view_holder.seek_bar.Visibility = ViewStates.Invisible;
            } else {
                view_holder.seek_bar.Visibility = ViewStates.Visible;
                view_holder.seek_bar_indeterminate.Visibility = ViewStates.Invisible;
            }
        }

        #endregion

        /// <summary>
        /// Explicit interface member that hands IPlayerView.Close to the fragment's own Close.
        /// </summary>
        void IPlayerView.Close ()
        {
            Close();
        }
    }
}
