/*
 * Checks what the app shows and hears outside its own screens while playing: the notification, the
 * widget, media keys, audio focus, the noisy-audio broadcast, and the broadcasts that tell other
 * apps about the track and play state.
 */
using System.Collections.Generic;
using Xunit;

namespace Selbevio.Tests
{
	public class OutsideTests
	{
		/// <summary>
		/// Signs in, starts the album and returns once notification 50 is up; the caller must
		/// dispose the App.
		/// </summary>
		static App Playing ()
		{
			var app = new App ();
			app.SignIn ();
			app.Run ("menu elite_tools_play_13_gross_farts");
			app.WaitFor ("notification 50:");
			return app;
		}

		[Fact]
		public void NotificationAndWidgetShowAndControlPlayback ()
		{
			using var app = Playing ();
			var screen = app.Run ("screen");
			Assert.Contains ("notification 50: First Rumble", screen);
			Assert.Contains ("notification_text \"First Rumble - The Paper Lanterns\"", screen);
			Assert.Contains ("TrackTitle \"First Rumble\"", screen);
			Assert.Contains ("ArtistName \"The Paper Lanterns\"", screen);

			// The notification's next button moves to the second track.
			Assert.Contains ("notification_text \"Low Brass - The Paper Lanterns\"", app.Run ("notification notification_next"));
			// The widget's play-pause button pauses playback, its icon turns to play, and the
			// notification goes away.
			Assert.Contains ("Widget_PlayPauseButton player_play_button", app.Run ("widget Widget_PlayPauseButton"));
			Assert.DoesNotContain ("notification 50", app.Run ("screen"));
			// The widget's info area opens the springboard, while its content area opens the
			// player.
			Assert.Contains ("activity SpringboardActivity", app.Run ("widget Widget_Info"));
			Assert.Contains ("activity PlayerActivity", app.Run ("widget WidgetContent"));
		}

		[Fact]
		public void MediaKeysFocusAndUnpluggingReachThePlayer ()
		{
			using var app = Playing ();
			// Key names are accepted with or without the KEYCODE prefix and in either case, and
			// each key advances or toggles what the lock screen reports.
			Assert.Contains ("lockscreen: Playing \"Thirteen Small Noises\" \"The Paper Lanterns\" \"Low Brass\"", app.Run ("key MEDIA_NEXT"));
			Assert.Contains ("lockscreen: Paused", app.Run ("key headsethook"));
			Assert.Contains ("lockscreen: Playing", app.Run ("key KEYCODE_MEDIA_PLAY_PAUSE"));
			// Ducking on a focus loss lowers the volume to 10% and regaining focus restores it,
			// while the audio-becoming-noisy broadcast, sent when headphones are unplugged, pauses
			// playback.
			Assert.Contains ("volume: 10%", app.Run ("focus duck"));
			Assert.Contains ("volume: 100%", app.Run ("focus gain"));
			Assert.Contains ("lockscreen: Paused", app.Run ("intent broadcast -a android.media.AUDIO_BECOMING_NOISY"));
		}

		[Fact]
		public void OtherAppsHearTheTrackAndTheState ()
		{
			// The handler is subscribed before sign-in so that broadcasts from the start of
			// playback are caught, and only broadcasts with a track extra are kept.
			var heard = new List<string> ();
			using var app = new App ();
			app.Phone.Broadcasting += (action, extras) => {
				if (extras.ContainsKey ("track"))
					lock (heard) heard.Add (action + " " + extras["track"] + " " + extras["isPlaying"]);
			};
			app.SignIn ();
			app.Run ("menu elite_tools_play_13_gross_farts");
			app.WaitFor ("notification 50:");
			lock (heard) {
				// The metadata broadcast carries isPlaying false and the play-state broadcast
				// carries true.
				Assert.Contains ("com.selbevio.android.metachanged First Rumble False", heard);
				Assert.Contains ("com.selbevio.android.playstatechanged First Rumble True", heard);
			}
		}
	}
}
