/*
 * Provides shared plumbing for list adapters. BaseListAdapter runs Android's GetView cycle: it
 * reuses a recycled TView or has the subclass create one, tags it with its position and has the
 * subclass populate it. Clicks go through two listeners shared by every row. BaseListModelAdapter
 * adds a bound ListModel whose collection changes redraw the list on the main thread. Two maps
 * between models and their on-screen views let a model's property change repopulate just those
 * views, throttled through a main-thread Handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Hyena;
using Selbevio.Net;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.UI;
using Selbevio.UI.Views;

namespace Selbevio.UI.Android.Adapters
{
	public abstract class BaseListAdapter<TModel, TView> : BaseAdapter<TModel>, IListViewEvents<TModel>
		where TView : View
	{
		ListActivationListener<TModel, TView> activated_listener;
		ListActivationListener<TModel, TView> action_activated_listener;

		#region Events

		public event Action<object, int, TModel> ItemActivated;
		public event Action<object, int, TModel, object> ItemActionActivated;

		#endregion

		protected BaseListAdapter (Context context)
		{
			Context = context;
			Inflater = LayoutInflater.From (context);
		}

		#region Properties

		protected Context Context { get; private set; }
		protected LayoutInflater Inflater { get; private set; }

		#endregion

		public virtual void OnDestroy ()
		{
			// Drops the context, the inflater and all event subscribers so the adapter keeps no
			// references once its screen is gone.
			Context = null;
			Inflater = null;
			ItemActivated = null;
			ItemActionActivated = null;
		}

		#region BaseAdapter implementation

		public override long GetItemId (int position)
		{
			var model = this [position];
			// Null models get id 0; otherwise the id is the model's hash code, so models with
			// equal hashes share an id.
			return (model == null ? 0 : model.GetHashCode ());
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var model = this [position];
			var view = convertView as TView;

			// Both listeners are built once, on the first GetView, and given to every view created
			// afterwards.
			if (activated_listener == null) {
				activated_listener = new ListActivationListener<TModel, TView> (this, ItemActivated);
				action_activated_listener = new ListActivationListener<TModel, TView> (this, ItemActionActivated);
			}

			if (view == null) {
				view = CreateView (model, activated_listener, action_activated_listener);
			}
			// Set on every call, recycled or new, so the tag always holds the row's current
			// position.
			view.Tag = position;

			PopulateView (model, view);
			return view;
		}

		#endregion

		abstract protected TView CreateView (TModel model, View.IOnClickListener activated_listener, View.IOnClickListener action_activated_listener);
		abstract protected void PopulateView (TModel model, TView view);
	}

	public abstract class BaseListModelAdapter<TModel, TView>
		: BaseListAdapter<TModel, TView> where TModel : ObjectModel
		where TView : View
	{
		/// <summary>
		/// A model can map to several rows, since the same model may be shown more than once;
		/// models is the reverse lookup from a row to the model it shows.
		/// </summary>
		readonly IDictionary<TModel, List<TView>> views = new Dictionary<TModel, List<TView>> ();
		readonly IDictionary<TView, TModel> models = new Dictionary<TView, TModel> ();

		readonly EventThrottler throttler;

		public event Action<object, ListModel<TModel>> CollectionChanged;

		protected BaseListModelAdapter (Context context, ListModel<TModel> list) : base (context)
		{
			List = list;
			List.CollectionChanged += OnCollectionChanged;

			// Share the same handler for the life of the view
			var handler = new Handler ();
			throttler = new EventThrottler (model_PropertyChanged);
			throttler.WaitHandler = (interval, action) => {
				handler.PostDelayed (action, (long) interval.TotalMilliseconds);
			};
		}

		#region Properties

		protected ListModel<TModel> List { get; private set; }

		#endregion

		public override void OnDestroy ()
		{
			base.OnDestroy ();

			// Clear mappings
			views.Clear ();
			models.Clear ();

			// Throttler clears the handler used to process PropertyChange events
			throttler.Dispose ();

			List.CollectionChanged -= OnCollectionChanged;
		}

		void OnCollectionChanged (object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
		{
			// Marshalled to the main thread, where Android requires NotifyDataSetChanged to be
			// called.
			ThreadAssist.ProxyToMain (() => {
				if (CollectionChanged != null)
					CollectionChanged (this, List);
				NotifyDataSetChanged ();
			});
		}

		#region Public Methods

		public void UpdateList (ListModel<TModel> list)
		{
			// A null list is ignored and the current list kept.
			if (list == null)
				return;

			// Update to the new list and force an invalidation of the UI adapter 
			List.CollectionChanged -= OnCollectionChanged;
			List = list;
			List.CollectionChanged += OnCollectionChanged;
			NotifyDataSetChanged ();
		}

		public void AddRangeToList (ListModel<TModel> list)
		{
			// Appends to the bound list; any redraw comes from that list's CollectionChanged
			// event.
			List.AddRange (list);
		}

		#endregion

		#region IListAdapter Overrides

		public override TModel this [int position] {
			get { return List [position]; }
		}

		public override int Count {
			get { return List.Count; }
		}

		#endregion

		#region BaseListAdapter overrides

		public override View GetView (int position, View convert_view, ViewGroup parent)
		{
			var model = this [position];
			var view = convert_view as TView;
			// A recycled view is detached from the model it showed before the base class
			// repopulates it, so that model's property changes stop reaching it.
			if (view != null) {
				Dissociate (view);
			}

			view = base.GetView (position, convert_view, parent) as TView;

			Associate (model, view);
			return view;
		}

		#endregion

		#region Private Methods

		private void model_PropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			// Repopulates every row currently showing the changed model; a model with no rows is
			// ignored.
			TModel model = sender as TModel;

			List<TView> viewList;
			if (views.TryGetValue (model, out viewList)) {
				foreach (var view in viewList) {
					PopulateView (model, view);
				}
			}
		}

		void Associate (TModel model, TView view)
		{
			List<TView> viewList;

			// The first view of a model hands the model to the throttler, whose handler is
			// model_PropertyChanged.
			if (!views.TryGetValue (model, out viewList)) {
				viewList = new List<TView> ();
				views [model] = viewList;

				throttler.Add (model);
			}

			viewList.Add (view);
			models [view] = model;
		}

		void Dissociate (TView view)
		{
			TModel model;
			if (models.TryGetValue (view, out model)) {
				var viewList = views [model];

				viewList.Remove (view);
				// When a model's last view goes, the model leaves both the map and the throttler.
				if (viewList.Count == 0) {
					views.Remove (model);

					throttler.Remove (model);
				}

				models.Remove (view);
			}
		}

		#endregion
	}
}
