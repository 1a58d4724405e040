/*
 * Lists albums for an artist or user and puts a "more" button in a list footer. The presenter
 * controls the button's text and visibility through SetMoreButton and subscribes to its clicks
 * through MoreFromArtistActivated. The button exists only between CreateView and DestroyView.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Selbevio.Data;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.Data.API;
using Selbevio.Data.Models;
using Selbevio.UI.Views;
using Selbevio.UI.Presenters;

namespace Selbevio.Fragments
{
	public class AlbumListFragment : BaseListModelFragment<AlbumListAdapter, Album, ListItemView>,
		IAlbumsInCollectionListView
	{
		Button more_button;

		/// <summary>
		/// Subscriptions go straight onto the button. The event can only be added or removed while
		/// the view exists, because outside that window more_button is null.
		/// </summary>
		public event EventHandler MoreFromArtistActivated
		{
			add { more_button.Click += value; }
			remove { more_button.Click -= value; }
		}

		public AlbumListFragment() : base() {}

		// Fragment
		protected override void CreatePresenters(Bundle savedInstanceState)
		{
			base.CreatePresenters(savedInstanceState);

			var artist_key = Arguments != null ? Arguments.GetString(NavigationManager.EXTRAS_KEY) : null;
			var user_key = Arguments != null ? Arguments.GetString(NavigationManager.EXTRAS_USER_KEY) : null;
			// Convert.ToBoolean on a string gives false for null and accepts "true" or "false" in
			// any case. Any other text throws a FormatException.
			var synced_only = Arguments != null ? Convert.ToBoolean(Arguments.GetString(NavigationManager.EXTRAS_SYNCED_ONLY)) : false;
			AddPresenter<AlbumListPresenter>(() => new AlbumListPresenter(artist_key, user_key, synced_only, this));
		}

		protected override View CreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = base.CreateView(inflater, container, savedInstanceState);

			var footer_view = inflater.Inflate(2130903050, null);
			more_button = footer_view.FindViewById<Button>(2131492900);

			var list = AdapterView as ListView;
			// Adding a footer makes ListView wrap the adapter in a HeaderViewListAdapter, which
			// the base Adapter getter unwraps. The cast assumes the layout's list is a ListView
			// and would fail on any other AbsListView.
			list.AddFooterView(footer_view);

			return view;
		}
		protected override void DestroyView ()
		{
			more_button = null;

			base.DestroyView();
		}
		protected override AlbumListAdapter CreateAdapter(ListModel<Album> list)
		{
			return new AlbumListAdapter(Activity, list);
		}

		// IAlbumsInCollectionListView
		public void SetMoreButton(bool visible, string title)
		{
			// Hiding uses Gone rather than Invisible, so the hidden footer takes no space.
			more_button.Text = title;
			more_button.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
		}
	}
}
