/*
 * Android side of the session: it keeps settings in SQLite, sets up offline sync and image
 * decoding, and turns deauthentication into broadcasts. Whether it runs in the player-service
 * process decides much, since that process gets no update monitor and no save-setting receiver and
 * sends no deauth broadcasts. The other process accepts setting writes sent as an
 * ActionSaveSetting broadcast carrying settingName and settingValue extras.
 */
using System;
using Android.Content;
using Android.Graphics;
using Selbevio.Local;
using Selbevio.Local.Sqlite;
using Selbevio.Net.Client;
using Selbevio.Net.Secret;

namespace Selbevio
{
	public class AndroidSession : SessionImplementationBase
	{
		/// <summary>
		/// Broadcast action names; the two deauth actions carry the reason as an int extra, and the
		/// save-setting action is consumed by SaveSettingReceiver.
		/// </summary>
		public const string ActionPartialDeauth = "com.selbevio.oi.android.ui.session.PartialDeauth";
		public const string ActionFullDeauth = "com.selbevio.oi.android.ui.session.FullDeauth";
		public const string ActionPlayingElsewhere = "com.selbevio.oi.android.ui.session.PlayingElsewhere";
		public const string ActionSaveSetting = "com.selbevio.oi.android.ui.session.SaveSetting";
		public const string ActionPlayerServiceCmd = "com.selbevio.oi.android.ui.session.PlayerServiceCmd";

		readonly Context context;
		readonly bool background;
		readonly AndroidSettings settings;

		public AndroidSession (Context context)
		{
			this.context = context;
			var process = ApplicationProcess.Current as AndroidApplicationProcess;
			// Only a process reported as the player service counts as background; a current
			// process that is not an AndroidApplicationProcess is treated as foreground.
			background = process != null && process.IsPlayerService;
			settings = new AndroidSettings (context, background);
			OfflineSync = new AndroidOfflineSync ();
			// The decoder ignores the requested width and height and always decodes the whole byte
			// array.
			Images.Decoder = (data, width, height) => Android.Graphics.BitmapFactory.DecodeByteArray (data, 0, data.Length);
			if (!background) {
				UpdateMonitor = new AndroidUpdateMonitor (context) { AppVersion = Application.Instance.AppVersion };
				// NotExported limits senders to this app, and the receiver writes into the same
				// settings object that the Settings property returns.
				context.RegisterReceiver (new SaveSettingReceiver (settings), new IntentFilter (ActionSaveSetting), ReceiverFlags.NotExported);
			}
			// Restore is called only once settings, offline sync, the decoder and, in the
			// foreground, the update monitor are set up.
			Restore ();
		}

		public override SqliteSettings Settings {
			get { return settings; }
		}

		public override bool IsInBackgroundProcess {
			get { return background; }
		}

		protected override void OnDeauthenticated (DeauthenticationReason reason, bool full)
		{
			// Only the non-background session broadcasts; in the player-service process a deauth
			// passes silently.
			if (background)
				return;
			var intent = new Intent (full ? ActionFullDeauth : ActionPartialDeauth);
			// The reason is sent as its integer value under deauthReasonExtra, so a receiver has
			// to cast it back to DeauthenticationReason.
			intent.PutExtra ("deauthReasonExtra", (int)reason);
			context.SendBroadcast (intent);
		}

		// Sign-out leaves the sign-in screen up (a partial deauth); quitting closes every screen (the
		// full-deauth broadcast, with sign-out a full deauth) and stops the master service.
		public static void Kill (bool deauthorize, bool quit)
		{
			var app = Application.Instance;
			if (deauthorize)
				Session.Deauthenticate (DeauthenticationReason.Logout, quit);
			// Without quit the method ends here; with quit but no application instance, any deauth
			// has already run but no broadcast or service stop can follow.
			if (!quit || app == null)
				return;
			// With deauthorize set, the full deauth requested above takes the place of this
			// broadcast; it is sent directly only when quitting without signing out.
			if (!deauthorize)
				app.SendBroadcast (new Intent (ActionFullDeauth));
			app.StopService (new Intent (app, typeof (Services.SelbevioMasterService)));
		}

		/// <summary>
		/// Applies one setting write received by broadcast: a missing or empty settingName is
		/// ignored, while a missing settingValue is stored as null.
		/// </summary>
		class SaveSettingReceiver : BroadcastReceiver
		{
			readonly SqliteSettings settings;

			public SaveSettingReceiver (SqliteSettings settings)
			{
				this.settings = settings;
			}

			public override void OnReceive (Context context, Intent intent)
			{
				var name = intent.GetStringExtra ("settingName");
				if (!String.IsNullOrEmpty (name))
					settings.Set (name, intent.GetStringExtra ("settingValue"));
			}
		}
	}

	static class ImageStoreExtensions
	{
		/// <summary>
		/// Adapts the store's callback to hand back a Bitmap; an image of any other type, or none
		/// at all, reaches done as null.
		/// </summary>
		public static void Get (this ImageStore store, Uri uri, int width, int height, Action<Uri, Bitmap> done)
		{
			store.Load (uri, width, height, (u, image) => done (u, image as Bitmap));
		}
	}
}
