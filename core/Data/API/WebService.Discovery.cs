/*
 * Calls for playlists and discovery lists. Each answer is read into models through ModelReader:
 * SourcesIn handles answers whose "items" array holds mixed sources, and PlaylistsIn handles the
 * named arrays of the playlist groups. GetRecommendations pairs each recommended album with the
 * artist it resembles, when the answer names one.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Selbevio.Data.Models;
using Selbevio.Net;

namespace Selbevio.Data.API
{
	public partial class WebService
	{
		// A null userKey means the signed-in user; the groups come owned, collaborating, subscribed.
		public void GetPlaylistGroups (string userKey, Action<SelbevioResult<(User Owner, List<PlaylistGroup> Groups)>> done)
		{
			// "user" must be present; each of the three groups is built from its array and is
			// empty when that array is missing.
			Call ("GetPlaylistGroups", new { userKey }, e => (ModelReader.User (e.GetProperty ("user")), new List<PlaylistGroup> {
				new PlaylistGroup (PlaylistInvolvement.Owned, PlaylistsIn (e, "owned")),
				new PlaylistGroup (PlaylistInvolvement.Collaborating, PlaylistsIn (e, "collaborating")),
				new PlaylistGroup (PlaylistInvolvement.Subscribed, PlaylistsIn (e, "subscribed"))
			}), done);
		}

		public void CreatePlaylist (string name, string trackKey, Action<SelbevioResult<Playlist>> done)
		{
			// The cast throws if the answer isn't a playlist, and the call then ends as an error
			// result.
			Call ("CreatePlaylist", new { name, trackKey }, e => (Playlist)ModelReader.Source (e), done);
		}

		public void AddTrackToPlaylist (string playlistKey, string trackKey, Action<SelbevioResult<Playlist>> done)
		{
			Call ("AddTrackToPlaylist", new { playlistKey, trackKey }, e => (Playlist)ModelReader.Source (e), done);
		}

		public void GetNewReleases (int offset, int count, Action<SelbevioResult<ListModel<Source>>> done)
		{
			Call ("GetNewReleases", new { offset, count }, SourcesIn, done);
		}

		// type: album, artist, track or playlist.
		public void GetTopCharts (string type, int offset, int count, Action<SelbevioResult<ListModel<Source>>> done)
		{
			Call ("GetTopCharts", new { type, offset, count }, SourcesIn, done);
		}

		public void GetHeavyRotation (string userKey, int days, Action<SelbevioResult<ListModel<Source>>> done)
		{
			Call ("GetHeavyRotation", new { userKey, days }, SourcesIn, done);
		}

		public void GetRecommendations (string userKey, int offset, int count, Action<SelbevioResult<ListModel<RecommendedAlbum>>> done)
		{
			Call ("GetRecommendations", new { userKey, offset, count }, e => e.List ("items", i => {
				JsonElement similar;
				// similarTo is optional: when it is absent or not an object, the artist is null.
				var artist = i.TryGetProperty ("similarTo", out similar) && similar.ValueKind == JsonValueKind.Object ? (Artist)ModelReader.Source (similar) : null;
				return new RecommendedAlbum ((Album)ModelReader.Source (i.GetProperty ("album")), artist);
			}), done);
		}

		public void GetMoreSources (string key, string type, Action<SelbevioResult<ListModel<Source>>> done)
		{
			Call ("GetMoreSources", new { key, type }, SourcesIn, done);
		}

		static ListModel<Source> SourcesIn (JsonElement e)
		{
			return e.List ("items", ModelReader.Source);
		}

		static List<Playlist> PlaylistsIn (JsonElement e, string name)
		{
			// Copies the items into a plain List for PlaylistGroup.
			return new List<Playlist> (e.List (name, j => (Playlist)ModelReader.Source (j)));
		}
	}
}
