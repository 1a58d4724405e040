/*
 * Grid variant of the top-charts adapter. Every item gets a GridListItemView, and only Album
 * models are filled in with image, name, artist and song count.
 */
using Android.Content;

using UI.Android;

using Selbevio.Data;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Android.Views;

namespace UI.Android.Adapters
{
    public class TopChartsGridAdapter : TopChartsListAdapter
    {
        public TopChartsGridAdapter(Context context, Selbevio.Data.Models.ListModel<ObjectModel> list) : base(context, list)
        {
        }

        protected override ListItemView CreateView(ObjectModel model, View.IOnClickListener activated_listener, View.IOnClickListener action_activated_listener)
        {
            GridListItemView grid_view = new GridListItemView(Context, activated_listener, action_activated_listener);

            return grid_view;
        }

        protected override void PopulateView(ObjectModel model, ListItemView view)
        {
            Album album;

            // Models that are not albums leave the view unpopulated.
            if ((album = model as Album) == null)
            {
                return;
            }

            (view as GridListItemView).PopulateImageAndSource(model as Source);

            // The album's Length is cast to int for the song count text.
            view.SetText(album.Name, album.ArtistName, Selbevio.Localization.SelbevioCatalog.GetSongCountString((int)album.Length));
        }
    }
}
