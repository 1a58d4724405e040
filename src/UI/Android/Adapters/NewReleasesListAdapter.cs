/*
 * Shows each album of a list as a grid item with its image and source, its name, its artist and a
 * localized song count built from the album length.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;

using Selbevio.Data;
using Selbevio.Data.Models;

using UI.Android;

namespace Selbevio.UI.Android.Adapters {

	public class NewReleasesListAdapter : BaseListModelAdapter<Album, GridListItemView> {

		public NewReleasesListAdapter (Context context, ListModel<Album> list): base (context, list) {
		}

		protected override GridListItemView CreateView (Album model,
		                                                View.IOnClickListener activated_listener,
		                                                View.IOnClickListener action_activated_listener) {
			var view = new GridListItemView (this.Context, activated_listener, action_activated_listener);
			return view;
		}

		protected override void PopulateView (Album model, GridListItemView view) {
			view.PopulateImageAndSource (model, null);
			// Length is narrowed from long to int before formatting the count text.
			view.SetText (model.Name,
			              model.ArtistName,
			              Selbevio.Localization.SelbevioCatalog.GetSongCountString ((int)model.Length));
		}
	}

}
