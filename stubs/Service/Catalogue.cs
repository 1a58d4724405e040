// Stand-in for the music service: the catalogue read from catalogue.json, and how its items are written out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace ServiceStandIn
{
	public class ArtistItem
	{
		public string Key { get; set; }
		public string Name { get; set; }
	}

	public class TrackItem
	{
		public string Key { get; set; }
		public string Name { get; set; }
		public int Seconds { get; set; }
		public bool Streamable { get; set; } = true;
		public string Artist { get; set; }
		public AlbumItem Album { get; set; }
	}

	public class AlbumItem
	{
		public string Key { get; set; }
		public string Name { get; set; }
		public string Artist { get; set; }
		public string Released { get; set; }
		public bool Explicit { get; set; }
		public List<TrackItem> Tracks { get; set; } = new List<TrackItem> ();
	}

	public class PlaylistItem
	{
		public string Key { get; set; }
		public string Name { get; set; }
		public string Owner { get; set; }
		public List<string> Tracks { get; set; } = new List<string> ();
		public List<string> Collaborators { get; set; } = new List<string> ();
		public List<string> Subscribers { get; set; } = new List<string> ();
	}

	public class Account
	{
		public string Key { get; set; }
		public string Email { get; set; }
		public string Password { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Username { get; set; }
		public string Location { get; set; }
		public string Gender { get; set; }
		public string Birthdate { get; set; }
		[System.Text.Json.Serialization.JsonIgnore] public bool Subscribed { get; set; }
		public DateTime Joined { get; set; } = DateTime.UtcNow;
		public string Name { get { return (FirstName + " " + LastName).Trim (); } }
	}

	public class AppKey
	{
		public string Key { get; set; }
		public string Secret { get; set; }
		public string Name { get; set; }
	}

	public class Catalogue
	{
		public List<ArtistItem> Artists { get; set; } = new List<ArtistItem> ();
		public List<AlbumItem> Albums { get; set; } = new List<AlbumItem> ();
		public List<PlaylistItem> Playlists { get; set; } = new List<PlaylistItem> ();
		public List<Account> Users { get; set; } = new List<Account> ();
		public List<AppKey> AppKeys { get; set; } = new List<AppKey> ();
		public List<Release> Releases { get; set; } = new List<Release> ();
	}

	public partial class MusicServer
	{
		public Catalogue Data { get; private set; }
		readonly Dictionary<string, object> items = new Dictionary<string, object> ();

		void LoadCatalogue ()
		{
			using (var stream = typeof (MusicServer).Assembly.GetManifestResourceStream ("catalogue.json"))
				Data = JsonSerializer.Deserialize<Catalogue> (stream, json_options);
			foreach (var artist in Data.Artists)
				items [artist.Key] = artist;
			foreach (var album in Data.Albums) {
				items [album.Key] = album;
				foreach (var track in album.Tracks) {
					track.Album = album;
					track.Artist = track.Artist ?? album.Artist;
					items [track.Key] = track;
				}
			}
			foreach (var playlist in Data.Playlists)
				items [playlist.Key] = playlist;
			foreach (var user in Data.Users)
				items [user.Key] = user;
		}

		public T Find<T> (string key) where T : class
		{
			object item;
			return key != null && items.TryGetValue (key, out item) ? item as T : null;
		}

		protected T Need<T> (string key) where T : class
		{
			var item = Find<T> (key);
			if (item == null)
				throw new ApiError ("NotFound", "Nothing found for " + key);
			return item;
		}

		protected void AddItem (string key, object item)
		{
			items [key] = item;
		}

		string ArtistName (string key)
		{
			var artist = Find<ArtistItem> (key);
			return artist == null ? null : artist.Name;
		}

		string ImageUrl (string key)
		{
			return BaseUrl + "api/Image?key=" + key;
		}

		// The JSON of a catalogue item or user, as the client's model reader takes it; a source's
		// tracks only when asked.
		protected object ToJson (object item, bool withTracks = false)
		{
			var track = item as TrackItem;
			if (track != null)
				return new {
					type = "track", key = track.Key, name = track.Name, artist = ArtistName (track.Artist), artistKey = track.Artist,
					album = track.Album.Name, albumKey = track.Album.Key, albumArtist = ArtistName (track.Album.Artist),
					seconds = track.Seconds, canStream = track.Streamable, @explicit = track.Album.Explicit, inCollection = InCollection (track),
					icon = ImageUrl (track.Album.Key), url = BaseUrl + track.Key
				};
			var album = item as AlbumItem;
			if (album != null)
				return new {
					type = "album", key = album.Key, name = album.Name, artist = ArtistName (album.Artist), artistKey = album.Artist,
					released = album.Released, length = album.Tracks.Count, canStream = album.Tracks.Any (t => t.Streamable),
					@explicit = album.Explicit, icon = ImageUrl (album.Key), url = BaseUrl + album.Key,
					inCollection = InCollection (album), tracks = withTracks ? album.Tracks.Select (t => ToJson (t)).ToList () : null
				};
			var artist = item as ArtistItem;
			if (artist != null)
				return new {
					type = "artist", key = artist.Key, name = artist.Name, albumCount = Data.Albums.Count (a => a.Artist == artist.Key),
					canStream = true, inCollection = InCollection (artist), icon = ImageUrl (artist.Key), url = BaseUrl + artist.Key
				};
			var playlist = item as PlaylistItem;
			if (playlist != null) {
				var owner = Find<Account> (playlist.Owner);
				var tracks = playlist.Tracks.Select (k => Find<TrackItem> (k)).Where (t => t != null).ToList ();
				return new {
					type = "playlist", key = playlist.Key, name = playlist.Name, owner = owner == null ? null : owner.Name,
					ownerKey = playlist.Owner, length = tracks.Count, canStream = tracks.Any (t => t.Streamable),
					icon = ImageUrl (playlist.Key), url = BaseUrl + playlist.Key,
					inCollection = InCollection (playlist), tracks = withTracks ? tracks.Select (t => ToJson (t)).ToList () : null
				};
			}
			var user = item as Account;
			if (user != null)
				return new Dictionary<string, object> {
					{ "type", "user" }, { "key", user.Key }, { "name", user.Name }, { "username", user.Username },
					{ "location", user.Location }, { "gender", user.Gender }, { "subscription", user.Subscribed ? "Tier10" : "None" },
					{ "icon", ImageUrl (user.Key) }, { "url", BaseUrl + user.Key }
				};
			throw new ArgumentException ("not a catalogue item: " + item);
		}
	}
}
