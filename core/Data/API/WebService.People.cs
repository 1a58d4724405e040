/*
 * Calls about people: profiles, following, follower lists, history and the activity feed, each
 * answer read through ModelReader. ReadProfile reads a profile with its counts and follow flags.
 * ReadList wraps a named array in a UserList tagged with the answer's user. ReadUpdate picks an
 * Update subclass by the type name and fills the fields that every update shares.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Selbevio.Data.Models;
using Selbevio.Data.Updates;
using Selbevio.Net;

namespace Selbevio.Data.API
{
	public class UserProfile
	{
		public User User { get; set; }
		public long Songs { get; set; }
		public long Playlists { get; set; }
		public long Followers { get; set; }
		public long Following { get; set; }
		public bool FollowsYou { get; set; }
		public bool Followed { get; set; }
	}

	// A list about one user (whose followers, whose history).
	public class UserList<T> : ListModel<T>
	{
		/// <summary>
		/// The user the list is about, read from the answer's "user".
		/// </summary>
		public User User { get; set; }
	}

	public partial class WebService
	{
		// A null key means the signed-in user.
		public void GetUserProfile (string userKey, Action<SelbevioResult<UserProfile>> done)
		{
			Call ("GetUserProfile", new { key = userKey }, ReadProfile, done);
		}

		public void Follow (string userKey, bool follow, Action<SelbevioResult<UserProfile>> done)
		{
			// Following and unfollowing both answer with the updated profile.
			Call (follow ? "Follow" : "Unfollow", new { key = userKey }, ReadProfile, done);
		}

		// list: "followers" or "following".
		public void GetPeople (string userKey, string list, Action<SelbevioResult<UserList<User>>> done)
		{
			Call ("GetPeople", new { key = userKey, list }, e => ReadList (e, "users", ModelReader.User), done);
		}

		public void GetHistory (string userKey, Action<SelbevioResult<UserList<ObjectModel>>> done)
		{
			// History mixes users and sources; each item's type field picks the reader.
			Call ("GetHistory", new { key = userKey }, e => ReadList<ObjectModel> (e, "items",
				i => i.Str ("type") == "user" ? ModelReader.User (i) : ModelReader.Source (i)), done);
		}

		// Updates is null past the end of the feed.
		public void GetActivityStream (string userKey, bool network, int offset, int count, Action<SelbevioResult<UpdateSet>> done)
		{
			// A missing or non-array "updates" gives null rather than an empty list, which marks
			// the end of the feed.
			Call ("GetActivityStream", new { key = userKey, network, offset, count }, e => new UpdateSet {
				User = ModelReader.User (e.GetProperty ("user")),
				Updates = e.TryGetProperty ("updates", out var updates) && updates.ValueKind == JsonValueKind.Array
					? updates.EnumerateArray ().Select (ReadUpdate).ToList () : null
			}, done);
		}

		static UserProfile ReadProfile (JsonElement e)
		{
			return new UserProfile {
				User = ModelReader.User (e), Songs = e.Long ("songs"), Playlists = e.Long ("playlists"),
				Followers = e.Long ("followers"), Following = e.Long ("following"),
				FollowsYou = e.Bool ("followsYou"), Followed = e.Bool ("followed")
			};
		}

		static UserList<T> ReadList<T> (JsonElement e, string name, Func<JsonElement, T> read)
		{
			var list = new UserList<T> { User = ModelReader.User (e.GetProperty ("user")) };
			list.AddRange (e.List (name, read));
			return list;
		}

		static Update ReadUpdate (JsonElement e)
		{
			UpdateType type;
			Update update;
			// An unknown or missing type name leaves type at the enum's zero value, and the update
			// is then handled like any update of that value.
			Enum.TryParse (e.Str ("type"), out type);
			switch (type) {
			case UpdateType.UserFollowed:
				update = new UserFollowedUpdate { People = e.List ("people", ModelReader.User).ToArray () };
				break;
			case UpdateType.AddTrackToPlaylist:
				update = new AddTrackToPlaylistUpdate {
					Playlist = (Playlist)ModelReader.Source (e.GetProperty ("playlist")),
					PlaylistOwner = ModelReader.User (e.GetProperty ("playlistOwner"))
				};
				break;
			case UpdateType.ReviewedAlbum:
			case UpdateType.ReviewedArtist:
			case UpdateType.ReviewedPlaylist:
			case UpdateType.ReviewedTrack:
				update = new ReviewedItemUpdate { Comment = e.Str ("comment"), Item = ModelReader.Source (e.GetProperty ("item")) };
				break;
			case UpdateType.AddTrackToCollection:
			case UpdateType.OfflineSyncCompleted:
			case UpdateType.XappedSong:
				// Three types share the albums shape and so the same class; Type tells them apart.
				update = new AddTrackToCollectionUpdate { Albums = e.List ("albums", a => (Album)ModelReader.Source (a)).ToList () };
				break;
			default:
				update = new Update ();
				break;
			}
			update.Type = type;
			// "owner" must be present, since GetProperty throws otherwise.
			update.Owner = ModelReader.User (e.GetProperty ("owner"));
			// A date without an offset is taken as UTC and any offset is converted, so Date is
			// always UTC; a missing or malformed date throws.
			update.Date = DateTime.Parse (e.Str ("date"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			return update;
		}
	}
}
