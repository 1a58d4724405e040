/*
 * Shows a play history list for a user key that may come from the fragment arguments. It binds a
 * HistoryPresenter to this view and a PlaySequenceListAdapter to the base's list model.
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
  public class HistoryFragment : BaseListModelFragment<PlaySequenceListAdapter, ObjectModel, ListItemView>, IHistoryView
  {
    public HistoryFragment()
    {
    }

    protected override void CreatePresenters(Bundle savedInstanceState)
    {
      base.CreatePresenters(savedInstanceState);

      // A missing Arguments bundle passes a null key to the presenter.
      string user_key = Arguments != null ? Arguments.GetString(NavigationManager.EXTRAS_KEY) : null;
      this.AddPresenter<HistoryPresenter>(() => new HistoryPresenter(user_key, this));
    }

    protected override PlaySequenceListAdapter CreateAdapter(ListModel<ObjectModel> list)
    {
      return new PlaySequenceListAdapter(Activity, list);
    }
  }
}
