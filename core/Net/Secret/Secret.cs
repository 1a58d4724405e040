/*
 * Carries session status transitions in SessionStatusArgs and wraps OAuth calls to the web
 * service; Authenticate swaps the app credentials for the user's token on success, and later calls
 * use whatever Credentials hold.
 */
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

		// Exchanges the user's e-mail address and password for a token of the app (Credentials).
		public void Authenticate (string email, string password, Action<bool> done)
		{
			// Credentials must already hold the client id and secret; a null e-mail is sent as
			// empty.
			Session.WebService.GetOAuthToken (Credentials.ClientId, Credentials.ClientSecret, email ?? "", password, result => {
				if (result.IsSuccess)
					Credentials = result.Result;
				done (result.IsSuccess);
			});
		}

		public void GetPlaybackToken (Action<SelbevioResult<string>> done)
		{
			Session.WebService.GetPlaybackToken (Credentials, done);
		}
	}
}
