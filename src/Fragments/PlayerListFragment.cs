/*
 * Shows the tracks of the playing source in a list under a header, driven by a PlayerListPresenter
 * through IPlayerListView and ISourceListView. The header's action button raises
 * SourceActionActivated, and so does a long press when there is no action bar support.
 * PlayerFragment feeds this fragment the current track index and calls ScrollToCurrentTrack and
 * OnNextPreviousClicked; the index is kept in a field and only used when a scroll runs on the main
 * thread. Player track and status changes just redraw the rows through the adapter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Text.Format;
using Android.Views;
using Android.Widget;

using Hyena;
using Selbevio.Player;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;
using Selbevio.Util;

using Action = System.Action;
using List = System.Collections.IList;
using ListView = Android.Widget.ListView;
using MediaController = Android.Widget.MediaController;

namespace Selbevio.Fragments
{
    public class PlayerListFragment : BaseListModelFragment<PlayerListAdapter, Track, ListItemView>, ISourceListView, IPlayerListView
    {
        const string TAG = "PlayerListFragment";

        protected override int ListLayout
        {
            get { return Resource.Layout.player_list; }
        }
        
        /// <summary>
        /// Header row from the list layout; assigned in CreateView and cleared in DestroyView, so
        /// the Set methods that use it need the view to exist.
        /// </summary>
        ListItemView header;

        int current_track_index;
        /// <summary>
        /// Kept so adapters built later by CreateAdapter start with the last value passed to
        /// SetDisplayArtists.
        /// </summary>
        bool display_artists;
        
        public event Action<object, object> SourceActionActivated;

        public event Action<object, bool> PlaySourceActivated;

        public event EventHandler MoreFromArtistActivated;
        
        /// <summary>
        /// Unforced scrolls are skipped for this long after the user last scrolled the list.
        /// </summary>
        static readonly TimeSpan SCROLLED_WITHIN_THRESHOLD = TimeSpan.FromSeconds(5);
        
        protected override void CreatePresenters (Android.OS.Bundle savedInstanceState)
        {
            base.CreatePresenters (savedInstanceState);
            AddPresenter<PlayerListPresenter> (() => new PlayerListPresenter (this));
        }
        
        protected override Android.Views.View CreateView (LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.CreateView (inflater, container, savedInstanceState);

            header = view.FindViewById<ListItemView> (Resource.Id.list_header);
            // Both handlers are removed in DestroyView before header is cleared and the base view
            // torn down.
            header.ActionButtonClick += OnSourceActionActivated;
            header.LongClick += Header_LongClick;
            
            return view;
        }
        
        protected override void DestroyView()
        {
            header.ActionButtonClick -= OnSourceActionActivated;
            header.LongClick -= Header_LongClick;
            header = null;
            base.DestroyView();
        }
        
        protected override PlayerListAdapter CreateAdapter (ListModel<Track> list)
        {
            return new PlayerListAdapter (Activity, list, SourceContextForTracks, display_artists);
        }

        public void SetCurrentTrackIndex (int index)
        {
            current_track_index = index;
        }

        public void ScrollToCurrentTrack (bool force = false)
        {
            // The work runs through ProxyToMain because it touches the list view. Unforced
            // example: a last scroll 3 s ago is under 5 s, so nothing happens; at 6 s, with rows
            // 10 to 20 visible, index 15 is left alone while index 10 or 25 triggers SetSelection.
            Hyena.ThreadAssist.ProxyToMain (delegate {
                try {
                    var last_scroll_time = DateTime.UtcNow - LastViewScrollTime;
                        
                    if (!force) {
                        if (IsViewScrolling || last_scroll_time < SCROLLED_WITHIN_THRESHOLD) {
                            return; // Don't scroll if user is actively controlling scrolling or if they just scrolled within 5s
                        }
                    }

                    var view = AdapterView;
                    if (view == null) {
                        return;
                    }
                    
                    // The strict comparisons mean a track on the first or last visible row is
                    // still scrolled to.
                    if (current_track_index > view.FirstVisiblePosition && current_track_index < view.LastVisiblePosition) {
                        return; // Don't scroll if already in view
                    }
                    
                    view.SetSelection (current_track_index);
                } catch (Exception e) {
                    Log.Warning (TAG, e, "ScrollToCurrentTrack failed");
                }
            });
        }

        public void OnNextPreviousClicked (object sender, EventArgs e)
        {
            ResetScrollState ();
        }

        public void SetShowHeader (bool show)
        {
            header.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Both player callbacks just redraw the rows; nothing happens before the adapter exists.
        /// </summary>
        public void OnPlayerTrackChanged ()
        {
            var adapter = Adapter;
            if (adapter != null) {
                adapter.NotifyDataSetChanged ();
            }
        }

        public void OnPlayerStatusChanged ()
        {
            var adapter = Adapter;
            if (adapter != null) {
                adapter.NotifyDataSetChanged ();
            }
        }

        public void SetSourceImageUri (Uri uri)
        {
            header.SetImageUri (uri);
        }

        public void SetSourceText (string primary, string secondary, string teriary)
        {
            header.SetText (primary, secondary, teriary);
        }

        public void SetSource (Source source)
        {
            header.SetSource (source, null);
        }
        
        protected void OnSourceActionActivated (object sender, EventArgs args)
        {
            var handler = SourceActionActivated;
            if (handler != null) {
                // Listeners receive the list view as the second argument rather than event data.
                handler (sender, AdapterView);
            }
        }
        
        void Header_LongClick (object sender, View.LongClickEventArgs args)
        {
            // Without action bar support the long press stands in for the action button and is
            // marked handled; otherwise the long press is left unhandled.
            if (!ActionBarHelper.SupportsActionBar) {
                OnSourceActionActivated (sender, args);
                args.Handled = true;
            }
        }
        
        /// <summary>
        /// Stores the flag for future adapters and updates the current one if it exists.
        /// </summary>
        public void SetDisplayArtists (bool display_artists)
        {
            this.display_artists = display_artists;
            var adapter = Adapter;
            if (adapter != null) {
                adapter.DisplayArtists = display_artists;
            }
        }
        
        public void SetMoreButton (bool visible, string title)
        {
        }
    }
}
