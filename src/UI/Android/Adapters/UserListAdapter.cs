/*
 * Lists navigation destinations given as view interface types, labelling each row with a localized
 * title.
 */
using System;

using Android.Content;
using Android.Views;

using Selbevio.UI.Android;

using Vernacular;

namespace Selbevio.UI.Android.Adapters {

	public class UserListAdapter : BaseListAdapter<Type, ListItemView> {
		readonly Type[] destinations;

		/// <summary>
		/// Rows map one-to-one to the destinations array, with no header rows.
		/// </summary>
		public override Type this[int position] {
			get { return destinations[position]; }
		}
		public override int Count {
			get { return destinations.Length; }
		}

		public UserListAdapter (Context context, Type[] destinations) : base (context) {
			this.destinations = destinations;
		}

		/// <summary>
		/// Four known view interfaces get localized titles; any other type is shown by its ToString
		/// text.
		/// </summary>
		private string GetTitle (Type destination) {
			if (destination == typeof (Selbevio.UI.Views.IHeavyRotationView)) {
				return Catalog.GetString ("Heavy Rotation");
			} else if (destination == typeof (Selbevio.UI.Views.IActivityStreamView)) {
				return Catalog.GetString ("Recent Activity");
			} else if (destination == typeof (Selbevio.UI.Views.IQueueView)) {
				return Catalog.GetString ("Queue");
			} else if (destination == typeof (Selbevio.UI.Views.IHistoryView)) {
				return Catalog.GetString ("History");
			} else return destination.ToString ();
		}

		protected override ListItemView CreateView (Type model, View.IOnClickListener activated_listener, View.IOnClickListener action_activated_listener) {
			return new ListItemView (this.Context, activated_listener, action_activated_listener);
		}

		/// <summary>
		/// Only a single text line is set; no image or source is bound.
		/// </summary>
		protected override void PopulateView (Type type, ListItemView view) {
			view.SetText (GetTitle (type));
		}
	}
}
