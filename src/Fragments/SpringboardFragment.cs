/*
 * Builds the home screen as a set of destination tiles keyed by view interface type, such as
 * ICollectionView. A click on a tile raises DestinationActivated with the tile's type, and the
 * presenter turns tiles on or off through SetDestinationEnabled. On creation, the arguments can
 * ask for a gift card prompt or an error dialog. OnSaveInstanceState writes suppression flags, so
 * the dialog is shown only when the fragment is first created and not when it is recreated from
 * saved state. When neither dialog is requested and the EULA has been accepted, the subscription
 * monitor's check runs instead.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using Selbevio.MobileCarrier.Subscription;
using Selbevio.Localization;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;
using Selbevio.UI.Android;
using Selbevio.UI;

namespace Selbevio.Fragments
{
	public class SpringboardFragment : BaseFragment, ISpringboardView, View.IOnClickListener
	{
		private bool will_show_syrafen_gift_card_prompt;
		private bool will_show_syrafen_error_dialog;
		
		/// <summary>
		/// Exists only between CreateView and DestroyView. OnClick and SetDestinationEnabled
		/// dereference it, so they must not run outside that window.
		/// </summary>
		private IDictionary<Type, AndroidSpringboardItem> items;
		
		public event Action<object, Type> DestinationActivated;

		#region IOnClickListener
		
		/// <summary>
		/// Finds the clicked view by reference among the tiles. A view that is not a tile raises
		/// nothing.
		/// </summary>
		void View.IOnClickListener.OnClick (View view)
		{
			foreach (var pair in items) {
				var destination = pair.Key;
				var item = pair.Value;

				if (item.View == view) {
					OnDestinationActivated (destination);
					break;
				}
			}
		}

		#endregion
		#region ISpringboardView

		void ISpringboardView.SetDestinationEnabled (Type destination, bool active, bool enabled)
		{
			AndroidSpringboardItem item;
			// A destination type that has no tile is ignored.
			if (items.TryGetValue (destination, out item)) {
				item.IsActive = active;
				item.IsEnabled = enabled;
			}
		}

		#endregion
		#region Fragment Lifecycle

		protected override void CreatePresenters (Bundle savedInstanceState)
		{
			base.CreatePresenters (savedInstanceState);

			if (Arguments != null) {
				// Only the key's presence matters for the gift card prompt. For the error dialog,
				// the key's string value is also the message shown at 309.
				if (Arguments.ContainsKey ("show_gift_card_dialog")) {
					will_show_syrafen_gift_card_prompt = true;
				}

				if (Arguments.ContainsKey ("show_error_dialog")) {
					will_show_syrafen_error_dialog = true;
				}
			}

			// Applied after the argument flags, so a restored instance clears what the arguments
			// requested.
			if (savedInstanceState != null) {
				if (savedInstanceState.GetBoolean ("suppress_gift_card_dialog")) {
					will_show_syrafen_gift_card_prompt = false;
				}
				
				if (savedInstanceState.GetBoolean ("suppress_error_dialog")) {
					will_show_syrafen_error_dialog = false;
				}
			}

			AddPresenter (() => new SpringboardPresenter (this));

			// Only one of the three branches runs, with the gift card prompt taking priority over
			// the error dialog, and the error dialog over the nag check.
			if (will_show_syrafen_gift_card_prompt) {
				SubscriptionHelper.ShowSyrafenGiftCardDialog ();
			} else if (will_show_syrafen_error_dialog) {
				var dialog_properties = new Dictionary<DialogButtonType, DialogButtonAttributes> (1);
				// The dialog has a single Cancel-type button labelled Ok. Pressing it sets
				// SuppressNagEvents to false on the subscription monitor.
				dialog_properties [DialogButtonType.Cancel] = new DialogButtonAttributes { 
					Title = SelbevioCatalog.Ok,
					Activated = (sender, e) => {
						Session.SubscriptionMonitor.SuppressNagEvents = false;
					}
				};
				DialogManager.Show (SelbevioCatalog.ErrorString, Arguments.GetString ("show_error_dialog"), dialog_properties, true);
			} else if (Session.AcceptedEula) {
				// Runs only when no dialog was requested, or when saved state suppressed both.
				Session.SubscriptionMonitor.CheckAndNag (Session.CurrentUser);
			}
		}

		protected override View CreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.springboard, container, false);

			// Each key is the view interface type the presenter refers to, and each tile carries
			// one icon for the enabled state and one for the disabled state.
			items = new Dictionary<Type, AndroidSpringboardItem> {
				{
					typeof (ICollectionView),
					new AndroidSpringboardItem {
						View = view.FindViewById<View> (Resource.Id.collection_item),
						EnabledIcon = Resource.Drawable.home_collection_online,
						DisabledIcon = Resource.Drawable.home_collection_offline,
					}
				},
				{
					typeof (IPlaylistsView),
					new AndroidSpringboardItem {
						View = view.FindViewById<View> (Resource.Id.playlists_item),
						EnabledIcon = Resource.Drawable.home_playlists_online,
						DisabledIcon = Resource.Drawable.home_playlists_offline,
					}
				},
				{
					typeof (IQueueView),
					new AndroidSpringboardItem {
						View = view.FindViewById<View> (Resource.Id.queue_item),
						EnabledIcon = Resource.Drawable.home_queue_online,
						DisabledIcon = Resource.Drawable.home_queue_offline,
					}
				},
				{
					typeof (IHeavyRotationView),
					new AndroidSpringboardItem {
						View = view.FindViewById<View> (Resource.Id.heavy_rotation_item),
						EnabledIcon = Resource.Drawable.home_heavy_rotation_online,
						DisabledIcon = Resource.Drawable.home_heavy_rotation_offline,
					}
				},
				{
					typeof (IActivityStreamView),
					new AndroidSpringboardItem {
						View = view.FindViewById<View> (Resource.Id.activity_item),
						EnabledIcon = Resource.Drawable.home_activity_online,
						DisabledIcon = Resource.Drawable.home_activity_offline,
					}
				},
				{
					typeof (IHistoryView),
					new AndroidSpringboardItem {
						View = view.FindViewById<View> (Resource.Id.history_item),
						EnabledIcon = Resource.Drawable.home_history_online,
						DisabledIcon = Resource.Drawable.home_history_offline,
					}
				},
				{
					typeof (INewReleasesView),
					new AndroidSpringboardItem {
						View = view.FindViewById<View> (Resource.Id.new_releases_item),
						EnabledIcon = Resource.Drawable.home_new_releases_online,
						DisabledIcon = Resource.Drawable.home_new_releases_offline,
					}
				},
				{
					typeof (ITopChartsView),
					new AndroidSpringboardItem {
						View = view.FindViewById<View> (Resource.Id.top_charts_item),
						EnabledIcon = Resource.Drawable.home_top_charts_online,
						DisabledIcon = Resource.Drawable.home_top_charts_offline,
					}
				},
				{
					typeof (IRecommendedView),
					new AndroidSpringboardItem {
						View = view.FindViewById<View> (Resource.Id.recommended_item),
						EnabledIcon = Resource.Drawable.home_recommended_online,
						DisabledIcon = Resource.Drawable.home_recommended_offline,
					}
				},
			};

			foreach (var item in items.Values) {
				// One listener, this fragment, serves every tile; OnClick tells them apart by view
				// reference.
				item.View.SetOnClickListener (this);
			}

			return view;
		}

		protected override void DestroyView ()
		{
			items = null;
		}

		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);
			// Always true, so any later restore from this bundle suppresses both dialogs, whatever
			// the arguments say.
			outState.PutBoolean ("suppress_gift_card_dialog", true);
			outState.PutBoolean ("suppress_error_dialog", true);
		}

		#endregion
		#region User Interaction

		private void OnDestinationActivated (Type destination)
		{
			var action = DestinationActivated;
			// Does nothing when no one is subscribed or the type is null.
			if (action != null && destination != null) {
				action (this, destination);
			}
		}

		#endregion
	}
}
