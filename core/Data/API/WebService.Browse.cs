using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Selbevio.Data.Models;
using Selbevio.Net;

namespace Selbevio.Data.API
{
	public class ArtistTracks
	{
		public ListModel<Track> Tracks { get; set; }
		public long Total { get; set; }
	}

	public class SourcePage
	{
		public Source Source { get; set; }
		public ListModel<Track> Tracks { get; set; }
	}

	public class CollectionContents
	{
		public ListModel<Artist> Artists { get; set; }
		public ListModel<Album> Albums { get; set; }
		public ListModel<Track> Tracks { get; set; }
	}

	public partial class WebService
	{
		static ObjectModel ReadFound (JsonElement e)
		{
			return e.Str ("type") == "user" ? (ObjectModel)ModelReader.User (e) : ModelReader.Source (e);
		}

		// For each type (Artist, Album, Track, Playlist, User): the number of matches and a page of them.
		public void Search (string query, IList<Type> types, int offset, int count, Action<SelbevioResult<SplitSearchResult>> done)
		{
			Call ("Search", new { query, types = String.Join (",", types.Select (t => t.Name)), offset, count }, e => {
				var result = new SplitSearchResult ();
				foreach (var group in e.EnumerateArray ()) {
					var type = types.First (t => t.Name == group.Str ("type"));
					result.Groups [type] = group.List ("items", ReadFound);
					result.Counts [type] = group.Long ("count");
				}
				return result;
			}, done);
		}

		// The list fills on a pool thread; done gets it once it is loaded or has failed.
		public SearchSuggestionList SearchSuggestions (Action<SearchSuggestionList> done, string query, string[] types, int? limit)
		{
			var list = new SearchSuggestionList ();
			Call ("Search", new { query, types = String.Join (",", types), count = limit ?? 3 },
				e => e.EnumerateArray ().SelectMany (g => g.List ("items", ReadFound)).ToList (), result => {
					if (result.IsSuccess)
						list.AddRange (result.Result);
					list.Error = result.Error;
					list.IsLoaded = result.IsSuccess;
					if (done != null)
						done (list);
				});
			return list;
		}

		// A source with its tracks (an artist's, the most played first).
		public void GetSourcePage (string key, Action<SelbevioResult<SourcePage>> done)
		{
			// Offline, a synced source's page comes from the device.
			var synced = session.ManualOffline && session.OfflineSync != null ? session.OfflineSync.GetPage (key) : null;
			if (synced != null) {
				ThreadPool.QueueUserWorkItem (_ => done (new SelbevioResult<SourcePage> (synced)));
				return;
			}
			Call ("GetSource", new { key }, e => {
				var source = ModelReader.Source (e);
				return new SourcePage { Source = source, Tracks = source is Album ? ((Album)source).Tracks
					: source is Track ? new ListModel<Track> { (Track)source } : e.List ("tracks", ModelReader.Track) };
			}, result => {
				if (!result.IsSuccess || !(result.Result.Source is Artist))
					done (result);
				else
					GetArtistTopTracks (key, 0, 0, tracks => done (tracks.IsSuccess
						? new SelbevioResult<SourcePage> (new SourcePage { Source = result.Result.Source, Tracks = tracks.Result.Tracks })
						: new SelbevioResult<SourcePage> (tracks.Error)));
			});
		}

		public void GetArtistAlbums (string key, Action<SelbevioResult<ListModel<Album>>> done)
		{
			Call ("GetArtistAlbums", new { key }, e => new ListModel<Album> (e.List ("albums", ModelReader.Source).Cast<Album> ()), done);
		}

		// The artist's tracks, the most played first; count 0 means all.
		public void GetArtistTopTracks (string key, int offset, int count, Action<SelbevioResult<ArtistTracks>> done)
		{
			Call ("GetArtistTopTracks", new { key, offset, count }, e => new ArtistTracks { Tracks = e.List ("tracks", ModelReader.Track), Total = e.Long ("total") }, done);
		}

		// A null user key means the signed-in user; a null artist key the whole collection.
		public void GetCollection (string userKey, string artistKey, Action<SelbevioResult<CollectionContents>> done)
		{
			// Offline, the collection is its synced albums, from the device.
			if (session.ManualOffline && session.OfflineSync != null) {
				var albums = session.OfflineSync.Sources.OfType<Album> ().Where (a => a.CollectionState == SourceCollectionState.Native && (artistKey == null || a.ArtistKey == artistKey)).ToList ();
				var contents = new CollectionContents { Albums = new ListModel<Album> (albums), Tracks = new ListModel<Track> (albums.SelectMany (a => a.Tracks).Where (session.OfflineSync.IsSynced)),
					Artists = new ListModel<Artist> (albums.GroupBy (a => a.ArtistKey).Select (g => new Artist (g.Key) { Name = g.First ().ArtistName, AlbumCount = g.Count () })) };
				ThreadPool.QueueUserWorkItem (_ => done (new SelbevioResult<CollectionContents> (contents)));
				return;
			}
			Call ("GetCollection", new { userKey, artistKey }, e => new CollectionContents {
				Artists = new ListModel<Artist> (e.List ("artists", ModelReader.Source).Cast<Artist> ()),
				Albums = new ListModel<Album> (e.List ("albums", ModelReader.Source).Cast<Album> ()),
				Tracks = e.List ("tracks", ModelReader.Track)
			}, done);
		}

		public void RemoveTrackFromPlaylist (Playlist playlist, Track track, int index, Action<SelbevioResult<Source>> done)
		{
			Call ("RemoveTrackFromPlaylist", new { playlistKey = playlist.ObjectKey.ToString (), trackKey = track.ObjectKey.ToString (), index }, ModelReader.Source, done);
		}

		// The answer is the source as the service now has it, with its collection state.
		public void SetInCollection (Source source, bool add, Action<SelbevioResult<Source>> done)
		{
			Call (add ? "AddToCollection" : "RemoveFromCollection", new { key = source.ObjectKey.ToString () }, ModelReader.Source, done);
		}
	}
}
