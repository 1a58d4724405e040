// Stand-in for the music service: track audio for offline sync, under the session rather than a stream token.
using System;
using System.Collections.Generic;

namespace ServiceStandIn
{
	public partial class MusicServer
	{
		// Per user key, the keys of the tracks whose audio was synced.
		public readonly Dictionary<string, HashSet<string>> SyncedTracks = new Dictionary<string, HashSet<string>> ();

		// GET api/GetSyncAudio?trackKey=..
		[Api]
		object GetSyncAudio (Request r)
		{
			var user = r.NeedUser ();
			var track = Need<TrackItem> (r.Need ("trackKey"));
			if (!track.Streamable)
				throw new ApiError ("NotAllowed", "This track may not be synced.");
			HashSet<string> synced;
			if (!SyncedTracks.TryGetValue (user.Key, out synced))
				SyncedTracks [user.Key] = synced = new HashSet<string> ();
			synced.Add (track.Key);
			return new RawReply ("audio/mpeg", Silence (track.Seconds, 128));
		}
	}
}
