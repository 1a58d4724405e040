// Stand-in for the music service: search over the catalogue by name, an artist's albums and top tracks, and each user's collection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServiceStandIn
{
	public partial class MusicServer
	{
		// Per user key, the keys of the tracks in the collection, in the order added.
		readonly Dictionary<string, List<string>> collections = new Dictionary<string, List<string>> ();
		// The signed-in user of the request being handled (set by Serve), for the collection state
		// that ToJson writes.
		Account caller;

		List<string> CollectionOf (Account user)
		{
			List<string> keys;
			if (!collections.TryGetValue (user.Key, out keys))
				collections [user.Key] = keys = new List<string> ();
			return keys;
		}

		partial void CountSongs (Account who, ref int songs)
		{
			songs = CollectionOf (who).Count;
		}

		IEnumerable<TrackItem> TracksOf (object item)
		{
			var artist = item as ArtistItem;
			var playlist = item as PlaylistItem;
			if (item is TrackItem)
				return new [] { (TrackItem)item };
			if (item is AlbumItem)
				return ((AlbumItem)item).Tracks;
			if (artist != null)
				return Data.Albums.SelectMany (a => a.Tracks).Where (t => t.Artist == artist.Key);
			if (playlist != null)
				return playlist.Tracks.Select (k => Find<TrackItem> (k)).Where (t => t != null);
			return new TrackItem [0];
		}

		// An item is in the caller's collection when all its tracks are.
		bool InCollection (object item)
		{
			var tracks = TracksOf (item).ToList ();
			var keys = caller == null ? null : CollectionOf (caller);
			return keys != null && tracks.Count > 0 && tracks.All (t => keys.Contains (t.Key));
		}

		IEnumerable<object> Matches (string type, string query)
		{
			Func<string, bool> hit = name => name != null && name.IndexOf (query, StringComparison.OrdinalIgnoreCase) >= 0;
			switch (type) {
			case "artist":
				return Data.Artists.Where (a => hit (a.Name));
			case "album":
				return Data.Albums.Where (a => hit (a.Name));
			case "track":
				return Data.Albums.SelectMany (a => a.Tracks).Where (t => hit (t.Name));
			case "playlist":
				return Data.Playlists.Where (p => hit (p.Name));
			case "user":
				return Data.Users.Where (u => hit (u.Name) || hit (u.Username));
			}
			throw new ApiError ("BadRequest", "No such type: " + type);
		}

		// For each type asked ("types", comma-separated), the number of items whose name holds the
		// query and a page of them ("offset", "count").
		[Api]
		object Search (Request r)
		{
			r.NeedUser ();
			var query = r.Need ("query").Trim ();
			int offset = r.Int ("offset"), count = r.Int ("count", 3);
			return r.Need ("types").Split (',').Select (type => {
				var all = Matches (type.Trim ().ToLowerInvariant (), query).ToList ();
				return new { type, count = all.Count, items = all.Skip (offset).Take (count).Select (i => ToJson (i)).ToList () };
			}).ToList ();
		}

		// The artist's albums, newest first, with their tracks (the artist page counts them).
		[Api]
		object GetArtistAlbums (Request r)
		{
			r.NeedUser ();
			var artist = Need<ArtistItem> (r.Need ("key"));
			return new { albums = Data.Albums.Where (a => a.Artist == artist.Key).OrderByDescending (a => a.Released, StringComparer.Ordinal).Select (a => ToJson (a, true)).ToList () };
		}

		// The artist's tracks, the most played first ("offset", "count"), and how many there are.
		[Api]
		object GetArtistTopTracks (Request r)
		{
			r.NeedUser ();
			var tracks = TracksOf (Need<ArtistItem> (r.Need ("key"))).OrderByDescending (t => Plays.Count (p => p.Track == t.Key)).ToList ();
			int count = r.Int ("count");
			return new { total = tracks.Count, tracks = tracks.Skip (r.Int ("offset")).Take (count > 0 ? count : Int32.MaxValue).Select (t => ToJson (t)).ToList () };
		}

		// Adding an artist, album or playlist adds its tracks; the answer is the item.
		[Api]
		object AddToCollection (Request r)
		{
			var user = r.NeedUser ();
			var item = Need<object> (r.Need ("key"));
			var keys = CollectionOf (user);
			var added = TracksOf (item).Select (t => t.Key).Where (k => !keys.Contains (k)).ToList ();
			if (!TracksOf (item).Any ())
				throw new ApiError ("BadRequest", "Nothing to add");
			keys.AddRange (added);
			if (added.Count > 0)
				Record (user, "collection", item);
			return ToJson (item);
		}

		[Api]
		object RemoveFromCollection (Request r)
		{
			var user = r.NeedUser ();
			var item = Need<object> (r.Need ("key"));
			var tracks = TracksOf (item).Select (t => t.Key).ToList ();
			CollectionOf (user).RemoveAll (tracks.Contains);
			return ToJson (item);
		}

		// The track at "index" (or the first of "trackKey") leaves the owner's playlist.
		[Api]
		object RemoveTrackFromPlaylist (Request r)
		{
			var user = r.NeedUser ();
			var playlist = Need<PlaylistItem> (r.Need ("playlistKey"));
			var key = r.Need ("trackKey");
			int index = r.Int ("index", -1);
			if (playlist.Owner != user.Key)
				throw new ApiError ("NotAllowed", "You can't change this playlist.");
			if (index >= 0 && index < playlist.Tracks.Count && playlist.Tracks [index] == key)
				playlist.Tracks.RemoveAt (index);
			else if (!playlist.Tracks.Remove (key))
				throw new ApiError ("NotFound", "The track is not in this playlist.");
			return ToJson (playlist);
		}

		// A user's collection ("userKey", the signed-in user by default): its artists by name, with
		// the albums and tracks, of one album artist ("artistKey") if given.
		[Api]
		object GetCollection (Request r)
		{
			var me = r.NeedUser ();
			var user = r.Str ("userKey") == null ? me : Need<Account> (r.Str ("userKey"));
			var artist = r.Str ("artistKey");
			var tracks = CollectionOf (user).Select (k => Find<TrackItem> (k)).Where (t => t != null && (artist == null || t.Album.Artist == artist)).ToList ();
			var albums = tracks.Select (t => t.Album).Distinct ().ToList ();
			var artists = albums.GroupBy (a => a.Artist).Select (g => Find<ArtistItem> (g.Key)).Where (a => a != null).OrderBy (a => a.Name, StringComparer.OrdinalIgnoreCase).Select (a => new {
				type = "artist", key = a.Key, name = a.Name, albumCount = albums.Count (x => x.Artist == a.Key), canStream = true, inCollection = InCollection (a), icon = ImageUrl (a.Key), url = BaseUrl + a.Key
			});
			return new { artists = artists.ToList (), albums = albums.Select (a => ToJson (a)).ToList (), tracks = tracks.Select (t => ToJson (t)).ToList () };
		}
	}
}
