using System;
using Hyena.Net.OAuth;

namespace Selbevio.Net.Secret
{
	public class SessionStatusArgs : EventArgs
	{
		public SessionStatusArgs (SessionStatus oldStatus, SessionStatus newStatus)
		{
			OldStatus = oldStatus;
			NewStatus = newStatus;
		}

		public SessionStatus OldStatus { get; private set; }
		public SessionStatus NewStatus { get; private set; }
	}

	public class SelbevioOAuth1Service
	{
		public OAuth1aCredentials Credentials { get; set; }

		public void Authenticate (string email, string password, Action<bool> done)
		{
			throw new NotImplementedException ();
		}

		public void GetPlaybackToken (Action<SelbevioResult<string>> done)
		{
			throw new NotImplementedException ();
		}
	}
}
