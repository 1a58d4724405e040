/*
 * Shows a user's profile as a list screen: a header inflated above the list holds the user's
 * picture, name and location, a follow button, a follows label and four tappable counters for
 * songs, playlists, followers and following, and the list below holds navigation entries. A
 * UserPresenter is built from the user key in the fragment arguments and drives the screen through
 * the IUserView setters. The five activation events forward straight to the header widgets' Click
 * events. The header widgets exist only between CreateView and DestroyView, so every setter and
 * event accessor needs the view to be created.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Widget;

using Selbevio.Data;
using Selbevio.Localization;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;

namespace Selbevio.Fragments
{
    public class UserFragment : BaseListFragment<UserListAdapter, Type, ListItemView>, IUserView
    {
        /// <summary>
        /// Header widgets, found in CreateView and set back to null in DestroyView.
        /// </summary>
        private ListItemView item_view;
        private Button follow_button;
        private View songs_layout;
        private View playlists_layout;
        private View followers_layout;
        private View following_layout;
        private TextView follows_text;

        private TextView songs_text;
        private TextView playlists_text;
        private TextView followers_text;
        private TextView following_text;

        public UserFragment()
        {
        }

        /// <summary>
        /// Each accessor adds or removes the handler on the widget itself. A handler attached while
        /// the field is null, before CreateView or after DestroyView, throws a
        /// NullReferenceException. Handlers also do not carry over when the view is recreated with
        /// newly inflated widgets.
        /// </summary>
        public event EventHandler FollowActivated {
            add { follow_button.Click += value; }
            remove { follow_button.Click -= value; }
        }
        public event EventHandler SongsActivated {
            add { songs_layout.Click += value; }
            remove { songs_layout.Click -= value; }
        }
        public event EventHandler PlaylistsActivated {
            add { playlists_layout.Click += value; }
            remove { playlists_layout.Click -= value; }
        }
        public event EventHandler FollowersActivated {
            add { followers_layout.Click += value; }
            remove { followers_layout.Click -= value; }
        }
        public event EventHandler FollowingActivated {
            add { following_layout.Click += value; }
            remove { following_layout.Click -= value; }
        }

        /// <summary>
        /// A missing arguments bundle gives a null user key, which is passed to the presenter
        /// unchanged. The key is captured in a factory lambda handed to AddPresenter rather than an
        /// instance.
        /// </summary>
        protected override void CreatePresenters(Bundle savedInstanceState)
        {
            base.CreatePresenters(savedInstanceState);

            string user_key = Arguments != null ? Arguments.GetString(Selbevio.UI.NavigationManager.EXTRAS_KEY) : null;
            AddPresenter<UserPresenter>(() => new UserPresenter(user_key, this));
        }

        protected override View CreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.CreateView(inflater, container, savedInstanceState);

            // The header is inflated with no parent and then attached to the list as its header
            // row.
            var header_view = inflater.Inflate(Resource.Layout.list_header_user, null);
            (AdapterView as ListView).AddHeaderView(header_view);

            // All widget lookups are made in the header, not in the fragment's own view.
            item_view = header_view.FindViewById<Selbevio.UI.Android.ListItemView>(Resource.Id.item_view);
            follow_button = header_view.FindViewById<Button>(Resource.Id.follow_button);
            follows_text = header_view.FindViewById<TextView>(Resource.Id.follows_text);
            songs_layout = header_view.FindViewById<View>(Resource.Id.songs_layout);
            songs_text = header_view.FindViewById<TextView>(Resource.Id.songs_text);
            playlists_layout = header_view.FindViewById<View>(Resource.Id.playlists_layout);
            playlists_text = header_view.FindViewById<TextView>(Resource.Id.playlists_text);
            followers_layout = header_view.FindViewById<View>(Resource.Id.followers_layout);
            followers_text = header_view.FindViewById<TextView>(Resource.Id.followers_text);
            following_layout = header_view.FindViewById<View>(Resource.Id.following_layout);
            following_text = header_view.FindViewById<TextView>(Resource.Id.following_text);

            // The focus handlers recolor the matching count text when its counter layout gains or
            // loses focus.
            songs_layout.FocusChange += Songs_FocusChange;
            playlists_layout.FocusChange += Playlists_FocusChange;
            followers_layout.FocusChange += Followers_FocusChange;
            following_layout.FocusChange += Following_FocusChange;

            return view;
        }

        protected override void DestroyView()
        {
            // Handlers are detached before the fields are nulled, since afterwards there would be
            // no reference to detach them from. The base teardown runs last, after this class's
            // cleanup.
            songs_layout.FocusChange -= Songs_FocusChange;
            playlists_layout.FocusChange -= Playlists_FocusChange;
            followers_layout.FocusChange -= Followers_FocusChange;
            following_layout.FocusChange -= Following_FocusChange;

            item_view = null;
            follow_button = null;
            follows_text = null;
            songs_layout = null;
            songs_text = null;
            playlists_layout = null;
            playlists_text = null;
            followers_layout = null;
            followers_text = null;
            following_layout = null;
            following_text = null;

            base.DestroyView();
        }

        /// <summary>
        /// Each focus handler pairs one counter layout with its own count text.
        /// </summary>
        private void Songs_FocusChange(object sender, View.FocusChangeEventArgs args)
        {
            SetTextFocusColors(songs_text, args.HasFocus);
        }

        private void Playlists_FocusChange(object sender, View.FocusChangeEventArgs args)
        {
            SetTextFocusColors(playlists_text, args.HasFocus);
        }

        private void Followers_FocusChange(object sender, View.FocusChangeEventArgs args)
        {
            SetTextFocusColors(followers_text, args.HasFocus);
        }

        private void Following_FocusChange(object sender, View.FocusChangeEventArgs args)
        {
            SetTextFocusColors(following_text, args.HasFocus);
        }

        private void SetTextFocusColors(TextView view, bool hasFocus)
        {
            // Picks the focused or unfocused color resource and resolves it through the fragment's
            // Resources.
            int id = hasFocus ? Resource.Color.user_text_focused : Resource.Color.user_text_unfocused;
            view.SetTextColor(Resources.GetColor(id));
        }

        public void SetLoading(bool is_loading)
        {
            // True shows the loading state; false shows the list.
            var state = is_loading ? ListViewState.Loading : ListViewState.List;
            State = state;
        }

        public void SetImageUri(Uri uri)
        {
            item_view.SetImageUri(uri);
        }

        public void SetUser(string name, string location)
        {
            item_view.SetText(name, location);
        }

        public void SetFollow(bool visible, string text)
        {
            // Gone hides the button and frees its layout space; the text is set even when the
            // button is hidden.
            follow_button.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
            follow_button.Text = text;
        }

        public void SetFollows(bool visible, string text)
        {
            follows_text.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
            follows_text.Text = text;
        }

        public void SetCollectionCount(long songs, long playlists)
        {
            // Raw counts are formatted by SelbevioCatalog before they are displayed.
            songs_text.Text = SelbevioCatalog.GetFormattedNumber(songs);
            playlists_text.Text = SelbevioCatalog.GetFormattedNumber(playlists);
        }

        public void SetFollowerCount(long followers, long following)
        {
            followers_text.Text = SelbevioCatalog.GetFormattedNumber(followers);
            following_text.Text = SelbevioCatalog.GetFormattedNumber(following);
        }

        public void SetNavigationList(params Type[] destinations)
        {
            // Each call builds a new adapter from the destination types and replaces the current
            // one.
            Adapter = new UserListAdapter(Activity, destinations);
        }
    }
}
