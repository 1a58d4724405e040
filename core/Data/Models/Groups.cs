/*
 * Groups models for lists. PlaylistGroup pairs an involvement with its playlists, and
 * FilterOnceArtistGroups sorts artists once into 27 ArtistGroups, # first and then A to Z, by
 * first letter.
 */
using System;
using System.Collections.Generic;

namespace Selbevio.Data.Models
{
	public enum PlaylistInvolvement { None, Owned, Collaborating, Subscribed }

	public class PlaylistGroup
	{
		public PlaylistGroup (PlaylistInvolvement involvement, IList<Playlist> playlists)
		{
			Involvement = involvement;
			// A null list becomes an empty one, so Playlists is never null.
			Playlists = playlists ?? new List<Playlist> ();
		}

		public PlaylistInvolvement Involvement { get; private set; }
		public IList<Playlist> Playlists { get; private set; }
	}

	public class ArtistGroup
	{
		readonly List<Artist> artists = new List<Artist> ();

		public ArtistGroup (string title)
		{
			DisplayTitle = title;
		}

		public string DisplayTitle { get; private set; }
		public int Count { get { return artists.Count; } }
		public Artist this [int index] { get { return artists [index]; } }

		internal void Add (Artist artist)
		{
			artists.Add (artist);
		}
	}

	public class FilterOnceArtistGroups
	{
		public FilterOnceArtistGroups (ListModel<Artist> artists)
		{
			Groups = new List<ArtistGroup> { new ArtistGroup ("#") };
			for (char c = 'A'; c <= 'Z'; c++)
				Groups.Add (new ArtistGroup (c.ToString ()));
			foreach (var artist in artists) {
				var name = artist.Name ?? String.Empty;
				var first = name.Length == 0 ? '#' : Char.ToUpperInvariant (name [0]);
				// A to Z go to groups 1 to 26 ('C' - 'A' + 1 = 3); lowercase letters are
				// uppercased first, and digits, other letters and empty names go to #.
				Groups [first >= 'A' && first <= 'Z' ? first - 'A' + 1 : 0].Add (artist);
			}
		}

		public List<ArtistGroup> Groups { get; private set; }
	}
}
