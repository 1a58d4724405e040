/*
 * Shows an artist list with a station header row above the items, and exposes that header to a
 * presenter through the view interface. CreatePresenters reads an optional user key from the
 * fragment arguments and gives it to a CollectionPresenter together with this fragment. CreateView
 * inflates the header and caches its labels and image, which the two SetCollectionRadio methods
 * then show or hide. The header fields are set in CreateView and cleared in DestroyView, so the
 * event and the setters need a created view.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Util;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;
using UI.Android;

namespace Selbevio.Fragments
{
  public class CollectionFragment : BaseListModelFragment<CollectionListAdapter, Artist, ListItemView>, ICollectionView
  {
    private View station_header;
    private TextView play_station_text;
    private TextView load_station_text;
    private ImageView station_image;

    public CollectionFragment()
    {
    }

    /// <summary>
    /// Handlers are attached straight to the header's Click, so a tap on the header row raises this
    /// event. The header is null before CreateView and after DestroyView.
    /// </summary>
    public event EventHandler CollectionRadioActivated
    {
      add { station_header.Click += value; }
      remove { station_header.Click -= value; }
    }

    protected override void CreatePresenters(Bundle savedInstanceState)
    {
      base.CreatePresenters(savedInstanceState);

      // With no Arguments bundle, the presenter receives a null key.
      string user_key = Arguments != null ? Arguments.GetString(NavigationManager.EXTRAS_KEY) : null;
      this.AddPresenter<CollectionPresenter>(() => new CollectionPresenter(user_key, this));
    }

    protected override View CreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      var view = base.CreateView(inflater, container, savedInstanceState);

      // The header is inflated with no parent; it gets its place only when it is added to the list
      // below.
      station_header = inflater.Inflate(Resource.Layout.list_header_station, null);
      play_station_text = station_header.FindViewById<TextView>(Resource.Id.play_station_text);
      load_station_text = station_header.FindViewById<TextView>(Resource.Id.load_station_text);
      station_image = station_header.FindViewById<ImageView>(Resource.Id.station_image);

      // The cast below assumes the base layout's adapter view is a ListView. The header becomes
      // the first row, ahead of the artists.
      AdapterView.FastScrollEnabled = true;
      (AdapterView as ListView).AddHeaderView(station_header);
      return view;
    }

    protected override void DestroyView()
    {
      // Dropping the header references lets the detached views be released along with the view.
      station_header = null;
      play_station_text = null;
      load_station_text = null;
      station_image = null;

      base.DestroyView();
    }

    protected override CollectionListAdapter CreateAdapter(ListModel<Artist> list)
    {
      return new CollectionListAdapter(Activity, list);
    }

    #region ICollectionView Members

    /// <summary>
    /// Enabled shows the play label and the image, and disabled hides both. Either way the loading
    /// label is hidden, so this also clears any loading display. For example, true gives play
    /// Visible, load Gone and image Visible.
    /// </summary>
    public void SetCollectionRadioEnabled(bool enabled)
    {
      play_station_text.Visibility = !enabled ? ViewStates.Gone : ViewStates.Visible;
      load_station_text.Visibility = ViewStates.Gone;
      station_image.Visibility = !enabled ? ViewStates.Gone : ViewStates.Visible;
    }

    /// <summary>
    /// Swaps only the two labels and leaves the image as it is. For example, true gives play Gone
    /// and load Visible.
    /// </summary>
    public void SetCollectionRadioLoading(bool loading)
    {
      play_station_text.Visibility = !loading ? ViewStates.Visible : ViewStates.Gone;
      load_station_text.Visibility = !loading ? ViewStates.Gone : ViewStates.Visible;
    }

    #endregion
  }
}
