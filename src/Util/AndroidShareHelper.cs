/*
 * Builds plain-text share intents for a Source. GetShareIntent picks a builder by runtime type.
 * Every builder starts from GetSourceShareIntent's common extras and adds a type string plus an
 * artist or owner name. The extra keys are public, so code outside this class can read the extras
 * back.
 */
using Android.Content;


using Selbevio.Data;
using Selbevio.Net;

namespace Util
{
    public static class AndroidShareHelper
    {
        /// <summary>
        /// Keys for the custom extras; the standard subject and text extras are set as well.
        /// </summary>
        public const string EXTRA_THUMBNAIL_URI = "iconUri";
        public const string EXTRA_SHORT_URI = "shortUri";
        public const string EXTRA_TYPE = "type";
        public const string EXTRA_ARTIST = "artist";
        public const string EXTRA_OWNER = "owner";
        public const string EXTRA_TITLE = "title";

        public static Intent GetShareIntent(Source source)
        {
            // Types are tested in this order; any other Source gets only the common extras.
            if (source is Album)
            {
                return GetAlbumShareIntent(source as Album);
            }
            else if (source is Artist)
            {
                return GetArtistShareIntent(source as Artist);
            }
            else if (source is Track)
            {
                return GetTrackShareIntent(source as Track);
            }
            else if (source is Playlist)
            {
                return GetPlaylistShareIntent(source as Playlist);
            }

            return GetSourceShareIntent(source);
        }

        private static Intent GetAlbumShareIntent(Album album)
        {
            Intent intent = GetSourceShareIntent(album);

            intent.PutExtra(EXTRA_TYPE, "album");
            intent.PutExtra(EXTRA_ARTIST, album.ArtistName);

            return intent;
        }

        private static Intent GetArtistShareIntent(Artist artist)
        {
            Intent intent = GetSourceShareIntent(artist);

            // The type value here is the EXTRA_ARTIST constant, whose value is "artist".
            intent.PutExtra(EXTRA_TYPE, EXTRA_ARTIST);
            intent.PutExtra(EXTRA_ARTIST, artist.ArtistName);

            return intent;
        }

        private static Intent GetTrackShareIntent(Track track)
        {
            Intent intent = GetSourceShareIntent(track);

            intent.PutExtra(EXTRA_TYPE, "track");
            intent.PutExtra(EXTRA_ARTIST, track.ArtistName);

            return intent;
        }

        private static Intent GetPlaylistShareIntent(Playlist playlist)
        {
            Intent intent = GetSourceShareIntent(playlist);

            intent.PutExtra(EXTRA_TYPE, "playlist");
            intent.PutExtra(EXTRA_OWNER, playlist.OwnerName);

            return intent;
        }

        private static Intent GetSourceShareIntent(Source source)
        {
            // ActionSend with text/plain makes this a generic text share. ClearWhenTaskReset
            // removes the launched activity from the task when the task is reset.
            Intent intent = new Intent(Intent.ActionSend);

            intent.SetType("text/plain");
            intent.AddFlags(ActivityFlags.ClearWhenTaskReset);

            intent.PutExtra(EXTRA_THUMBNAIL_URI, source.BaseIconUri.ToString());
            intent.PutExtra(EXTRA_SHORT_URI, source.ShortUri.ToString());
            intent.PutExtra(EXTRA_TITLE, source.Name);

            // Subject and text carry the name and short link for apps that read only the standard
            // extras.
            intent.PutExtra(Intent.ExtraSubject, source.Name);
            intent.PutExtra(Intent.ExtraText, source.ShortUri.ToString());

            return intent;
        }
    }
}
