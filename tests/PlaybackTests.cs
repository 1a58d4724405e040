using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Xunit;

namespace Selbevio.Tests
{
	public class PlaybackTests
	{
		[Fact]
		public void AlbumPlaysAdvancesAndIsControlledFromNowPlaying ()
		{
			using var app = new App ();
			app.SignIn ();
			app.Run ("menu elite_tools_play_13_gross_farts");
			// WaitFor is needed because playback starts on the app's own time, and the pause icon
			// shows that it is playing.
			var screen = app.WaitFor ("@player_pause");
			Assert.Contains ("activity PlayerActivity", screen);
			Assert.Contains ("TrackText TextView \"First Rumble\"", screen);
			Assert.Contains ("nowPlaying_playButton ImageButton @player_pause", screen);

			Assert.Contains ("TrackText TextView \"Low Brass\"", app.WaitFor ("\"Low Brass\""));
			// Tapping the button while playing pauses, so the icon turns to play.
			Assert.Contains ("nowPlaying_playButton ImageButton @player_play", app.Run ("tap nowPlaying_playButton"));
			Assert.Contains ("shuffle ImageButton @player_shuffle_on", app.Run ("tap shuffle"));
			Assert.Contains ("repeat_mode ImageButton @player_repeat_all", app.Run ("tap repeat_mode"));

			// In the queue, index 0 is the track now playing, the album's second.
			screen = app.Run ("tap collapse_player", "tap queue_item");
			Assert.Contains ("activity QueueActivity", screen);
			Assert.Contains ("[0] Low Brass", screen);
			Assert.Contains ("now_playing_primary_text TextView", screen);
			// The next track is fetched while the prebuffered one plays, not once it ended.
			Assert.Contains ("audio of Whoopee for ann@example.com", app.Server.Log);
		}

		[Fact]
		public void AnotherUserPlaysAfterSignOut ()
		{
			using var app = new App ();
			app.SignIn ();
			app.Run ("menu elite_tools_play_13_gross_farts");
			app.WaitFor ("@player_pause");
			// Playback is paused before signing out; signing in as the second user and reaching
			// 0:01 shows that the new user's playback advances.
			app.Run ("tap nowPlaying_playButton", "back", "menu", "menu deauthL", "type SignIn_Email bob@example.com", "type SignIn_Password secret2", "tap SignIn_Button");
			app.Run ("menu elite_tools_play_13_gross_farts");
			Assert.Contains ("nowPlaying_CurrentTime TextView \"0:01\"", app.WaitFor ("\"0:01\""));
		}

		[Fact]
		public void PlayingElsewhereStopsPlaybackWhenTheRefusedPrebufferedTrackComesUp ()
		{
			using var app = new App ();
			app.SignIn ();
			app.Run ("menu elite_tools_play_13_gross_farts");
			app.WaitFor ("@player_pause");
			// Another client of ann takes the stream while the first track plays: a later prebuffer is refused.
			using var other = new HttpClient { BaseAddress = new Uri (app.Server.BaseUrl + "api/") };
			// A second HTTP client signs in as the same user directly against the API, and asking
			// for a stream token with the session token from result.token takes the stream away
			// from the app.
			var signed_in = JsonDocument.Parse (other.GetStringAsync ("SignIn?email=ann@example.com&password=secret1").Result);
			other.GetStringAsync ("GetStreamToken?token=" + signed_in.RootElement.GetProperty ("result").GetProperty ("token").GetString ()).Wait ();

			// The already prebuffered second track still comes up, then the service's refusal
			// stops playback with a notice, and the following track's audio is never fetched.
			app.WaitFor ("\"Low Brass\"");
			Assert.Contains ("\"You started playing music elsewhere.\"", app.WaitFor ("music elsewhere"));
			Assert.DoesNotContain ("audio of Whoopee for ann@example.com", app.Server.Log);
		}

		[Fact]
		public void ExpiredTokenNoticeOpensTheApp ()
		{
			using var app = new App ();
			app.SignIn ();
			app.Run ("menu elite_tools_play_13_gross_farts");
			app.WaitFor ("@player_pause");
			// Ending the sessions during playback makes the app post notification 51.
			app.Server.EndSessions ("ann@example.com");
			app.WaitFor ("notification 51");
			// The notice opens the app, which leaves the player for its start screen.
			Assert.Contains ("activity SpringboardActivity", app.Run ("notification 51"));
		}

		[Fact]
		public void TrackThatMayNotStreamIsSkippedWithANotice ()
		{
			using var app = new App ();
			app.SignIn ();
			app.Run ("menu elite_tools_play_billy_madison");
			// This queue starts with one track and holds another second.
			Assert.Contains ("TrackText TextView \"Tide Clock\"", app.WaitFor ("@player_pause"));
			Assert.Contains ("[1] Whoopee | Explicit | The Paper Lanterns", app.Run ("tap collapse_player", "tap queue_item"));
			app.Run ("back", "tap player_expand_icon");
			// A toast is shown once, on the screen printed after it came: every screen is kept.
			var screens = string.Concat (new[] { "tap nowPlaying_nextButton", "wait 300", "tap nowPlaying_nextButton", "wait 300", "tap nowPlaying_nextButton" }.Select (c => app.Run (c)));
			// Skipping reaches a track that may not stream, which is passed over with a toast
			// while playback moves on.
			Assert.Contains ("toast: Not allowed to play Lighthouse Keeper", screens);
			Assert.Contains ("TrackText TextView \"Carrier Wave\"", app.WaitFor ("\"Carrier Wave\""));
		}
	}
}
