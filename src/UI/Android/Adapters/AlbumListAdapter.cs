/*
 * Lists albums from a ListModel, one ListItemView per row, showing the album icon, the album name
 * over the artist name, and the album as the row's source.
 */
using Android.Content;
using Android.Views;
using Selbevio.Data;
using Selbevio.Data.Models;

namespace Selbevio.UI.Android.Adapters
{
	public class AlbumListAdapter : BaseListModelAdapter<Album, ListItemView>
	{
		public AlbumListAdapter (Context context, ListModel<Album> list) : base (context, list)
		{
		}

		protected override ListItemView CreateView (Album model, View.IOnClickListener activated_listener, View.IOnClickListener action_activated_listener)
		{
			// Rows get the adapter's shared click listeners.
			return new ListItemView (Context, activated_listener, action_activated_listener);
		}

		protected override void PopulateView (Album model, ListItemView view)
		{
			view.SetImageUri (model.IconUri);
			view.SetText (model.Name, model.ArtistName);
			view.SetSource (model, null);
		}
	}
}
