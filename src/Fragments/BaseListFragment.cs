/*
 * Base fragment that inflates a list layout and switches between list, loading, empty and error
 * panes through a ViewFlipper. It re-raises adapter and button actions as view events: item taps,
 * item actions, load requests and going online. The Adapter setter detaches the old adapter
 * through OnDestroyAdapter and OnDestroy, then attaches the new one through OnCreateAdapter, which
 * is where subclasses hook their own events. A scroll listener raises an Append load once the list
 * reaches its end, at most once per total item count. BaseListModelFragment builds on this with
 * ListModel-based adapters.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.Data;
using Selbevio.Data.API;
using Selbevio.Data.Models;
using Selbevio.UI.Views;
using Selbevio.UI.Presenters;

namespace Selbevio.Fragments
{
	public abstract class BaseListFragment<TAdapter, TModel, TView> : BaseContextMenuFragment,
		IListView<TModel>,
		AbsListView.IOnScrollListener
		where TAdapter : BaseListAdapter<TModel, TView>
		where TView : View
	{
		ViewFlipper flipper;
		ProgressBar loading_indicator;
		TextView empty_primary_textview;
		TextView empty_secondary_textview;
		TextView error_primary_textview;
		Button retry_button;
		Button go_online_button;
		AbsListView adapter_view;
		/// <summary>
		/// The total item count at the last Append request. For example, at the bottom with 20
		/// items a request is made and 20 is stored. Further scroll events with 20 items do nothing
		/// until loading raises the total, say to 40.
		/// </summary>
		int previous_total_item_scroll_count;

		public event Action<object, int, TModel> ItemActivated;
		public event Action<object, int, TModel, object> ItemActionActivated;
		public event ListLoadHandler LoadActivated;
		public event EventHandler GoOnlineActivated;

		protected bool IsViewScrolling { get; private set; }
		protected DateTime LastViewScrollTime { get; private set; }
		protected virtual int ListLayout { get { return 2130903042; } }
		protected AbsListView AdapterView
		{
			get { return adapter_view; }
			// The scroll listener moves from the old view to the new one, so only the current view
			// reports to OnScroll.
			set
			{
				if (adapter_view != null) {
					adapter_view.SetOnScrollListener(null);
				}

				if (value != null) {
					value.SetOnScrollListener(this);

					if (value is ListView) {
						((ListView)value).ItemsCanFocus = true;
					}
				}

				adapter_view = value;
			}
		}
		public TAdapter Adapter
		{
			get
			{
				// Headers or footers make ListView wrap the adapter, so the getter unwraps it to
				// return the subclass's own type. AdapterView must be set, or this dereference
				// throws.
				var adapter = AdapterView.Adapter as HeaderViewListAdapter;
				var wrapped_adapter = adapter == null
					? AdapterView.Adapter
					: adapter.WrappedAdapter;

				return wrapped_adapter as TAdapter;
			}
			set
			{
				// The old adapter is unhooked and destroyed before the new one is wired up.
				// Setting null only tears down.
				var old_adapter = Adapter;
				if (old_adapter != null) {
					OnDestroyAdapter(old_adapter);
					old_adapter.OnDestroy();
				}

				if (value != null) {
					OnCreateAdapter(value);
				}

				AdapterView.Adapter = value;
			}
		}

		public ListViewState State
		{
			// The flipper's child index is cast straight to ListViewState, so the enum's values
			// must match the order of the flipper's children in the layout.
			get { return (ListViewState)flipper.DisplayedChild; }
			set
			{
				if ((int)value != flipper.DisplayedChild) {
					flipper.DisplayedChild = (int)value;
				}
			}
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Without this call Android would not invoke OnCreateOptionsMenu for this fragment.
			SetHasOptionsMenu(true);
		}
		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			base.OnCreateOptionsMenu(menu, inflater);

			inflater.Inflate(2131427331, menu);
		}
		protected override View CreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The inflater is cloned with a themed context, so the list layout gets that theme
			// without changing the activity's.
			var wrapper = new ContextThemeWrapper(Activity, 2131361810);
			var cloned_inflater = inflater.CloneInContext(wrapper);
			var view = cloned_inflater.Inflate(ListLayout, container, false);
			
			AdapterView = view.FindViewById<AbsListView>(2131492872);

			flipper = view.FindViewById<ViewFlipper>(2131492869);
			loading_indicator = view.FindViewById<ProgressBar>(2131492871);
			empty_primary_textview = view.FindViewById<TextView>(2131492895);
			empty_secondary_textview = view.FindViewById<TextView>(2131492896);
			error_primary_textview = view.FindViewById<TextView>(2131492897);
			retry_button = view.FindViewById<Button>(2131492898);
			go_online_button = view.FindViewById<Button>(2131492899);
			// Each pane widget may be missing from an overriding ListLayout, which is why every
			// use of them checks for null.
			if (retry_button != null) {
				retry_button.Click += retry_button_Click;
			}
			if (go_online_button != null) {
				go_online_button.Click += go_online_button_Click;
			}

			return view;
		}
		protected override void DestroyView()
		{
			// This must run before AdapterView is cleared, because both the getter and the setter
			// dereference AdapterView.
			Adapter = null;

			if (retry_button != null) {
				retry_button.Click -= retry_button_Click;
			}
			if (go_online_button != null) {
				go_online_button.Click -= go_online_button_Click;
			}
			if (AdapterView != null) {
				AdapterView.SetOnScrollListener(null);
			}
			AdapterView = null;
			flipper = null;
			loading_indicator = null;
			empty_primary_textview = null;
			empty_secondary_textview = null;
			error_primary_textview = null;
			retry_button = null;
			go_online_button = null;
		}

		protected virtual void OnCreateAdapter(TAdapter adapter)
		{
			adapter.ItemActivated += adapter_ItemActivated;
			adapter.ItemActionActivated += adapter_ItemActionActivated;
		}
		protected virtual void OnDestroyAdapter(TAdapter adapter)
		{
			adapter.ItemActivated -= adapter_ItemActivated;
			adapter.ItemActionActivated -= adapter_ItemActionActivated;
		}

		/// <summary>
		/// Sealed, so a reload always reaches the presenter as a Reload load request.
		/// </summary>
		protected sealed override void OnReload()
		{
			RaiseLoadActivated(ListLoadType.Reload);
		}

		protected void adapter_ItemActivated(object sender, int index, TModel item)
		{
			var handler = ItemActivated;
			if (handler != null) {
				handler(this, index, item);
			}
		}
		protected void adapter_ItemActionActivated(object sender, int index, TModel item, object userData)
		{
			var handler = ItemActionActivated;
			if (handler != null) {
				handler(this, index, item, userData);
			}
		}
		/// <summary>
		/// The index defaults to 0. Append requests pass the position of the last adapter item.
		/// </summary>
		protected void RaiseLoadActivated(ListLoadType type, int index = 0)
		{
			var handler = LoadActivated;
			if (handler != null) {
				handler(this, type, index);
			}
		}
		void retry_button_Click(object sender, EventArgs e)
		{
			RaiseLoadActivated(ListLoadType.Reload);
		}
		void go_online_button_Click(object sender, EventArgs e)
		{
			var handler = GoOnlineActivated;
			if (handler != null) {
				handler(this, EventArgs.Empty);
			}
		}

		// IListView
		public bool ShowDragLoadingIndicator
		{
			// Not supported: always false, and the setter ignores its value.
			get { return false; }
			set {}
		}
		public bool ShowScrollLoadingIndicator
		{
			get { return loading_indicator != null && loading_indicator.Visibility == ViewStates.Visible; }
			set
			{
				if (loading_indicator == null) {
					return;
				}

				loading_indicator.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
			}
		}
		public void SetEmptyText(string primary, string secondary)
		{
			if (empty_primary_textview != null) {
				empty_primary_textview.Text = primary;
			}

			if (empty_secondary_textview != null) {
				empty_secondary_textview.Text = secondary;
			}
		}
		public void SetErrorText(string primary, bool can_retry, bool can_go_online)
		{
			if (error_primary_textview != null) {
				error_primary_textview.Text = primary;
			}

			if (retry_button != null) {
				retry_button.Visibility = can_retry ? ViewStates.Visible : ViewStates.Gone;
			}

			if (go_online_button != null) {
				go_online_button.Visibility = can_go_online ? ViewStates.Visible : ViewStates.Gone;
			}
		}
		/// <summary>
		/// Drag refresh maps to whether the reload menu item is shown. The update time is ignored.
		/// </summary>
		public void EnableDragRefresh() { ShowReloadMenuItem = true; }
		public void DisableDragRefresh() { ShowReloadMenuItem = false; }
		public void SetDragRefreshUpdateTime(DateTime dateTime) {}

		protected void ResetScrollCount()
		{
			previous_total_item_scroll_count = 0;
		}
		protected void ResetScrollState()
		{
			IsViewScrolling = false;
			// MinValue here marks "never scrolled", whereas an idle scroll state records the
			// current UTC time.
			LastViewScrollTime = DateTime.MinValue;
		}

		// AbsListView.IOnScrollListener
		public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
		{
			// check if we scrolled the whole way down
			if (view.Adapter != null &&
				firstVisibleItem + visibleItemCount >= totalItemCount &&
				totalItemCount != previous_total_item_scroll_count) {

				// avoid repeat calls
				previous_total_item_scroll_count = totalItemCount;

				// In the bottom check, first 15 plus 5 visible is at least a total of 20.
				// view.Adapter is the adapter the list holds, so with a header or footer its Count
				// includes those rows.
				RaiseLoadActivated(ListLoadType.Append, view.Adapter.Count - 1);
			}
		}
		public void OnScrollStateChanged(AbsListView view, ScrollState state)
		{
			// Any non-idle state, touch or fling, counts as scrolling. Returning to idle stamps
			// the time the scrolling stopped.
			if (state == ScrollState.Idle) {
				IsViewScrolling = false;
				LastViewScrollTime = DateTime.UtcNow;
			}
			else {
				IsViewScrolling = true;
			}
		}
	}

	/// <summary>
	/// Adds ListModel-backed lists. SetList updates the adapter in place, or creates it through the
	/// subclass's CreateAdapter. AddRangeToList appends. Collection changes in the adapter are
	/// re-raised as CollectionChanged.
	/// </summary>
	public abstract class BaseListModelFragment<TAdapter, TModel, TView> : BaseListFragment<TAdapter, TModel, TView>,
		IListModelView<TModel>
		where TAdapter : BaseListModelAdapter<TModel, TView>
		where TModel : ObjectModel
		where TView : View
	{
		public event Action<object, ListModel<TModel>> CollectionChanged;
		protected abstract TAdapter CreateAdapter(ListModel<TModel> list);

		protected override void OnCreateAdapter(TAdapter adapter)
		{
			base.OnCreateAdapter(adapter);

			// Unsubscribed in OnDestroyAdapter, before the base unhooks the item events.
			adapter.CollectionChanged += adapter_CollectionChanged;
		}
		protected override void OnDestroyAdapter(TAdapter adapter)
		{
			adapter.CollectionChanged -= adapter_CollectionChanged;

			base.OnDestroyAdapter(adapter);
		}
		protected void adapter_CollectionChanged(object sender, ListModel<TModel> list)
		{
			var handler = CollectionChanged;
			if (handler != null) {
				handler(this, list);
			}
		}

		// IListModelView
		public void SetList(ListModel<TModel> list)
		{
			// The hook runs before the adapter is updated or created, so subclasses see the
			// incoming list first.
			WillShowList(list);

			var list_adapter = Adapter;
			if (list_adapter != null) {
				list_adapter.UpdateList(list);
				// Changed, not invalidated: invalidating would tell the list view the data is gone and
				// leave it empty.
				list_adapter.NotifyDataSetChanged();
			}
			else {
				Adapter = CreateAdapter(list);
			}

			// A replaced list lets the bottom-of-list check request more data even when the total
			// count is unchanged.
			ResetScrollCount();
		}
		/// <summary>
		/// Without an adapter an append counts as a first show: WillShowList runs instead of
		/// WillAppendList. The scroll count is not reset here.
		/// </summary>
		public void AddRangeToList(ListModel<TModel> list)
		{
			var list_adapter = Adapter;
			if (list_adapter != null) {
				WillAppendList(list);

				list_adapter.AddRangeToList(list);
			}
			else {
				WillShowList(list);

				Adapter = CreateAdapter(list);
			}
		}
		protected virtual void WillShowList(ListModel<TModel> list) {}
		protected virtual void WillAppendList(ListModel<TModel> list) {}
	}
}
