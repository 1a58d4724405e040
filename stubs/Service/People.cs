// Stand-in for the music service: people (follows, profiles), the activity feed from what users did, and history from the reported plays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServiceStandIn
{
	// Something a user did that the feed shows: "follow" (Person), "collection" (Item: what was
	// added), "playlist" (Item: the playlist added to).
	public class Happening
	{
		public Account Who { get; set; }
		public string Kind { get; set; }
		public object Item { get; set; }
		public Account Person { get; set; }
		public DateTime Date { get; set; }
	}

	public partial class MusicServer
	{
		public List<Happening> Happenings { get; } = new List<Happening> ();
		readonly List<(Account From, Account To)> follows = new List<(Account From, Account To)> ();

		// The other areas call this when a user adds to a collection or a playlist, so that the feed shows it.
		public void Record (Account who, string kind, object item = null, Account person = null)
		{
			lock (sync)
				Happenings.Add (new Happening { Who = who, Kind = kind, Item = item, Person = person, Date = DateTime.UtcNow });
		}

		// The songs in a user's collection, counted by the collection's area.
		partial void CountSongs (Account who, ref int songs);

		Account UserOf (Request r)
		{
			var key = r.Str ("key");
			return String.IsNullOrEmpty (key) ? r.NeedUser () : Need<Account> (key);
		}

		IEnumerable<Account> Following (Account user)
		{
			return follows.Where (f => f.From == user).Select (f => f.To);
		}

		IEnumerable<Account> Followers (Account user)
		{
			return follows.Where (f => f.To == user).Select (f => f.From);
		}

		[Api]
		object GetUserProfile (Request r)
		{
			var me = r.NeedUser ();
			var user = UserOf (r);
			int songs = 0;
			CountSongs (user, ref songs);
			var json = (Dictionary<string, object>)ToJson (user);
			json ["songs"] = songs;
			json ["playlists"] = Data.Playlists.Count (p => p.Owner == user.Key || p.Collaborators.Contains (user.Key) || p.Subscribers.Contains (user.Key));
			json ["followers"] = Followers (user).Count ();
			json ["following"] = Following (user).Count ();
			json ["followsYou"] = follows.Contains ((user, me));
			json ["followed"] = follows.Contains ((me, user));
			return json;
		}

		[Api]
		object Follow (Request r)
		{
			var me = r.NeedUser ();
			var user = Need<Account> (r.Need ("key"));
			if (user == me)
				throw new ApiError ("BadRequest", "You can't follow yourself.");
			if (!follows.Contains ((me, user))) {
				follows.Add ((me, user));
				Record (me, "follow", person: user);
				Write (me.Email + " follows " + user.Email);
			}
			return GetUserProfile (r);
		}

		[Api]
		object Unfollow (Request r)
		{
			follows.Remove ((r.NeedUser (), Need<Account> (r.Need ("key"))));
			return GetUserProfile (r);
		}

		// list: "followers" or "following".
		[Api]
		object GetPeople (Request r)
		{
			var user = UserOf (r);
			var people = r.Str ("list") == "following" ? Following (user) : Followers (user);
			return new { user = ToJson (user), users = people.Select (u => ToJson (u)).ToList () };
		}

		// The sources the user played from lately (the plays of ReportPlay), the latest first.
		[Api]
		object GetHistory (Request r)
		{
			var user = UserOf (r);
			var keys = Plays.Where (p => p.User == user.Key).Select (p => p.Source).Reverse ().Distinct ().Take (r.Int ("count", 50));
			return new { user = ToJson (user), items = keys.Select (k => ToJson (Find<object> (k))).ToList () };
		}

		// A page of the feed: what the user and (network) those the user follows did, and who followed
		// the user, the latest first; a user's additions in a row, and follows in a row, make one
		// update. No updates at the offset: the end.
		[Api]
		object GetActivityStream (Request r)
		{
			var user = UserOf (r);
			var people = new HashSet<Account> { user };
			if (r.Bool ("network", true))
				people.UnionWith (Following (user));
			var all = Happenings.Where (h => people.Contains (h.Who) || h.Person == user)
				.Concat (Data.Users.Where (people.Contains).Select (u => new Happening { Who = u, Kind = "join", Date = u.Joined }))
				.OrderByDescending (h => h.Date);
			var groups = new List<List<Happening>> ();
			foreach (var h in all) {
				var last = groups.LastOrDefault ();
				if (last != null && last [0].Who == h.Who && last [0].Kind == h.Kind && (h.Kind == "follow" || h.Kind == "collection"))
					last.Add (h);
				else
					groups.Add (new List<Happening> { h });
			}
			var page = groups.Skip (r.Int ("offset")).Take (r.Int ("count", 20)).Select (UpdateJson).ToList ();
			return new { user = ToJson (user), updates = page.Count == 0 ? null : page };
		}

		object UpdateJson (List<Happening> group)
		{
			var h = group [0];
			var json = new Dictionary<string, object> { { "owner", ToJson (h.Who) }, { "date", h.Date.ToString ("o") } };
			string type = "UserJoined";
			switch (h.Kind) {
			case "follow":
				type = "UserFollowed";
				json ["people"] = group.Select (g => g.Person).Distinct ().Select (p => ToJson (p)).ToList ();
				break;
			case "collection":
				type = "AddTrackToCollection";
				json ["albums"] = group.SelectMany (g => TracksOf (g.Item)).Select (t => t.Album).Distinct ().Select (a => ToJson (a)).ToList ();
				break;
			case "playlist":
				type = "AddTrackToPlaylist";
				var playlist = (PlaylistItem)h.Item;
				json ["playlist"] = ToJson (playlist);
				json ["playlistOwner"] = ToJson (Find<Account> (playlist.Owner) ?? h.Who);
				break;
			}
			json ["type"] = type;
			return json;
		}
	}
}
