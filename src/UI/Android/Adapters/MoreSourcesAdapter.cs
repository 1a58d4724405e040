/*
 * Binds each Source in a list model to a ListItemView row. The title is the source name and the
 * image is the source icon. The second line is the artist for an album, "artist - album" for a
 * track, and null for anything else.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Widget;

using Hyena;

using Selbevio;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.Localization;
using Selbevio.UI.Android;

namespace Selbevio.UI.Android.Adapters
{
    public class MoreSourcesAdapter : BaseListModelAdapter<Source, ListItemView>
    {
        public MoreSourcesAdapter (Context context, ListModel<Source> results)
            : base (context, results)
        {}

        protected override void PopulateView (Source model, ListItemView view)
        {
            var album = model as Album;
            var track = model as Track;

            string name = model.Name;
            string artist = null;
            Uri uri = model.IconUri;
            if(album != null) {
                artist = album.ArtistName;
            } else if(track != null) {
                artist = String.Format ("{0} - {1}", track.ArtistName, track.AlbumName);
            }

            view.SetText(name, artist);
            view.SetImageUri (uri);
        }

        /// <summary>
        /// Each row is built with the two click listeners supplied by the base adapter. The model
        /// is not used to build the view.
        /// </summary>
        protected override ListItemView CreateView (Source model, View.IOnClickListener activated_listener, View.IOnClickListener action_activated_listener)
        {
            return new ListItemView (Context, activated_listener, action_activated_listener);
        }
    }
}
