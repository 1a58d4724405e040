/*
 * Shows heavy rotation items in a grid for a user key that may come from the fragment arguments.
 * ListLayout replaces the base list layout with heavy_rotation. CreateAdapter builds the grid
 * adapter over the base's list model, and CreatePresenters adds a HeavyRotationPresenter bound to
 * this view. After a configuration change, the grid's column count is read again from resources.
 */
using System.Text;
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
  public class HeavyRotationFragment : BaseListModelFragment<HeavyRotationListAdapter, ObjectModel, GridListItemView>, IHeavyRotationView
  {
    public HeavyRotationFragment()
    {
    }

    protected override int ListLayout
    {
      get { return Resource.Layout.heavy_rotation; }
    }

    protected override void CreatePresenters(Bundle savedInstanceState)
    {
      base.CreatePresenters(savedInstanceState);

      string user_key = Arguments != null ? Arguments.GetString(NavigationManager.EXTRAS_KEY) : null;
      // The day span comes from an integer resource; the two trailing booleans are fixed values.
      this.AddPresenter<HeavyRotationPresenter>(() => new HeavyRotationPresenter(user_key, this, Resources.GetInteger(Resource.Integer.HeavyRotationDays), false, true));
    }

    protected override HeavyRotationListAdapter CreateAdapter(ListModel<ObjectModel> list)
    {
      return new HeavyRotationListAdapter(Activity, list);
    }

    /// <summary>
    /// The cast assumes the heavy_rotation layout holds a GridView. grid_view_columns can resolve
    /// to a different value after a rotation or size change, so it is applied again here.
    /// </summary>
    public override void OnConfigurationChanged(Configuration config)
    {
      (AdapterView as GridView).NumColumns = Resources.GetInteger(Resource.Integer.grid_view_columns);
      base.OnConfigurationChanged(config);
    }
  }
}
