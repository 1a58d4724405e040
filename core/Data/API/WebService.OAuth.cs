using System;
using System.Text.Json;
using Hyena.Net.OAuth;
using Selbevio.Net;

namespace Selbevio.Data.API
{
	public partial class WebService
	{
		// The name of the app with this key and secret.
		public void GetOAuthAppName (string appKey, string appSecret, Action<SelbevioResult<string>> done)
		{
			Call ("OAuthApp", new { appKey, appSecret }, e => e.Str ("name"), done);
		}

		// A token of the app for the signed-in user, or for email and password when given.
		public void GetOAuthToken (string appKey, string appSecret, string email, string password, Action<SelbevioResult<OAuth1aCredentials>> done)
		{
			Call ("OAuthToken", new { appKey, appSecret, email, password }, e => new OAuth1aCredentials {
				ClientId = appKey, ClientSecret = appSecret, Token = e.Str ("key"), TokenSecret = e.Str ("secret")
			}, done);
		}

		public void GetPlaybackToken (OAuth1aCredentials credentials, Action<SelbevioResult<string>> done)
		{
			Call ("PlaybackToken", new { appKey = credentials.ClientId, oauthToken = credentials.Token, oauthTokenSecret = credentials.TokenSecret }, e => e.GetString (), done);
		}
	}
}
