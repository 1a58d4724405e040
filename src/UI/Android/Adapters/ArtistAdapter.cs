/*
 * Lists an artist's albums and tracks in two sections, albums first, by supplying the per-type
 * data that MultiTypeListAdapter asks for. Each section shows at most three entries from its
 * ListModel, plus a show-more row when the model holds more. Album rows show the name, the artist,
 * and a line with release date and song count; track rows show the name, artist and album name.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Widget;

using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.Localization;

namespace Selbevio.UI.Android.Adapters
{
    public class ArtistAdapter : MultiTypeListAdapter<Type>
    {
        private ListModel<Album> albums;
        private ListModel<Track> tracks;

        private long track_count;

        public ArtistAdapter (Context context, ListModel<Album> albums, ListModel<Track> tracks, long trackCount)
            : base (context, new [] { typeof (Album), typeof (Track) })
        {
            this.albums = albums;
            this.tracks = tracks;

            track_count = trackCount;

            // Must run after the fields are set, because it calls GetCountForType and
            // GetSizeForType, which read albums and tracks. The base constructor runs before these
            // assignments and so cannot build the sections.
            SetupDisplayedResults ();
        }

        protected override void PopulateView (ObjectModel model, ListItemView view)
        {
            var album = model as Album;
            var track = model as Track;
            string title = null; string desc = null; string desc2 = null;
            var src = model as Source;

            if (album != null) {
                title = album.Name;
                desc = album.ArtistName;
                // The release date is formatted as abbreviated month, day and four-digit year,
                // then joined to the song-count text with " - ".
                desc2 = Vernacular.Catalog.Format ("{0} - {1}", album.ReleaseDate.ToString ("MMM d, yyyy"), SelbevioCatalog.GetSongCountString (album.Tracks.Count));
            } else if (track != null) {
                title = track.Name;
                desc = track.ArtistName;
                desc2 = track.AlbumName;
            } else {
                title = model.Name;
            }

            view.SetImageUri (model.IconUri);
            view.SetSource (src);
            view.SetText (title, desc, desc2);
        }

        protected override void GetMoreResultsStrings (Type type, long count, out string title, out string description)
        {
            title = SelbevioCatalog.GetShowMoreResultsTitle (type);
            if (type == typeof (Album)) {
                description = SelbevioCatalog.GetAlbumCountString ((int)count);
            } else if (type == typeof (Track)) {
                // Album descriptions use the count passed in, which is the album model's size.
                // Track descriptions instead use the trackCount given to the constructor, which
                // can differ from the number of loaded tracks.
                description = SelbevioCatalog.GetSongCountString ((int)track_count);
            } else {
                description = null;
            }
        }

        protected override long GetCountForType (Type type)
        {
            // Count and size are the same here, so a More row appears exactly when a model holds
            // more than the three entries shown, and its Count is the model size.
            return GetSizeForType (type);
        }

        protected override long GetSizeForType (Type type)
        {
            if (type == typeof (Album)) {
                // A null model counts as empty, so its section is left out.
                return albums != null ? albums.Count : 0L;
            } else if (type == typeof (Track)) {
                return tracks != null ? tracks.Count : 0L;
            }
            return 0L;
        }

        protected override ListModel<ObjectModel> GetListModelForType (Type type)
        {
            var list = new ListModel<ObjectModel> ();
            for (int i = 0, n = (int)GetSizeForType (type); i < n; i++) {
                list.Add (GetObjectEntry (type, i));
            }
            return list;
        }

        protected override ObjectModel GetObjectEntry (Type type, int offset)
        {
            if (type == typeof (Album)) {
                return albums[offset];
            } else if (type == typeof (Track)) {
                return tracks[offset];
            }
            return null;
        }

        protected override string GetHeaderTitle (Type type)
        {
            if (type == typeof (Album)) {
                return Vernacular.Catalog.GetString ("Top Albums");
            } else if (type == typeof (Track)) {
                return Vernacular.Catalog.GetString ("Top Songs");
            }
            return null;
        }
    }
}
