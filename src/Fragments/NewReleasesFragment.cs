/*
 * Shows new album releases in a grid. ListLayout swaps in new_releases, and the
 * NewReleasesPresenter gets this view and a day count read from resources. Unlike the user-based
 * fragments, it reads nothing from Arguments. After a configuration change, the column count is
 * read again.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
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
  public class NewReleasesFragment : BaseListModelFragment<NewReleasesListAdapter, Album, GridListItemView>, IListViewEvents<Album>, INewReleasesView
  {
    public NewReleasesFragment()
    {
    }

    protected override int ListLayout
    {
      get { return Resource.Layout.new_releases; }
    }

    protected override void CreatePresenters(Bundle savedInstanceState)
    {
      base.CreatePresenters(savedInstanceState);

      // Uses the same HeavyRotationDays integer resource as the heavy rotation screen.
      this.AddPresenter<NewReleasesPresenter>(() => new NewReleasesPresenter(this, Resources.GetInteger(Resource.Integer.HeavyRotationDays)));
    }

    protected override NewReleasesListAdapter CreateAdapter(ListModel<Album> list)
    {
      return new NewReleasesListAdapter(Activity, list);
    }

    /// <summary>
    /// The cast assumes new_releases holds a GridView. grid_view_columns may resolve differently
    /// after the change, so it is applied again.
    /// </summary>
    public override void OnConfigurationChanged(Configuration config)
    {
      (AdapterView as GridView).NumColumns = Resources.GetInteger(Resource.Integer.grid_view_columns);
      base.OnConfigurationChanged(config);
    }
  }
}
