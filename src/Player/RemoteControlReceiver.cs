/*
 * Receives media-button broadcasts, reads the key event from the intent extras, and maps each
 * key-down to a call on the static player frontend. Key-up events and keys not listed are ignored.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Selbevio.Player;

namespace Selbevio.Player
{
	[BroadcastReceiver (Label = "Remote Control Receiver")]
	[IntentFilter (new [] { Android.Content.Intent.ActionMediaButton })]
	public class RemoteControlReceiver : BroadcastReceiver
	{
		public RemoteControlReceiver ()
		{
		}
			
		public override void OnReceive (Context context, Intent intent)
		{
			KeyEvent keyEvent = (KeyEvent)intent.Extras.Get(Intent.ExtraKeyEvent);
			
			if (keyEvent.Action != KeyEventActions.Down)
				return;
				
			switch (keyEvent.KeyCode) {
			// The headset hook button toggles playback just like the play/pause key.
			case Keycode.Headsethook:
			case Keycode.MediaPlayPause:
				SelbevioPlayerFrontend.TogglePlay ();
				break;
			case Keycode.MediaPlay:
				SelbevioPlayerFrontend.Play ();
				break;
			case Keycode.MediaPause:
				SelbevioPlayerFrontend.Pause ();
				break;
			case Keycode.MediaStop:
				SelbevioPlayerFrontend.Stop ();
				break;
			case Keycode.MediaNext:
				SelbevioPlayerFrontend.SkipNext ();
				break;
			case Keycode.MediaPrevious:
				SelbevioPlayerFrontend.SkipPrevious ();
				break;
			}
		}
	}
}
