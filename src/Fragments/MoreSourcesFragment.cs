/*
 * Lists extra sources for an object. It reads a type string and a key from the fragment arguments
 * and hands both to a MoreSourcesPresenter. The adapter is built over the base's list model of
 * Source items.
 */
using System.Text;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;

namespace Selbevio.Fragments
{
  public class MoreSourcesFragment : BaseListModelFragment<MoreSourcesAdapter, Source, ListItemView>, IMoreSourcesView, IListViewEvents<Source>
  {
    public MoreSourcesFragment()
    {
    }

    protected override void CreatePresenters(Bundle savedInstanceState)
    {
      base.CreatePresenters(savedInstanceState);

      var type = Arguments != null ? Arguments.GetString(NavigationManager.EXTRAS_TYPE) : null;
      // With no Arguments bundle, both values are null. The key is converted by an explicit
      // ObjectKey cast inside the factory lambda, so the conversion runs when the presenter is
      // built.
      var key = Arguments != null ? Arguments.GetString(NavigationManager.EXTRAS_KEY) : null;
      this.AddPresenter<MoreSourcesPresenter>(() => new MoreSourcesPresenter(this, (ObjectKey)key, type));
    }

    protected override MoreSourcesAdapter CreateAdapter(ListModel<Source> list)
    {
      return new MoreSourcesAdapter(Activity, list);
    }
  }
}
