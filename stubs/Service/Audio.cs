// Stand-in for the music service: stream tokens and track audio (MP3 frames of silence for each track's length).
using System;
using System.Collections.Generic;

namespace ServiceStandIn
{
	public partial class MusicServer
	{
		// One stream a user at a time: the newest stream token wins, and the older one learns why.
		class StreamGrant
		{
			public Account User;
			public string Session;
			public string LostTo;
		}

		readonly Dictionary<string, StreamGrant> stream_grants = new Dictionary<string, StreamGrant> ();

		[Api]
		object GetStreamToken (Request r)
		{
			var user = r.NeedUser ();
			foreach (var g in stream_grants.Values)
				if (g.User == user && g.LostTo == null)
					g.LostTo = g.Session == r.Token ? "AbortDueToInterrupt" : "PlayingElsewhere";
			var token = NewSecret (24);
			stream_grants [token] = new StreamGrant { User = user, Session = r.Token };
			return token;
		}

		// GET api/GetAudio?streamToken=..&trackKey=..&hq=true|false
		[Api]
		object GetAudio (Request r)
		{
			StreamGrant grant;
			if (!stream_grants.TryGetValue (r.Need ("streamToken"), out grant) || FindSession (grant.Session) == null)
				throw new ApiError ("TokenExpired", "The stream token has expired.");
			if (grant.LostTo != null)
				throw new ApiError (grant.LostTo, "The stream was taken by another player.");
			var track = Need<TrackItem> (r.Need ("trackKey"));
			if (!track.Streamable)
				throw new ApiError ("NotAllowed", "This track may not be streamed.");
			Write ("audio of " + track.Name + (r.Bool ("hq") ? " (high quality)" : "") + " for " + grant.User.Email);
			return new RawReply ("audio/mpeg", Silence (track.Seconds, r.Bool ("hq") ? 320 : 128));
		}

		// MPEG-1 layer III, 44.1 kHz stereo, 1152 samples a frame; all-zero side info decodes to silence.
		static byte[] Silence (int seconds, int kbps)
		{
			int size = 144000 * kbps / 44100, frames = (int)Math.Ceiling (seconds * 44100 / 1152.0);
			var data = new byte [size * frames];
			for (int i = 0; i < frames; i++) {
				data [i * size] = 0xFF;
				data [i * size + 1] = 0xFB;
				data [i * size + 2] = (byte)((kbps == 320 ? 14 : 9) << 4);
			}
			return data;
		}
	}
}
