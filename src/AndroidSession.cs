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
			background = process != null && process.IsPlayerService;
			settings = new AndroidSettings (context, background);
			OfflineSync = new AndroidOfflineSync ();
			if (!background) {
				UpdateMonitor = new AndroidUpdateMonitor (context);
				context.RegisterReceiver (new SaveSettingReceiver (settings), new IntentFilter (ActionSaveSetting));
			}
		}

		public override SqliteSettings Settings {
			get { return settings; }
		}

		public override bool IsInBackgroundProcess {
			get { return background; }
		}

		public static void Kill (bool deauthorize, bool quit)
		{
			throw new NotImplementedException ();
		}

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
		public static void Get (this ImageStore store, Uri uri, int width, int height, Action<Uri, Bitmap> done)
		{
			store.Load (uri, width, height, (u, image) => done (u, image as Bitmap));
		}
	}
}
