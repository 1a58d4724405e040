/*
 * Shows top charts in either a grid or a list, held as the two children of a ViewSwitcher where
 * child 0 is the grid. A scope change from the header view swaps the displayed child and points
 * AdapterView at it. CreateAdapter reads the displayed child to choose a grid or list adapter, and
 * a configuration change refreshes the grid's column count.
 */
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Content;
using Android.Util;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.UI;
using Selbevio.UI.Views;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.UI.Presenters;
using UI.Android.Adapters;

namespace Selbevio.Fragments
{
	public class TopChartsFragment : BaseListModelFragment<TopChartsListAdapter, ObjectModel, ListItemView>, ITopChartsView
	{
		private ViewSwitcher switcher;

		private bool ShowGrid {
			get { return switcher.DisplayedChild == 0; }
		}

		protected override int ListLayout {
			get {
				return Resource.Layout.top_charts;
			}
		}

		#region Fragment Lifecycle

		protected override void CreatePresenters (Bundle savedInstanceState)
		{
			base.CreatePresenters (savedInstanceState);
			// The number of grid cards to load comes from an integer resource, so it can vary with
			// device configuration.
			AddPresenter (() => new TopChartsPresenter (this, Resources.GetInteger (Resource.Integer.grid_cards_to_load)));
		}

		protected override View CreateView (LayoutInflater inflater, ViewGroup parent, Bundle onSaveInstanceState)
		{
			var view = base.CreateView (inflater, parent, onSaveInstanceState);
			switcher = view.FindViewById<ViewSwitcher> (Resource.Id.listFlipper);

			HeaderView.ScopeChanged += ScopeChanged;

			return view;
		}

		protected override void DestroyView ()
		{
			HeaderView.ScopeChanged -= ScopeChanged;

			switcher = null;
			
			base.DestroyView ();
		}

		#endregion
		#region BaseListModelFragment

		protected override TopChartsListAdapter CreateAdapter (ListModel<ObjectModel> list)
		{
			// TopChartsGridAdapter is returned as a TopChartsListAdapter, so it must derive from
			// it.
			return !ShowGrid ? new TopChartsListAdapter (Activity, list) :
				  new TopChartsGridAdapter (Activity, list);
		}

		private void ScopeChanged (ScopeAction scope)
		{
			// Only the TopCharts scope uses the grid. For example, with the grid displayed and
			// another scope selected, grid is false while ShowGrid is true, so the switcher moves
			// to child 1, the list.
			bool grid = (scope == ScopeAction.TopCharts);
			if (ShowGrid != grid) {
				// AdapterView is switched to the child about to be shown before ShowNext, while
				// NextView still refers to that child.
				AdapterView = (AbsListView) switcher.NextView;
				switcher.ShowNext ();
			}
		}

		public override void OnConfigurationChanged (Configuration config)
		{
			// Only the grid has columns. The count is re-read from resources because it can differ
			// between orientations.
			if (AdapterView is GridView) {
				(AdapterView as GridView).NumColumns = Resources.GetInteger (Resource.Integer.grid_view_columns);
			}

			base.OnConfigurationChanged (config);
		}

		#endregion
	}
}
