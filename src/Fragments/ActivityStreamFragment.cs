/*
 * Shows a stream of updates in a list and consumes touch input while the adapter reports that its
 * sources are scrolling. Data arrives through SetUpdateSet and AddRangeToUpdateSet. The first call
 * builds the adapter, and later calls feed the existing one. The scroll_locked flag is the only
 * state of its own. The adapter's events set and clear it once OnCreateAdapter subscribes them,
 * and OnTouch reads it.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.Data.Updates;
using Selbevio.UI.Views;
using Selbevio.UI.Presenters;

namespace Selbevio.Fragments
{
	public class ActivityStreamFragment : BaseListFragment<ActivityStreamListAdapter, Update, UpdateItemViewBase>,
		IActivityStreamView,
		View.IOnTouchListener
	{
		/// <summary>
		/// True from SourcesBeganScrolling until SourcesEndedScrolling. While it is set, OnTouch
		/// returns true, so the list gets no touch events.
		/// </summary>
		bool scroll_locked;

		public ActivityStreamFragment() : base() {}

		bool View.IOnTouchListener.OnTouch(View v, MotionEvent e)
		{
			// Eat touches when we're loading new content
			return scroll_locked;
		}

		// Fragment
		protected override void CreatePresenters(Bundle savedInstanceState)
		{
			base.CreatePresenters(savedInstanceState);

			// With no Arguments bundle the key is null, and the presenter receives that null.
			var extras_key = Arguments != null ? Arguments.GetString(NavigationManager.EXTRAS_KEY) : null;
			AddPresenter<ActivityStreamPresenter>(() => new ActivityStreamPresenter(extras_key, this, true));
		}

		protected override View CreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = base.CreateView(inflater, container, savedInstanceState);

			// One colour is used for both the list background and CacheColorHint, so the list's
			// scrolling cache draws over a matching background. Registering this fragment as touch
			// listener is what routes list touches to OnTouch.
			var color = Resources.GetColor(2131099660);
			AdapterView.SetBackgroundColor(color);
			AdapterView.CacheColorHint = color;
			AdapterView.SetOnTouchListener(this);

			var search = view.FindViewById(2131492870);
			search.SetBackgroundColor(color);

			return view;
		}

		// BaseListFragment
		protected override void OnCreateAdapter(ActivityStreamListAdapter adapter)
		{
			base.OnCreateAdapter(adapter);

			// These subscriptions are removed in OnDestroyAdapter, so a replaced adapter can no
			// longer toggle the lock.
			adapter.SourcesBeganScrolling += OnSourcesBeganScrolling;
			adapter.SourcesEndedScrolling += OnSourcesEndedScrolling;
		}
		protected override void OnDestroyAdapter(ActivityStreamListAdapter adapter)
		{
			adapter.SourcesBeganScrolling -= OnSourcesBeganScrolling;
			adapter.SourcesEndedScrolling -= OnSourcesEndedScrolling;

			base.OnDestroyAdapter(adapter);
		}
		void OnSourcesBeganScrolling(object sender, EventArgs args)
		{
			scroll_locked = true;
		}
		void OnSourcesEndedScrolling(object sender, EventArgs args)
		{
			scroll_locked = false;
		}

		// IActivityStreamView
		public void SetUpdateSet(UpdateSet updateSet)
		{
			var list_adapter = Adapter;
			if (list_adapter == null) {
				// Assigning through the Adapter setter runs OnCreateAdapter, which subscribes both
				// the item events and the scroll events.
				Adapter = CreateAdapter(updateSet);
			}
			else {
				list_adapter.SetUpdateSet(updateSet);
			}

			// A new set restarts the bottom-of-list check in OnScroll, so reaching the end asks
			// for more again even if the total matches the old one.
			ResetScrollCount();
		}
		/// <summary>
		/// Unlike SetUpdateSet, this keeps the scroll count. Another append request waits until the
		/// list's total item count changes.
		/// </summary>
		public void AddRangeToUpdateSet(UpdateSet updateSet)
		{
			var list_adapter = Adapter;
			if (list_adapter == null) {
				Adapter = CreateAdapter(updateSet);
			}
			else {
				list_adapter.AddRangeToUpdateSet(updateSet);
			}
		}
		ActivityStreamListAdapter CreateAdapter(UpdateSet updateSet)
		{
			return new ActivityStreamListAdapter(Activity, updateSet);
		}
	}
}
