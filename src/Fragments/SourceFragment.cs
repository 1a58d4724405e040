/*
 * Shows the tracks of one source under a header item, with a shuffle row above the list and a
 * more-by-artist button below it. CreatePresenters reads the type, key and two flags from the
 * navigation arguments and builds a SourceListPresenter, which then fills the header through the
 * ISourceListView setters. Clicks on the header image and the shuffle row become
 * PlaySourceActivated (unshuffled and shuffled), and the header's action button becomes
 * SourceActionActivated. The footer button is exposed directly as MoreFromArtistActivated.
 */
using System;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Util;
using Android.Graphics;
using Android.Content;
using Selbevio.Data;
using Selbevio.Localization;
using Selbevio.Data.Models;
using Selbevio.UI.Android;
using Selbevio.UI.Views;
using Selbevio.UI.Android.Adapters;
using Selbevio.UI.Presenters;
using Selbevio.UI;

namespace Selbevio.Fragments
{	
	public class SourceFragment : BaseListModelFragment<TrackListAdapter, Track, ListItemView>, ISourceListView
	{
		private ListItemView header;

		private Button more_button;

		private View shuffle_header;
		private TextView shuffle_text;
		private ImageView shuffle_image;
		/// <summary>
		/// Number of streamable tracks seen so far, capped once it reaches 2; it decides whether
		/// the shuffle row's text and image are shown.
		/// </summary>
		private int shuffle_count;

		/// <summary>
		/// Kept so that an adapter created later starts with the last value given to
		/// SetDisplayArtists.
		/// </summary>
		private bool display_artists;

		public event Action<object, object> SourceActionActivated;

		public event Action<object, bool> PlaySourceActivated;

		/// <summary>
		/// The handler goes straight onto the footer button, so subscribing or unsubscribing before
		/// CreateView or after DestroyView throws NullReferenceException.
		/// </summary>
		public event EventHandler MoreFromArtistActivated
		{
			add { more_button.Click += value; }
			remove { more_button.Click -= value; }
		}

		#region Fragment Lifecycle

		protected override void CreatePresenters (Bundle savedInstanceState)
		{
			base.CreatePresenters (savedInstanceState);

			string type = null;
			string key = null;
			bool synced_only = false;
			bool disable_more_by_artist = false;

			if (Arguments != null) {
				type = Arguments.GetString (NavigationManager.EXTRAS_TYPE);
				key = Arguments.GetString (NavigationManager.EXTRAS_KEY);
				// Convert.ToBoolean reads a null string as false, parses "True" or "False" in any
				// case, and throws FormatException on any other text.
				synced_only = Convert.ToBoolean (Arguments.GetString (NavigationManager.EXTRAS_SYNCED_ONLY));
				disable_more_by_artist = Convert.ToBoolean (Arguments.GetString (NavigationManager.EXTRAS_DISABLE_MORE_BY_ARTIST));
			}

			AddPresenter (() => new SourceListPresenter (type, key, synced_only, disable_more_by_artist, this));
		}

		protected override View CreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = base.CreateView (inflater, container, savedInstanceState);
			
			header = view.FindViewById<ListItemView> (Resource.Id.header);
			header.Visibility = ViewStates.Visible;

			shuffle_header = inflater.Inflate (Resource.Layout.list_header_shuffle, null);
			shuffle_text = shuffle_header.FindViewById<TextView> (Resource.Id.shuffle_text);
			shuffle_image = shuffle_header.FindViewById<ImageView> (Resource.Id.shuffle_image);
			
			var footer = inflater.Inflate (Resource.Layout.list_footer_more_by_artist, null);
			more_button = footer.FindViewById<Button> (Resource.Id.more_by_artist_button);

			(AdapterView as ListView).AddHeaderView (shuffle_header);
			(AdapterView as ListView).AddFooterView (footer);

			header.ActionButtonClick += OnSourceActionActivated;
			header.ImageClick += Header_ImageClick;
			header.LongClick += Header_LongClick;
			shuffle_header.Click += Shuffle_Click;
			return view;
		}

		protected override void DestroyView ()
		{
			header.ActionButtonClick -= OnSourceActionActivated;
			header.ImageClick -= Header_ImageClick;
			header.LongClick -= Header_LongClick;
			shuffle_header.Click -= Shuffle_Click;

			header = null;
			shuffle_header = null;
			shuffle_text = null;
			shuffle_image = null;
			more_button = null;
			
			base.DestroyView ();
		}
		#endregion
		
		#region BaseListModelFragment

		protected override TrackListAdapter CreateAdapter (ListModel<Track> list)
		{
			return new TrackListAdapter (Activity, list, SourceContextForTracks, display_artists);
		}

		protected override void WillShowList (ListModel<Track> list)
		{
			base.WillShowList (list);

			// A new list starts the count at zero, while appended pages add to the existing count.
			shuffle_count = 0;
			CheckShuffle (list);
		}

		protected override void WillAppendList (ListModel<Track> list)
		{
			base.WillAppendList (list);

			CheckShuffle (list);
		}

		/// <summary>
		/// Counts streamable tracks but stops once two are found. For example, tracks [not
		/// streamable, streamable, streamable] give 2, so the row is shown. A first page with one
		/// streamable track and an appended page with one more also reach 2, because the count
		/// carries over.
		/// </summary>
		private void CheckShuffle (ListModel<Track> list)
		{
			foreach (var track in list) {
				if (shuffle_count > 1) {
					break;
				}
				
				if (track.CanStream) {
					shuffle_count++;
				}
			}

			var visibility = shuffle_count > 1 ? ViewStates.Visible : ViewStates.Gone;
			// Only the text and image are hidden; the shuffle header row itself stays in the list
			// with its click handler.
			shuffle_text.Visibility = visibility;
			shuffle_image.Visibility = visibility;
		}

		#endregion
		#region ISourceListView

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

		#endregion
		#region User Interaction

		protected void OnSourceActionActivated (object sender, EventArgs args)
		{
			var action = SourceActionActivated;
			if (action != null) {
				// The second argument is the list view, not the click's EventArgs.
				action (sender, AdapterView);
			}
		}
		
		private void Header_ImageClick (object sender, EventArgs args)
		{
			OnPlaySourceActivated (sender, false);
		}

		private void Shuffle_Click (object sender, EventArgs args)
		{
			OnPlaySourceActivated (sender, true);
		}

		private void Header_LongClick (object sender, View.LongClickEventArgs args)
		{
			// A long press triggers the source action only where ActionBarHelper reports no action
			// bar. Otherwise the event is left unhandled for default processing.
			if (!ActionBarHelper.SupportsActionBar) {
				OnSourceActionActivated (sender, args);
				args.Handled = true;
			}
		}

		protected void OnPlaySourceActivated (object sender, bool shuffled)
		{
			var action = PlaySourceActivated;
			if (action != null) {
				action (sender, shuffled);
			}
		}

		public void SetDisplayArtists (bool display_artists)
		{
			this.display_artists = display_artists;
			// Before the adapter exists, only the field is set, and CreateAdapter picks it up.
			if (Adapter != null) {
				Adapter.DisplayArtists = display_artists;
			}
		}

		/// <summary>
		/// Needs the footer from CreateView; more_button is null before that and after DestroyView.
		/// </summary>
		public void SetMoreButton (bool visible, string title)
		{
			more_button.Text = title;
			more_button.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
		}

		#endregion
	}
}
