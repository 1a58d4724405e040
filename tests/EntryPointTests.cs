/*
 * Covers the ways in from outside the app: another app's authorisation intent, the bound service
 * interface, and the update offer at start.
 */
using System.Collections.Generic;
using com.selbevio.android.api.services;
using Xunit;

namespace Selbevio.Tests
{
	public class EntryPointTests
	{
		/// <summary>
		/// The intent another app sends to be authorised, with request code 7; each caller appends
		/// the key and, where wanted, the secret.
		/// </summary>
		const string Authorize = "intent activity -a com.selbevio.android.ui.AUTHORIZE_THIRD_PARTY_APP -r 7 -e extra.appkey ";

		[Fact]
		public void AnotherAppIsAuthorisedOnAllowAndRefusedOnDeny ()
		{
			using var app = new App ();
			app.SignIn ();
			var screen = app.Run (Authorize + "demoappkey -e extra.appsecret demoappsecret");
			Assert.Contains ("\"Demo Jukebox\"", screen);
			Assert.Contains ("OAuth_SignedInAsName TextView \"ann@example.com\"", screen);
			// Allow finishes with request code 7, result code 100, and a key and secret in
			// hexadecimal.
			Assert.Matches ("result: 7 100 extra.appkey=[0-9a-f]+ extra.appsecret=[0-9a-f]+", app.Run ("tap OAuth_AllowButton"));

			// Deny gives result code 101, and a key the service does not know gives the same code
			// at once.
			Assert.Contains ("result: 7 101", app.Run (Authorize + "demoappkey -e extra.appsecret demoappsecret", "tap OAuth_DenyButton"));
			Assert.Contains ("result: 7 101", app.Run (Authorize + "otherkey -e extra.appsecret x"));
		}

		[Fact]
		public void BoundServiceAnswersForTheSignedInUser ()
		{
			using var app = new App ();
			var seen = new List<string> ();
			app.Phone.Broadcasting += (action, extras) => { lock (seen) seen.Add (action); };
			// The service can be bound before sign-in, and it then answers with no user name.
			var api = ISelbevioServiceStub.AsInterface (app.Phone.Bind ("com.selbevio.android.api.services.ISelbevioService"));
			Assert.Null (api.GetUsername ());

			// The sign-in broadcast has already been seen by the time SignIn returns its screen.
			app.SignIn ();
			lock (seen)
				Assert.Contains ("com.selbevio.android.intent.broadcast.UserSignedIn", seen);
			Assert.Equal ("ann", api.GetUsername ());
			Assert.Equal (0, api.GetUserSubscriptionType ());
			// A playback token is given only for a registered key and secret, and any other pair
			// gets null.
			Assert.NotEmpty (api.GetPlaybackToken ("demoappkey", "demoappsecret"));
			Assert.Null (api.GetPlaybackToken ("other", "x"));
		}

		[Fact]
		public void NewerVersionIsOfferedAndOpensTheMarketplace ()
		{
			// The newer release is published through prepare, before the phone is created, so the
			// app sees it as soon as it starts.
			using var app = new App (prepare: server => server.PublishRelease ("1.1.0"));
			var screen = app.Run ("screen");
			Assert.Contains ("dialog \"Update Available\"", screen);
			// Accepting the dialog opens the store page of the app's package as an outside view
			// intent.
			Assert.Contains ("outside: android.intent.action.VIEW market://details?id=com.selbevio.oi.android.ui", app.Run ("dialog positive"));
		}
	}
}
