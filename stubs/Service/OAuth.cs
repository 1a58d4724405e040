// Stand-in for the music service: OAuth for outside apps (an app's name, tokens for a user, playback tokens for a token).
using System.Collections.Generic;
using System.Linq;

namespace ServiceStandIn
{
	public partial class MusicServer
	{
		// Issued tokens: token key -> the app, the user and the token secret.
		readonly Dictionary<string, (AppKey App, Account User, string Secret)> oauth_grants = new Dictionary<string, (AppKey, Account, string)> ();

		AppKey NeedApp (Request r)
		{
			var app = Data.AppKeys.FirstOrDefault (a => a.Key == r.Str ("appKey") && a.Secret == r.Str ("appSecret"));
			if (app == null)
				throw new ApiError ("InvalidAppKey", "The application is not known.");
			return app;
		}

		[Api]
		object OAuthApp (Request r)
		{
			return new { name = NeedApp (r).Name };
		}

		// A token of the app for the signed-in user, or for the e-mail address and password given.
		[Api]
		object OAuthToken (Request r)
		{
			var app = NeedApp (r);
			var email = r.Str ("email");
			var user = email == null ? r.NeedUser () : FindUser (email);
			if (user == null || email != null && user.Password != r.Str ("password"))
				throw new ApiError ("InvalidCredentials", "The email address or password you entered is incorrect.");
			var key = NewSecret (20);
			var secret = NewSecret (32);
			oauth_grants [key] = (app, user, secret);
			Write ("authorised " + app.Name + " for " + user.Email);
			return new { key, secret };
		}

		[Api]
		object PlaybackToken (Request r)
		{
			(AppKey App, Account User, string Secret) grant;
			if (!oauth_grants.TryGetValue (r.Need ("oauthToken"), out grant) || grant.Secret != r.Str ("oauthTokenSecret") || grant.App.Key != r.Str ("appKey"))
				throw new ApiError ("InvalidToken", "The token is not valid.");
			Write ("playback token for " + grant.App.Name + " of " + grant.User.Email);
			return NewSecret (32);
		}
	}
}
