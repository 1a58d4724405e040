/*
 * Plain data classes for an activity feed: an Update carries its kind, owner and date, and
 * subclasses add the payload for particular kinds. UpdateSet groups updates with a user. Type is
 * set separately, so nothing here ties an UpdateType value to a subclass.
 */
using System;
using System.Collections.Generic;

namespace Selbevio.Data.Updates
{
	public enum UpdateType
	{
		ReviewedAlbum, ReviewedArtist, ReviewedPlaylist, ReviewedTrack, AddTrackToCollection,
		UserFollowed, UserJoined, UserSubscribed, AddTrackToPlaylist, OfflineSyncCompleted, XappedSong
	}

	public class Update
	{
		public UpdateType Type { get; set; }
		public User Owner { get; set; }
		public DateTime Date { get; set; }
	}

	public class UserFollowedUpdate : Update
	{
		public User[] People { get; set; }
	}

	public class AddTrackToPlaylistUpdate : Update
	{
		public Playlist Playlist { get; set; }
		// Holds the playlist's owner, whom the row looks up through ModelFactory.
		public User PlaylistOwner { get; set; }
	}

	public class ReviewedItemUpdate : Update
	{
		public string Comment { get; set; }
		public Source Item { get; set; }
	}

	public class AddTrackToCollectionUpdate : Update
	{
		public IEnumerable<Album> Albums { get; set; }
	}

	public class UpdateSet
	{
		public IEnumerable<Update> Updates { get; set; }
		public User User { get; set; }
	}
}
