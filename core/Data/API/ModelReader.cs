/*
 * Turns the service's JsonElements into models. The Str, Long, Bool and Url extensions each read
 * one property and give null, 0 or false when the element isn't an object or the property is
 * missing or of another kind, so a missing field doesn't throw. User, Track and Source build the
 * models, and each built model goes through Fill, which sets the shared fields and registers the
 * instance with ModelFactory under its key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using Selbevio.Data.Models;
using Vernacular;

namespace Selbevio.Data.API
{
	// Builds the models from the service's JSON (each registered with ModelFactory).
	static class ModelReader
	{
		public static string Str (this JsonElement e, string name)
		{
			JsonElement v;
			return e.ValueKind == JsonValueKind.Object && e.TryGetProperty (name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString () : null;
		}

		public static long Long (this JsonElement e, string name)
		{
			JsonElement v;
			// Only a missing or non-number property yields 0; a number that doesn't fit a long, or
			// has a fraction, makes GetInt64 throw.
			return e.ValueKind == JsonValueKind.Object && e.TryGetProperty (name, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt64 () : 0;
		}

		public static bool Bool (this JsonElement e, string name)
		{
			JsonElement v;
			// Only a JSON true counts; the string "true" or the number 1 reads as false.
			return e.ValueKind == JsonValueKind.Object && e.TryGetProperty (name, out v) && v.ValueKind == JsonValueKind.True;
		}

		public static Uri Url (this JsonElement e, string name)
		{
			Uri uri;
			// A missing property or a relative address gives null, since TryCreate fails on Str's
			// null.
			return Uri.TryCreate (e.Str (name), UriKind.Absolute, out uri) ? uri : null;
		}

		public static ListModel<T> List<T> (this JsonElement e, string name, Func<JsonElement, T> read)
		{
			JsonElement v;
			var list = new ListModel<T> ();
			// A missing or non-array property gives an empty list, never null.
			if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty (name, out v) && v.ValueKind == JsonValueKind.Array)
				foreach (var item in v.EnumerateArray ())
					list.Add (read (item));
			return list;
		}

		public static User User (JsonElement e)
		{
			SubscriptionType type;
			var gender = e.Str ("gender");
			var user = Fill (new User ((ObjectKey)e.Str ("key")), e);
			user.Username = e.Str ("username");
			user.Location = e.Str ("location");
			// A missing or unknown subscription name falls back to None; Enum.TryParse also
			// accepts numeric strings.
			user.SubscriptionType = Enum.TryParse (e.Str ("subscription"), out type) ? type : SubscriptionType.None;
			user.IsInTrial = e.Bool ("inTrial");
			// Only "m" and "f" map to a gender; anything else, null included, is Neutral.
			user.LanguageGender = gender == "m" ? LanguageGender.Masculine : gender == "f" ? LanguageGender.Feminine : LanguageGender.Neutral;
			return user;
		}

		public static Track Track (JsonElement e)
		{
			var track = Fill (new Track ((ObjectKey)e.Str ("key")), e);
			track.ArtistName = e.Str ("artist");
			track.AlbumName = e.Str ("album");
			track.ArtistKey = (ObjectKey)e.Str ("artistKey");
			track.AlbumKey = (ObjectKey)e.Str ("albumKey");
			track.AlbumArtistName = e.Str ("albumArtist");
			// Whole seconds: 245 becomes 4:05.
			track.Duration = TimeSpan.FromSeconds (e.Long ("seconds"));
			return track;
		}

		public static Source Source (JsonElement e)
		{
			DateTime released;
			var key = (ObjectKey)e.Str ("key");
			// "track" reuses Track, so a track source is built the same way as a track inside a
			// list.
			switch (e.Str ("type")) {
			case "track":
				return Track (e);
			case "album":
				var album = Fill (new Album (key), e);
				album.ArtistName = e.Str ("artist");
				album.ArtistKey = (ObjectKey)e.Str ("artistKey");
				// A missing or unparseable release date becomes DateTime.MinValue.
				album.ReleaseDate = DateTime.TryParse (e.Str ("released"), CultureInfo.InvariantCulture, DateTimeStyles.None, out released) ? released : DateTime.MinValue;
				album.Length = e.Long ("length");
				album.Tracks.AddRange (e.List ("tracks", Track));
				return album;
			case "artist":
				var artist = Fill (new Artist (key), e);
				artist.AlbumCount = e.Long ("albumCount");
				return artist;
			case "playlist":
				var playlist = Fill (new Playlist (key), e);
				playlist.OwnerName = e.Str ("owner");
				playlist.OwnerKey = (ObjectKey)e.Str ("ownerKey");
				playlist.Length = e.Long ("length");
				return playlist;
			}
			// A missing or unknown type throws, and Prepare turns this into a NetworkError result.
			throw new FormatException ("Unknown source type " + e.Str ("type"));
		}

		static T Fill<T> (T model, JsonElement e) where T : ObjectModel
		{
			model.Name = e.Str ("name");
			model.IconUri = e.Url ("icon");
			var source = model as Source;
			if (source != null) {
				// BaseIconUri starts out equal to the icon read here.
				source.BaseIconUri = source.IconUri;
				source.ShortUri = e.Url ("url");
				source.IsExplicit = e.Bool ("explicit");
				source.CanStream = e.Bool ("canStream");
				source.CollectionState = e.Bool ("inCollection") ? SourceCollectionState.Native : SourceCollectionState.None;
			}
			// Register replaces any earlier instance under the same key, so the returned model is
			// the one that key lookups find.
			return ModelFactory.Register (model);
		}
	}
}
