/*
 * Shows an artist's albums and tracks in one list, with a station header above them. The presenter
 * passes the albums, tracks and total track count to SetResults, which builds a new adapter each
 * time. The adapter's "more" action is re-raised as MoreActivated with the type it carries. Clicks
 * on the header surface as ArtistRadioActivated. Two methods drive the header's visibility state:
 * SetArtistRadioEnabled and SetArtistRadioLoading.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.UI.Views;
using Selbevio.UI.Presenters;

namespace Selbevio.Fragments
{
	public class ArtistFragment : BaseListFragment<ArtistAdapter, ObjectModel, ListItemView>,
		IArtistView,
		IMultiTypeListView<Type>
	{
		View station_header;
		TextView play_station_text;
		TextView load_station_text;
		ImageView station_image;

		/// <summary>
		/// Re-raised from the adapter's MoreActionActivated with this fragment as sender.
		/// </summary>
		public event Action<object, Type> MoreActivated;
		/// <summary>
		/// Bound to the header view itself, so it can only be subscribed while the header exists,
		/// between CreateView and DestroyView.
		/// </summary>
		public event EventHandler ArtistRadioActivated
		{
			add { station_header.Click += value; }
			remove { station_header.Click -= value; }
		}

		public ArtistFragment() : base() {}

		protected override void CreatePresenters(Bundle savedInstanceState)
		{
			base.CreatePresenters(savedInstanceState);

			var extras_key = Arguments != null ? Arguments.GetString(NavigationManager.EXTRAS_KEY) : null;
			AddPresenter<ArtistPresenter>(() => new ArtistPresenter(extras_key, this));
		}

		protected override View CreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = base.CreateView(inflater, container, savedInstanceState);

			// Inflated with no parent and then added as a list header, which makes ListView wrap
			// the adapter; the base Adapter getter unwraps it.
			station_header = inflater.Inflate(2130903052, null);
			play_station_text = station_header.FindViewById<TextView>(2131492903);
			load_station_text = station_header.FindViewById<TextView>(2131492904);
			station_image = station_header.FindViewById<ImageView>(2131492905);

			var list = AdapterView as ListView;
			list.AddHeaderView(station_header);

			return view;
		}
		protected override void DestroyView()
		{
			station_header = null;
			play_station_text = null;
			load_station_text = null;
			station_image = null;

			base.DestroyView();
		}

		protected override void OnCreateAdapter(ArtistAdapter adapter)
		{
			base.OnCreateAdapter(adapter);

			// Removed again in OnDestroyAdapter, so an adapter replaced by SetResults stops
			// forwarding.
			adapter.MoreActionActivated += adapter_MoreActionActivated;
		}
		protected override void OnDestroyAdapter(ArtistAdapter adapter)
		{
			adapter.MoreActionActivated -= adapter_MoreActionActivated;

			base.OnDestroyAdapter(adapter);
		}
		void adapter_MoreActionActivated(object sender, Type type)
		{
			// The handler is copied first, so an unsubscribe between the check and the call cannot
			// leave it null.
			var handler = MoreActivated;
			if (handler != null) {
				handler(this, type);
			}
		}

		// IArtistView
		public void SetResults(ListModel<Data.Album> albums, ListModel<Data.Track> tracks, long trackCount)
		{
			// Every call replaces the adapter. The old adapter is detached and destroyed in the
			// base setter.
			Adapter = new ArtistAdapter(Activity, albums, tracks, trackCount);
		}
		public void SetArtistRadioEnabled(bool enabled)
		{
			// Enabling shows the play text and the image and always hides the loading text.
			// Disabling hides all three.
			play_station_text.Visibility = enabled ? ViewStates.Visible : ViewStates.Gone;
			load_station_text.Visibility = ViewStates.Gone;
			station_image.Visibility = enabled ? ViewStates.Visible : ViewStates.Gone;
		}
		public void SetArtistRadioLoading(bool loading)
		{
			// Only the two texts swap. The image keeps whatever SetArtistRadioEnabled last set.
			play_station_text.Visibility = loading ? ViewStates.Gone : ViewStates.Visible;
			load_station_text.Visibility = loading ? ViewStates.Visible : ViewStates.Gone;
		}
	}
}
