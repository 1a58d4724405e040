/*
 * User carries account details and exposes its LanguageGender through IProvidesLanguageGender.
 * RecommendedAlbum takes its key from its album and pairs it with the artist it resembles.
 */
using System;
using Vernacular;

namespace Selbevio.Data
{
	public enum SubscriptionType { None, Uds, Tier10, Tier20 }

	public class User : ObjectModel, IProvidesLanguageGender
	{
		public User (ObjectKey key) : base (key)
		{
		}

		public override ObjectType Type { get { return ObjectType.User; } }
		public string Username { get; set; }
		public string Location { get; set; }
		public SubscriptionType SubscriptionType { get; set; }
		public bool IsInTrial { get; set; }
		public LanguageGender LanguageGender { get; set; }
	}

	public class RecommendedAlbum : ObjectModel
	{
		/// <summary>
		/// A null album gives a null key, so such a recommendation equals only itself under
		/// ObjectModel.Equals.
		/// </summary>
		public RecommendedAlbum (Album album, Artist similarTo) : base (album == null ? null : album.ObjectKey)
		{
			Album = album;
			SimilarToArtist = similarTo;
		}

		public Album Album { get; private set; }
		public Artist SimilarToArtist { get; private set; }
	}
}
