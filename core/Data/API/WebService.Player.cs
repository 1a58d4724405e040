using System;
using Selbevio.Net;

namespace Selbevio.Data.API
{
	public partial class WebService
	{
		// Waits for the answer: for a thread of the caller's own, not a pool thread.
		public SelbevioResult<string> GetStreamToken ()
		{
			return Prepare ("GetStreamToken", null, e => e.GetString ()) ().Result;
		}

		// The address of a track's audio for a stream token (read with a plain GET).
		public Uri GetAudioUri (string streamToken, string trackKey, bool highQuality)
		{
			var address = ServiceAddress;
			if (address == null)
				return null;
			var text = address.ToString ();
			return new Uri (String.Format ("{0}api/GetAudio?streamToken={1}&trackKey={2}&hq={3}", text.EndsWith ("/") ? text : text + "/",
				Uri.EscapeDataString (streamToken), Uri.EscapeDataString (trackKey), highQuality ? "true" : "false"));
		}

		public void ReportPlay (string trackKey, string sourceKey, Action<SelbevioResult<bool>> done)
		{
			Call ("ReportPlay", new { trackKey, sourceKey }, e => e.GetBoolean (), done);
		}
	}
}
