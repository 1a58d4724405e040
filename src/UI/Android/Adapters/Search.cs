/*
 * Turns search results into ListItemView rows. SearchResultListAdapter shows one list model of
 * mixed objects. SearchResultsAdapter shows results in sections ordered by its type list, and a
 * SplitSearchResult supplies each type's items, total count, header title and "more results"
 * strings. Both adapters choose row text by testing the model against Artist, Album, Track,
 * Playlist and User in that order, with the plain name as fallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Android.Content;
using Android.Views;
using Android.Widget;

using Hyena;

using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.UI.Android;
using Selbevio.Localization;
using Catalog = Vernacular.Catalog;

namespace Selbevio.UI.Android.Adapters
{
    public class SearchResultListAdapter : BaseListModelAdapter<ObjectModel, ListItemView>
    {
        public SearchResultListAdapter (Context context, ListModel<ObjectModel> results, string type)
            : base (context, results)
        {}

        protected override void PopulateView (ObjectModel model, ListItemView view)
        {
            Source source = null;
            string name = null;
            string artist = null;
            string subtitle = null;
            Uri uri = null;

            // source stays null for models that are not a Source, and it is passed to the row
            // whichever branch runs.
            source = model as Source;
            var artist_model = model as Artist;
            if (artist_model != null) {
                name = artist_model.Name;
                // An artist row shows the album count as its second line and has no image.
                artist = SelbevioCatalog.GetAlbumCountString ((int)artist_model.AlbumCount);
                uri = null;
            } else {
                var album = model as Album;
                if(album != null) {
                    name = album.Name;
                    artist = album.ArtistName;
                    // The subtitle joins the release date and song count. For example, a release
                    // on 5 March 2012 with Length 12 gives "Mar 5, 2012 - " followed by the
                    // catalog text for 12 songs; the month abbreviation depends on the current
                    // culture.
                    subtitle = Catalog.Format ("{0} - {1}", 
                                                        album.ReleaseDate.ToString ("MMM d, yyyy"), 
                                                        SelbevioCatalog.GetSongCountString ((int)album.Length));
                    uri = model.IconUri;
                } else {
                    var track = model as Track;
                    if(track != null) {
                        name = track.Name;
                        artist = Catalog.Format("{0} - {1}", track.ArtistName, track.AlbumName);
                        // A track row shows "artist - album" as its second line and has no image.
                        uri = null;
                    } else {
                        var playlist = model as Playlist;
                        if(playlist != null) {
                            name = playlist.Name;
                            // A playlist row shows its creator text as the second line and its
                            // song count as the subtitle.
                            artist = SelbevioCatalog.GetPlaylistCreatorString(playlist);
                            subtitle = SelbevioCatalog.GetSongCountString((int)playlist.Length);
                            uri = model.IconUri;
                        } else {
                            var user = model as User;
                            if(user != null) {
                                name = user.Name;
                                artist = user.Location;
                                uri = model.IconUri;
                            } else {
                                // Any other model shows only its name and icon.
                                name = model.Name;
                                uri = model.IconUri;
                            }
                        }
                    }
                }
                
            }

            view.SetImageUri (uri);
            view.SetSource(source, null);
            view.SetText(name, artist, subtitle);
        }

        protected override ListItemView CreateView (ObjectModel model, View.IOnClickListener activated_listener, View.IOnClickListener action_activated_listener)
        {
            return new ListItemView (Context, activated_listener, action_activated_listener);
        }
    }

    public class SearchResultsAdapter : MultiTypeListAdapter<Type>
    {
        /// <summary>
        /// Holds the grouped results. Each type in the type list is looked up in its Groups and
        /// Counts.
        /// </summary>
        private SplitSearchResult results;

        public SearchResultsAdapter (Context context, IList<Type> types, SplitSearchResult results)
            :base (context, types)
        {
            this.results = results;
            // This runs only after results is assigned, because the Get*ForType overrides below
            // read it.
            SetupDisplayedResults ();
        }

        /// <summary>
        /// Chooses row text per type in the same way as SearchResultListAdapter.PopulateView.
        /// </summary>
        protected override void PopulateView (ObjectModel model, ListItemView view)
        {
            Source source = null;
            string name = null;
            string artist = null;
            string subtitle = null;
            Uri uri = null;

            source = model as Source;
            Artist artist_model = model as Artist;
            if (artist_model != null) {
                name = artist_model.Name;
                artist = SelbevioCatalog.GetAlbumCountString ((int)artist_model.AlbumCount);
                uri = null;
            } else {
                var album = model as Album;
                if(album != null) {
                    name = album.Name;
                    artist = album.ArtistName;
                    subtitle = Catalog.Format ("{0} - {1}", 
                                                        album.ReleaseDate.ToString ("MMM d, yyyy"), 
                                                        SelbevioCatalog.GetSongCountString ((int)album.Length));
                    uri = model.IconUri;
                } else {
                    var track = model as Track;
                    if(track != null) {
                        name = track.Name;
                        artist = Catalog.Format("{0} - {1}", track.ArtistName, track.AlbumName);
                        uri = null;
                    } else {
                        var playlist = model as Playlist;
                        if(playlist != null) {
                            name = playlist.Name;
                            artist = SelbevioCatalog.GetPlaylistCreatorString(playlist);
                            subtitle = SelbevioCatalog.GetSongCountString((int)playlist.Length);
                            uri = model.IconUri;
                        } else {
                            var user = model as User;
                            if(user != null) {
                                name = user.Name;
                                artist = user.Location;
                                uri = model.IconUri;
                            } else {
                                name = model.Name;
                                uri = model.IconUri;
                            }
                        }
                    }
                }
                
            }
            view.SetImageUri (uri);
            view.SetSource(source, null);
            view.SetText(name, artist, subtitle);
        }

        protected override void GetMoreResultsStrings (Type type, long count, out string title, out string description)
        {
            title = SelbevioCatalog.GetShowMoreResultsTitle (type);
            // The count is narrowed to int to build the description text.
            description = SelbevioCatalog.GetShowMoreResultsDescription (type, (int)count);
        }

        protected override ListModel<ObjectModel> GetListModelForType (Type type)
        {
            return results.Groups [type];
        }

        /// <summary>
        /// Returns the reported count, while GetSizeForType counts the items actually held in the
        /// group, so the two can differ.
        /// </summary>
        protected override long GetCountForType (Type type)
        {
            return results.Counts [type];
        }

        protected override long GetSizeForType (Type type)
        {
            var model = GetListModelForType (type);
            // A group with no list model counts as zero items.
            return model != null ? model.Count : 0;
        }

        protected override string GetHeaderTitle (Type type)
        {
            // Gives a header title for each known result type. Any other type gets null.
            if (type == typeof (Artist)) {
                return Catalog.GetString ("Artists");
            } else if (type == typeof (Album)) {
                return Catalog.GetString ("Albums");
            } else if (type == typeof (Track)) {
                return Catalog.GetString ("Songs");
            } else if (type == typeof (Playlist)) {
                return Catalog.GetString ("Playlists");
            } else if (type == typeof (User)) {
                return Catalog.GetString ("People");
            } else {
                return null;
            }
        }
    }
}
