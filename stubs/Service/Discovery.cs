// Stand-in for the music service: playlists (groups, create, add a track), the plays clients report, and what is computed from them (new releases, top charts, heavy rotation, recommendations, more sources).
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServiceStandIn
{
	public class PlayRecord
	{
		public string User { get; set; }
		public string Track { get; set; }
		public string Source { get; set; }
		public DateTime At { get; set; }
	}

	public partial class MusicServer
	{
		int playlist_serial;

		// Every play a client reported; a test may add its own.
		public List<PlayRecord> Plays { get; } = new List<PlayRecord> ();

		IEnumerable<TrackItem> AllTracks {
			get { return Data.Albums.SelectMany (a => a.Tracks); }
		}

		// The user named by "userKey", or the signed-in one.
		Account DiscoveryUser (Request r)
		{
			var me = r.NeedUser ();
			return r.Str ("userKey") == null ? me : Need<Account> (r.Str ("userKey"));
		}

		object DiscoveryPage (Request r, IEnumerable<object> items, Func<object, object> json = null)
		{
			int count = r.Int ("count");
			return new { items = items.Skip (r.Int ("offset")).Take (count > 0 ? count : Int32.MaxValue).Select (json ?? (i => ToJson (i))).ToList () };
		}

		// A play of a track, from the album or playlist it was played in (its album if none is given).
		[Api]
		object ReportPlay (Request r)
		{
			var user = r.NeedUser ();
			var track = Need<TrackItem> (r.Need ("trackKey"));
			var source = r.Str ("sourceKey");
			Plays.Add (new PlayRecord { User = user.Key, Track = track.Key, Source = Find<object> (source) == null ? track.Album.Key : source, At = DateTime.UtcNow });
			return true;
		}

		[Api]
		object GetPlaylistGroups (Request r)
		{
			var user = DiscoveryUser (r);
			Func<Func<PlaylistItem, bool>, object> group = pick => Data.Playlists.Where (pick).Select (p => ToJson (p)).ToList ();
			return new {
				user = ToJson (user),
				owned = group (p => p.Owner == user.Key),
				collaborating = group (p => p.Collaborators.Contains (user.Key)),
				subscribed = group (p => p.Subscribers.Contains (user.Key))
			};
		}

		[Api]
		object CreatePlaylist (Request r)
		{
			var user = r.NeedUser ();
			var name = r.Need ("name").Trim ();
			if (name.Length == 0 || name == "." || name == "..")
				throw new ApiError ("InvalidName", "Invalid playlist name");
			var track = r.Str ("trackKey") == null ? null : Need<TrackItem> (r.Str ("trackKey"));
			var playlist = new PlaylistItem { Key = "p" + (60000 + ++playlist_serial), Name = name, Owner = user.Key };
			if (track != null)
				playlist.Tracks.Add (track.Key);
			Data.Playlists.Add (playlist);
			AddItem (playlist.Key, playlist);
			if (track != null)
				Record (user, "playlist", playlist);
			return ToJson (playlist);
		}

		[Api]
		object AddTrackToPlaylist (Request r)
		{
			var user = r.NeedUser ();
			var playlist = Need<PlaylistItem> (r.Need ("playlistKey"));
			var track = Need<TrackItem> (r.Need ("trackKey"));
			if (playlist.Owner != user.Key && !playlist.Collaborators.Contains (user.Key))
				throw new ApiError ("NotAllowed", "You can't change this playlist.");
			playlist.Tracks.Add (track.Key);
			Record (user, "playlist", playlist);
			return ToJson (playlist);
		}

		[Api]
		object GetNewReleases (Request r)
		{
			r.NeedUser ();
			return DiscoveryPage (r, Data.Albums.OrderByDescending (a => a.Released, StringComparer.Ordinal));
		}

		// Charts count every user's recorded plays. Until the playback issue reports plays, most
		// items have none: those keep the catalogue's order, after the played ones (the sort is stable).
		[Api]
		object GetTopCharts (Request r)
		{
			r.NeedUser ();
			var counts = Plays.GroupBy (p => p.Track).ToDictionary (g => g.Key, g => g.Count ());
			Func<IEnumerable<TrackItem>, int> plays = tracks => tracks.Sum (t => counts.ContainsKey (t.Key) ? counts [t.Key] : 0);
			switch (r.Str ("type", "album")) {
			case "artist":
				return DiscoveryPage (r, Data.Artists.OrderByDescending (a => plays (AllTracks.Where (t => t.Artist == a.Key))));
			case "track":
				return DiscoveryPage (r, AllTracks.OrderByDescending (t => plays (new [] { t })));
			case "playlist":
				return DiscoveryPage (r, Data.Playlists.OrderByDescending (p => Plays.Count (x => x.Source == p.Key)));
			}
			return DiscoveryPage (r, Data.Albums.OrderByDescending (a => plays (a.Tracks)));
		}

		// The albums and playlists a user played from in the last days, most played first.
		[Api]
		object GetHeavyRotation (Request r)
		{
			var user = DiscoveryUser (r);
			var since = DateTime.UtcNow.AddDays (-r.Int ("days", 7));
			return DiscoveryPage (r, Plays.Where (p => p.User == user.Key && p.At >= since).GroupBy (p => p.Source)
				.OrderByDescending (g => g.Count ()).Select (g => Find<object> (g.Key)).Where (i => i is AlbumItem || i is PlaylistItem));
		}

		// Two artists are alike when a playlist or an album holds tracks of both. A user's artists
		// are those they played or put in their playlists, most first; each album they have not
		// played, by an artist alike to one of theirs, is recommended as similar to that one. A
		// user with no artists yet gets the unplayed albums in chart order, as popular ones.
		[Api]
		object GetRecommendations (Request r)
		{
			var user = DiscoveryUser (r);
			var played = Plays.Where (p => p.User == user.Key).Select (p => p.Track).ToList ();
			var mine = played.Concat (Data.Playlists.Where (p => p.Owner == user.Key || p.Collaborators.Contains (user.Key)).SelectMany (p => p.Tracks))
				.Select (k => Find<TrackItem> (k)).Where (t => t != null).GroupBy (t => t.Artist).OrderByDescending (g => g.Count ()).Select (g => g.Key).ToList ();
			var together = Data.Playlists.Select (p => p.Tracks.Select (k => Find<TrackItem> (k)).Where (t => t != null).Select (t => t.Artist).ToList ())
				.Concat (Data.Albums.Select (a => a.Tracks.Select (t => t.Artist).Append (a.Artist).ToList ())).ToList ();
			var counts = Plays.GroupBy (p => p.Track).ToDictionary (g => g.Key, g => g.Count ());
			var items = new List<object> ();
			foreach (var album in Data.Albums.Where (a => !a.Tracks.Any (t => played.Contains (t.Key))).OrderByDescending (a => a.Tracks.Sum (t => counts.ContainsKey (t.Key) ? counts [t.Key] : 0))) {
				var like = mine.FirstOrDefault (m => m != album.Artist && together.Any (g => g.Contains (m) && g.Contains (album.Artist)));
				if (like != null || mine.Count == 0)
					items.Add (new { album = ToJson (album), similarTo = like == null ? null : ToJson (Find<ArtistItem> (like)) });
			}
			return DiscoveryPage (r, items, i => i);
		}

		// The other sources that hold an item's tracks: albums and playlists, the item itself left out.
		[Api]
		object GetMoreSources (Request r)
		{
			r.NeedUser ();
			var item = Need<object> (r.Need ("key"));
			var type = r.Str ("type");
			var kind = item is TrackItem ? "track" : item is AlbumItem ? "album" : item is ArtistItem ? "artist" : item is PlaylistItem ? "playlist" : null;
			if (kind == null || (type != null && !String.Equals (type, kind, StringComparison.OrdinalIgnoreCase)))
				throw new ApiError ("NotFound", "No " + type + " " + r.Str ("key"));
			var keys = (item is TrackItem ? new [] { (TrackItem)item } : item is AlbumItem ? ((AlbumItem)item).Tracks
				: item is ArtistItem ? AllTracks.Where (t => t.Artist == ((ArtistItem)item).Key)
				: ((PlaylistItem)item).Tracks.Select (k => Find<TrackItem> (k)).Where (t => t != null)).Select (t => t.Key).ToList ();
			return DiscoveryPage (r, Data.Albums.Where (a => a != item && a.Tracks.Any (t => keys.Contains (t.Key))).Cast<object> ()
				.Concat (Data.Playlists.Where (p => p != item && p.Tracks.Any (keys.Contains))));
		}
	}
}
