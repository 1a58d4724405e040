/*
 * Shows the syncable sources in a list, using the sync_manager layout, with a header of two status
 * lines, a progress bar and a sync button. SyncManagerPresenter drives every widget through the
 * ISyncManagerView setters, and the button's click is exposed directly as SyncButtonActivated. All
 * widget fields are null outside the span from CreateView to DestroyView, so the setters and event
 * accessors must only be used while the view exists.
 */
using System;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Views;
using Selbevio.UI.Android.Adapters;
using Selbevio.UI.Presenters;

namespace Selbevio.Fragments
{
	public class SyncManagerFragment : BaseListModelFragment<SyncListAdapter, Source, ListItemView>, ISyncManagerView
	{
		private TextView header_primary;
		private TextView header_secondary;
		private ProgressBar progress_bar;
		
		private Button sync_button;
	
		public event EventHandler SyncButtonActivated
		{
			add { sync_button.Click += value; }
			remove { sync_button.Click -= value; }
		}

		/// <summary>
		/// The base CreateView inflates this layout, so it must contain the header, progress bar
		/// and button ids looked up in CreateView.
		/// </summary>
		protected override int ListLayout {
			get {
				return Resource.Layout.sync_manager;
			}
		}

		#region Fragment Lifecycle

		protected override void CreatePresenters (Bundle savedInstanceState)
		{
			base.CreatePresenters (savedInstanceState);
			AddPresenter (() => new SyncManagerPresenter (this));
		}

		protected override View CreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = base.CreateView (inflater, container, savedInstanceState);
			
			header_primary = view.FindViewById<TextView> (Resource.Id.header_primary);
			header_secondary = view.FindViewById<TextView> (Resource.Id.header_secondary);
			progress_bar = view.FindViewById<ProgressBar> (Resource.Id.progress_bar);

			sync_button = view.FindViewById<Button> (Resource.Id.sync_button);
			
			return view;
		}
		
		protected override void DestroyView ()
		{
			header_primary = null;
			header_secondary = null;
			progress_bar = null;
			
			sync_button = null;
			
			base.DestroyView ();
		}

		#endregion
		#region BaseListModelFragment

		protected override SyncListAdapter CreateAdapter (ListModel<Source> list)
		{
			return new SyncListAdapter (Activity, list);
		}

		#endregion
		#region ISyncManagerView

		public void SetPrimaryStatusText (string primary)
		{
			header_primary.Text = primary;
		}

		public void SetSecondaryStatusText (string secondary)
		{
			header_secondary.Text = secondary;
		}

		/// <summary>
		/// With progress shown, both status lines are left-aligned next to the bar. With progress
		/// hidden, they are centred and the bar is removed from layout, with its last progress
		/// value left in place.
		/// </summary>
		public void SetProgress (bool visible, int progress)
		{
			GravityFlags gravity;
			
			if (visible) {
				gravity = GravityFlags.Left;
				header_primary.Gravity = gravity;
				header_secondary.Gravity = gravity;
				
				progress_bar.Visibility = ViewStates.Visible;
				progress_bar.Progress = progress;
			} else {
				gravity = GravityFlags.CenterHorizontal;
				header_primary.Gravity = gravity;
				header_secondary.Gravity = gravity;
				
				progress_bar.Visibility = ViewStates.Gone;
			}
		}

		public void SetFooterHidden (bool hidden)
		{
			// The flag is inverted, so hidden=true gives Gone and hidden=false gives Visible. Only
			// the sync button is affected.
			sync_button.Visibility = !hidden ? ViewStates.Visible : ViewStates.Gone;
		}

		public void SetSyncButtonEnabled (bool enabled)
		{
			sync_button.Enabled = enabled;
		}

		public void SetSyncButtonText (string text)
		{
			sync_button.Text = text;
		}

		#endregion
	}
}
