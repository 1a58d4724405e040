using System;
using Selbevio.Net;

namespace Selbevio.Data.API
{
	public partial class WebService
	{
		// A source's answer as the service gives it, kept by the offline sync.
		public void GetSourceJson (string key, Action<SelbevioResult<string>> done)
		{
			Call ("GetSource", new { key }, e => e.GetRawText (), done);
		}

		// The address of a track's audio for the offline sync (read with a plain GET and the session token).
		public Uri GetSyncAudioUri (string trackKey)
		{
			var address = ServiceAddress;
			if (address == null)
				return null;
			var text = address.ToString ();
			return new Uri (String.Format ("{0}api/GetSyncAudio?trackKey={1}", text.EndsWith ("/") ? text : text + "/", Uri.EscapeDataString (trackKey)));
		}
	}
}
