/*
 * Performs the per-process startup of the Android app and supplies the platform pieces that shared
 * code reaches through static implementation slots. OnCreate runs in every process: it routes
 * Hyena logging to logcat, sets the file mode mask, and registers storage, strings, session and
 * crash reporting. It then splits on IsPlayerService, giving the UI process navigation, dialogs, a
 * player frontend and deauth handling, and the player service process a player backend and power
 * control. Two receivers turn deauthentication broadcasts into a sign-in screen or a session
 * deauth. AndroidLogSubmitter builds crash reports from device, memory, network and logcat data,
 * and ObsoleteAndroidBsonSettings exposes a legacy settings file for one-time migration.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Hyena;
using Vernacular;

using Selbevio.Data;
using Selbevio.Local;
using Selbevio.MobileCarrier;
using Selbevio.MobileCarrier.Subscription;
using Selbevio.Net;
using Selbevio.Player;
using Selbevio.Services;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Views;
using Selbevio.Util;

namespace Selbevio
{
	/**** This class contains all of the cross-process essential initialization. ****/

	[Application(Label = "Selbevio",
        Theme = "@style/Theme.BaseTheme",
        Icon="@drawable/theme_oi_launcher_icon",
        HardwareAccelerated=true
    )]
    [MetaData("android.app.default_searchable",
		Value="selbevio.activities.SearchResultsActivity"
    )]
	internal class Application : global::Android.App.Application
    {
		/// <summary>
		/// Tag passed to Hyena.Log by this class and its nested receivers; AndroidLogging later
		/// puts it in front of the message text.
		/// </summary>
		private const string TAG = "Application";

		#region Partner OS Permissions Management

		/// <summary>
		/// Binds the C library's umask, which sets the permission bits removed from files and
		/// directories this process creates and returns the previous mask; OnCreate is its only
		/// caller.
		/// </summary>
		[DllImport ("libc")]
		private static extern int umask (int cmask);

		#endregion

		/// <summary>
		/// Last value given to SetForeground; it starts false, so the first SetForeground(true)
		/// counts as a change.
		/// </summary>
		private bool in_foreground;
		/// <summary>
		/// Cache for AppVersion, filled on first read.
		/// </summary>
		private string app_version;
		/// <summary>
		/// Created and registered only in the UI process; it stays null in the player service
		/// process, which is why Shutdown checks it.
		/// </summary>
		private DeauthenticationReceiver deauth_receiver;

		public Application (IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
		
		/// <summary>
		/// Set in OnCreate and cleared again by Shutdown, so code running after Shutdown sees null.
		/// </summary>
		public static Application Instance {get; private set; }
		
		public string AppVersion {
			get {
				if (app_version == null) {
					// Looks up this package's own info with flags 0, which requests no extra data;
					// the version name is read once and kept for the life of this object.
					var info = PackageManager.GetPackageInfo (PackageName, 0);
					app_version = info.VersionName;
				}

				return app_version;
			}
		}

		public bool IsPlayerService {
			get {
				// OnCreate creates an AndroidApplicationProcess before its first read of this
				// property. If Current were another type, the as-cast would give null and the
				// property access would throw.
				var process = ApplicationProcess.Current as AndroidApplicationProcess;
				return process.IsPlayerService;
			}
		}
		
		Android.App.Activity foreground_activity;
		public Android.App.Activity ForegroundActivity {
			get { return foreground_activity; }
			// Besides storing the activity, this forwards it to the dialog manager when one is
			// registered, which OnCreate does only in the UI process; in the player service
			// process only the field changes.
			set {
				foreground_activity = value;
				if (ImplementationContainer<DialogManagerImplementationBase>.Implementation != null) {
				    ((AndroidDialogManager)ImplementationContainer<DialogManagerImplementationBase>.Implementation)
						.CurrentActivity = value;
				}
			}
		}
		
		public static WifiMode WifiLockMode {
			get {
				// SdkInt is compared as a number: level 11 or lower gets Full, and level 12 and
				// above gets FullHighPerf.
				if ((int)Build.VERSION.SdkInt > 11) {
					return WifiMode.FullHighPerf;
				} else {
					return WifiMode.Full;
				}
			}
		}

		/// <summary>
		/// Installed as the Hyena log handler. It maps Hyena priorities onto logcat levels, writes
		/// everything under one fixed logcat tag, and puts the Hyena tag in front of the message
		/// instead.
		/// </summary>
		private void AndroidLogging (LogEntry entry)
		{
			Android.Util.LogPriority android_log_priority;
           
			switch (entry.Priority) {
				case Hyena.LogPriority.Verbose:
					android_log_priority = Android.Util.LogPriority.Verbose;
					break;
				case Hyena.LogPriority.Debug:
					android_log_priority = Android.Util.LogPriority.Debug;
					break;
				case Hyena.LogPriority.Info:
					android_log_priority = Android.Util.LogPriority.Info;
					break;
				case Hyena.LogPriority.Warning:
					android_log_priority = Android.Util.LogPriority.Warn;
					break;
				case Hyena.LogPriority.Error:
					android_log_priority = Android.Util.LogPriority.Error;
					break;
				// Critical and Emergency both map to Assert, the highest logcat level; only
				// Emergency also submits a report through LogSubmitter.
				case Hyena.LogPriority.Critical:
					android_log_priority = Android.Util.LogPriority.Assert;
					break;
				case Hyena.LogPriority.Emergency:
					android_log_priority = Android.Util.LogPriority.Assert;
					LogSubmitter.SubmitWtfLog (entry.MessageSubject,
                        entry.FormattedMessage,
                        null);
					break;
				// Any priority not listed falls back to Info rather than being dropped.
				default:
					android_log_priority = Android.Util.LogPriority.Info;
					break;
			}

			string tag = entry.Tag;

			// Session.Implementation is checked first because log calls can arrive before OnCreate
			// registers the session. For example, tag "Player" in the background process is
			// written as "Player.BG: text".
			if (Session.Implementation != null && Session.IsInBackgroundProcess) {
				tag += ".BG";
			}

			Android.Util.Log.WriteLine (android_log_priority, "SELBEVIO", string.Format ("{0}: {1}", tag, entry.FormattedMessage));
		}

		public override void OnCreate ()
		{
			base.OnCreate ();
			
			// The handler is installed first so that every message after this point, including the
			// umask result, goes to logcat under the SELBEVIO tag.
			Hyena.Log.Handler = AndroidLogging;
            Hyena.Log.Info (TAG, "OnCreate");

            try {
				// Parses "022" as base 8, giving 18; as a umask this removes write permission for
				// group and others on newly created files.
				int desiredUmask = Convert.ToInt32 ("022", 8);
				int oldMask = umask (desiredUmask);
                // umask always returns the prior mask, so this logs only when the mask actually
                // changed.
                if (oldMask != desiredUmask) {
				    Hyena.Log.Info (TAG, "Changed umask from {0} to {1}", oldMask, desiredUmask);
                }
			} catch (Exception e) {
				Hyena.Log.Info (TAG, e, "Failed to set umask");
			} 

			// Quick hack to make SQLite know about a folder it can delete.
			try {
				string overrideFilePath = Path.Combine (Android.App.Application.Context.FilesDir.ToString (), ".__override__");

				// Directory.Delete without the recursive flag throws if the folder holds anything;
				// that case, like any other failure here, is only logged, so startup continues.
				if (Directory.Exists (overrideFilePath))
					Directory.Delete (overrideFilePath);
			} catch (Exception e) {
				Hyena.Log.Info (TAG, e, "Failed to delete .__override__");
			}

			// Set before the implementations below are registered; AndroidLogSubmitter's
			// AppendHeader and AppendNetworking, and both receivers, read Application.Instance.
			Instance = this;

			// Adds a process-wide certificate check for ServicePointManager-based connections. A
			// server certificate is accepted only when SslPolicyErrors is None, that is, when the
			// chain, name and availability checks all passed.
			ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, policyErrors) => { return policyErrors == SslPolicyErrors.None; };
			
			// Created before the first IsPlayerService read below, which reads
			// ApplicationProcess.Current as an AndroidApplicationProcess.
			new AndroidApplicationProcess (this);
			Thread.CurrentThread.Name = "MainThread";
			
			// OnCreate runs on the main thread, so this Handler is bound to the main looper.
			// ThreadAssist gets a delegate that posts each action there, so the action later runs
			// on the main thread.
			var handler = new Handler ();
			ThreadAssist.InitializeMainThread (x => handler.Post (x));

			// Build our system file paths
			string external_storage_path = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
			// The external path resolves to <external storage>/Android/data/<package>/files, while
			// the internal one is a private app directory; both are handed to FileStorage
			// together.
			external_storage_path = Path.Combine (external_storage_path, "Android", "data", ApplicationInfo.PackageName, "files");
			string internal_storage_path = GetDir ("files", FileCreationMode.Private).AbsolutePath;
			FileStorage.Initialize (new AndroidFileStorageProvider (this, external_storage_path),
                new AndroidFileStorageProvider (this, internal_storage_path));

			// Optimize settings for the player..
			var catalog = new AndroidCatalog (Resources, typeof (Resource.String));
			catalog.MessageFilter = m => Partner.GetBrandedString(m);
			Catalog.Implementation = catalog;

			// Once this is set, AndroidLogging starts appending .BG to entries logged from the
			// background process.
			Session.Implementation = new AndroidSession (this);
			ImplementationContainer<MobileCarrierHelperBase>.Implementation = new AndroidMobileCarrierHelper (this);
			var log_submitter = new AndroidLogSubmitter ();
			// Java-side uncaught exceptions and managed unhandled exceptions both end up in the
			// same submitter, which is also registered as the shared LogSubmitterBase.
			Java.Lang.Thread.DefaultUncaughtExceptionHandler = log_submitter.JavaUncaughtExceptionHandler;
			AppDomain.CurrentDomain.UnhandledException += log_submitter.UnhandledException;
			ImplementationContainer<LogSubmitterBase> .Implementation = log_submitter;

			// Each Android process runs this OnCreate, so this branch decides which half of the
			// app the process hosts: UI pieces here, and playback pieces in the else branch.
			if (IsPlayerService == false) {
				ImplementationContainer<NavigationManagerImplementationBase>.Implementation = new AndroidNavigationManager (this) ;
				ImplementationContainer<DialogManagerImplementationBase>.Implementation = new AndroidDialogManager ();
				ImplementationContainer<ISelbevioPlayerFrontend>.Implementation = new AndroidPlayerFrontend (this);

				ImplementationContainer<ISubscriptionHelper>.Implementation = new AndroidSubscriptionHelper (this);

				// Catch Deauthentication Broadcasts
				deauth_receiver = new DeauthenticationReceiver();
				// Registered at runtime for the partial deauth action only; Shutdown unregisters
				// it.
				RegisterReceiver(deauth_receiver, 
					new IntentFilter (AndroidSession.ActionPartialDeauth));

				// Start the master service.
				StartService (new Intent(this, typeof (SelbevioMasterService)));
			} else {
				ImplementationContainer<SelbevioPlayerBackend>.Implementation = new AndroidPlayerBackend (this,
                    new ComponentName (this, Java.Lang.Class.FromType (typeof (RemoteControlReceiver))));
				ImplementationContainer<PowerImplementationBase>.Implementation = new AndroidPower (this);
			}
		}
		
		public override void OnTerminate ()
		{
			Hyena.Log.Info (TAG, "OnTerminate");
			
			Shutdown ();
			base.OnTerminate ();
		}

		/// <summary>
		/// Calls that repeat the current state are ignored, so the master service hears only real
		/// transitions; if the service is not running, the new state is still recorded.
		/// </summary>
		public void SetForeground (bool foreground)
		{
			if (in_foreground != foreground) {
				in_foreground = foreground;
				
				var service = SelbevioMasterService.Instance;
				if (service != null) {
					service.OnForegroundStateChanged (foreground);
				}
			}
		}
		
		/// <summary>
		/// Undoes what OnCreate set up in the UI process; in the player service process it only
		/// clears Instance.
		/// </summary>
		public void Shutdown ()
		{
			if (IsPlayerService == false) {
				if (deauth_receiver != null) {
					UnregisterReceiver (deauth_receiver);
				}
				StopService(new Intent(this, typeof (SelbevioMasterService)));
			}
			
			Instance = null;
		}

		#region Receivers

		// There are two ways we could find ourselves needing to handle a deauth event:
		// 
		// 1 - The session broadcasts a deauth, this code: DeauthenticationReceiver

		private class DeauthenticationReceiver : BroadcastReceiver
		{
			/// <summary>
			/// The reason comes from the int extra deauthReasonExtra. MaximumConcurrentStreams gets
			/// its own message, and the six other listed reasons share the expiry message. A
			/// missing extra or any other value leaves message null, and that null is still passed
			/// to the sign-in view.
			/// </summary>
			public override void OnReceive (Context context, Intent intent)
			{
				Hyena.Log.Error (TAG, "Received deauth broadcast");

				string message = null;
				if (intent.HasExtra ("deauthReasonExtra")) {
					switch ((DeauthenticationReason)intent.GetIntExtra ("deauthReasonExtra", 0)) {
						case DeauthenticationReason.MaximumConcurrentStreams:
							message = Catalog.GetString ("You have been logged out because you started playing from another location. You can resume from this location by logging in again.");
							break;
						case DeauthenticationReason.Unknown:
						case DeauthenticationReason.Failed:
						case DeauthenticationReason.Logout:
						case DeauthenticationReason.NoSubscription:
						case DeauthenticationReason.Busy:
						case DeauthenticationReason.Disabled:
							message = Catalog.GetString ("Your authentication has expired, please log in again.");
							break;
					}
				}

				// Turns manual sync mode off for offline sync before leaving for sign-in, but only
				// when a session with offline sync exists.
				if (Session.Implementation != null && Session.OfflineSync != null) {
					Session.OfflineSync.Coordinator.Controller.SetManualSyncMode (false);
				}

				// Navigation to sign-in happens only while an activity is in the foreground;
				// otherwise only the sync mode change above takes effect.
				if (Application.Instance.ForegroundActivity != null) {
					var data = new Dictionary<string, string>(1);
					data.Add ("showDeauthedMessage", message);
					NavigationManager.Navigate (typeof(ISignInView), data);
				}
			}
		}

		// 2 - The player backend notifies us about a deauth. We need to do the same handling of deauth as #1.
		// Note: These IntentFilters need to match the actions of the player backend
		[IntentFilter(new string[]{"com.selbevio.oi.android.ui.session.backend.PartialDeauth", 
			"com.selbevio.oi.android.ui.session.backend.FullDeauth"})]
		[BroadcastReceiver]
		private class BackendDeauthenticationReceiver : BroadcastReceiver
		{
			// Declared to the manifest through the attributes above, so it receives the backend's
			// actions without runtime registration. A missing extra yields reason 0. Only the UI
			// process acts: the FullDeauth action passes true, and the PartialDeauth action passes
			// false.
			public override void OnReceive (Context context, Intent intent)
			{
				Hyena.Log.Error (TAG, "Received deauth from backend!");
				DeauthenticationReason reason = (DeauthenticationReason) intent.GetIntExtra("deauthReasonExtra", 0);
				if ( Instance.IsPlayerService == false && Session.Implementation != null)
				{
					Hyena.Log.Error (TAG, "Deauthenticating the frontend");
					Session.Deauthenticate (reason, intent.Action == "com.selbevio.oi.android.ui.session.backend.FullDeauth");
				}
			}
		}

		#endregion
	}

	internal class AndroidLogSubmitter : LogSubmitterBase
	{
        /// <summary>
        /// -d dumps the current log and exits, so the read loop in AppendLog reaches end of stream.
        /// -v time adds timestamps, and -s with the filter string limits output to the listed tags.
        /// </summary>
        private static string[] logcat_command_line = {
            "logcat", "-d", "-v", "time",
			"-s", "AndroidRuntime:E System.err:* SELBEVIO:* MediaPlayer:*"
		};

		/// <summary>
		/// AppendLog reads at most this many lines. The counter is tested before each read: after
		/// the 256th line it equals 256, the test fails and reading stops.
		/// </summary>
		private const int max_log_lines = 256;

        /// <summary>
        /// Adapts a Java uncaught exception to SubmitCrashLog by passing its message and stack
        /// trace text.
        /// </summary>
        public class DalvikUncaughtExceptionHandler : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
        {
            private AndroidLogSubmitter log_submitter;

            public DalvikUncaughtExceptionHandler (AndroidLogSubmitter logSubmitter)
            {
                log_submitter = logSubmitter;
            }

            void Java.Lang.Thread.IUncaughtExceptionHandler.UncaughtException (Java.Lang.Thread thread, Java.Lang.Throwable ex)
            {
                log_submitter.SubmitCrashLog (ex.Message, ex.StackTrace);
            }
        }

		/// <summary>
		/// OnCreate installs this as Java's default uncaught exception handler.
		/// </summary>
		public readonly DalvikUncaughtExceptionHandler JavaUncaughtExceptionHandler;
		
		public AndroidLogSubmitter () : base()
		{
			base.Initialize();
			JavaUncaughtExceptionHandler = new DalvikUncaughtExceptionHandler (this);
        }

        protected override string AppName {
            get {
                return "android";
            }
        }

		/// <summary>
		/// Each value is read inside SafeProperty through a lambda rather than directly here.
		/// Sections are user, device, time and app, memory, and running processes, each followed by
		/// a blank line.
		/// </summary>
		protected override void AppendHeader (StringBuilder sb)
		{
			sb.AppendLine ("User id   : " + SafeProperty(() => Session.CurrentUser.ObjectKey));
			sb.AppendLine ("User email: " + SafeProperty(() => Session.Email));
			sb.AppendLine ();
			
			sb.AppendLine ("Manufacturer     : " + SafeProperty(() => Build.Manufacturer));
			sb.AppendLine ("Model            : " + SafeProperty(() => Build.Model));
			sb.AppendLine ("Product          : " + SafeProperty(() => Build.Product));
			sb.AppendLine ("Device           : " + SafeProperty(() => Build.Device));
			sb.AppendLine ("Display          : " + SafeProperty(() => Build.Display));
			sb.AppendLine ("Android Version  : " + SafeProperty(() => Build.VERSION.Release));
			sb.AppendLine ("User Agent       : " + SafeProperty(() => Session.Settings.Get<string>("background.useragent", null)));
			sb.AppendLine ();
			
			sb.AppendLine ("Time              : " + SafeProperty (() => DateTime.UtcNow.ToString ()));
			sb.AppendLine ("TimeZone          : " + SafeProperty (() => TimeZone.CurrentTimeZone.StandardName));
			// Only the whole hours of the offset are shown: an offset of +5:30 prints 5.
			sb.AppendLine ("UTC Offset        : " + SafeProperty (() => TimeZone.CurrentTimeZone.GetUtcOffset (DateTime.Now).Hours.ToString ()));
			sb.AppendLine ("Astromech Version : " + SafeProperty (() => Application.Instance.AppVersion));
			sb.AppendLine ("Astromech Package : " + SafeProperty (() => Application.Instance.PackageName));
			sb.AppendLine ("Background Process: " + SafeProperty (() => Session.IsInBackgroundProcess.ToString ()));
			sb.AppendLine ();

			// process is null if Current is not an AndroidApplicationProcess. The resulting
			// exception, like any from MemoryInfo, is caught and written into the report, and the
			// memory block below is then skipped.
			var process = ApplicationProcess.Current as AndroidApplicationProcess;
			ActivityManager.MemoryInfo memory_info = null;
			try {
				memory_info = process.MemoryInfo;
			} catch (Exception e) {
				sb.AppendLine ("Memory Info Not Available: " + e.ToString ());
			}
			
			if (memory_info != null) {
                sb.AppendLine ("Memory Class      : " + SafeProperty (() => process.MemoryClass.ToString ()) + "MB");
				sb.AppendLine ("Available Memory  : " + SafeProperty (() => memory_info.AvailMem.ToString ()));
				sb.AppendLine ("Is Low Memory     : " + SafeProperty (() => memory_info.LowMemory.ToString ()));
				sb.AppendLine ("Low Mem Threshold : " + SafeProperty (() => memory_info.Threshold.ToString ()));
				sb.AppendLine ();
			}

            sb.AppendLine ("Java Total Memory : " + SafeProperty (() => global::Java.Lang.Runtime.GetRuntime ().TotalMemory ().ToString ()));
            sb.AppendLine ("Java Max Memory   : " + SafeProperty (() => global::Java.Lang.Runtime.GetRuntime ().MaxMemory ().ToString ()));
            sb.AppendLine ("Mono Allocd Memory: " + SafeProperty (() => GC.GetTotalMemory (false).ToString ()));
			sb.AppendLine ();

			// Lists every running process that ActivityManager returns, with its importance value.
			var manager = Application.Instance.GetSystemService ("activity") as ActivityManager;
			if (manager != null) {
				sb.AppendLine ("Processes:");
				foreach (var proc in manager.RunningAppProcesses) {
					sb.AppendFormat ("  {0} ({1})", proc.ProcessName, proc.Importance);
					sb.AppendLine ();
				}
				sb.AppendLine ();
			}
		}

		/// <summary>
		/// Any exception, such as a missing wifi manager, ends the section with its message. The
		/// finally block adds a blank line in both cases, so the next section starts apart.
		/// </summary>
		protected override void AppendNetworking (StringBuilder sb)
		{
			sb.AppendLine ("Connection Status:");

			try {
				var app = Application.Instance;
				var wifi_manager = app.GetSystemService ("wifi") as WifiManager;
				var wifi_info = wifi_manager.ConnectionInfo;
				var mobile_helper = new AndroidMobileCarrierHelper(app);
				
				if (wifi_info != null) {
					sb.AppendLine ("Wireless Network    : " + SafeProperty (() => wifi_info.ToString ()));
				} else {
					sb.AppendLine ("Wireless Network    : Unknown");
				}
				sb.AppendLine ("MCC+MNC             : " + SafeProperty (() => mobile_helper.CarrierMccMnc));
			} catch (Exception e) {
				sb.AppendLine ("Exception getting Networking: " + e.Message);
			} finally {
				sb.AppendLine ();
			}
		}

		protected override void AppendLog (StringBuilder sb)
		{
			sb.AppendLine ("Android Log:");

			try {
				// Runs logcat as a child process and reads its standard output; both are disposed
				// when done, even if reading fails.
				using (var process = global::Java.Lang.Runtime.GetRuntime ().Exec (logcat_command_line)) {
					using (var reader = new StreamReader (process.InputStream)) {
                        int log_lines = 0;
						string line;
						while (log_lines++ < max_log_lines &&
                               (line = reader.ReadLine ()) != null) {
							sb.AppendLine (line);
						}
					}
				}
			} catch (Exception e) {
				// A failure to start or read logcat is written into the report instead of ending
				// it.
				sb.AppendLine ("Exception: " + e.Message);
			} finally {
				sb.AppendLine ();
			}
		}
	}

	/// <summary>
	/// Wraps the legacy settings file in isolated storage so that BsonStreamSettings can read it
	/// during migration; instances exist only through GetForMigration.
	/// </summary>
	internal sealed class ObsoleteAndroidBsonSettings : BsonStreamSettings
	{
		private const string TAG = "ObsoleteAndroidBsonSettings";

		private const string SETTINGS_PATH = "selbevio.txt";

		// callers should transition to this class to access the existing
		// settings file to migrate settings, then call FinishMigration to
		// clean up
		private ObsoleteAndroidBsonSettings () { }

		/// <summary>
		/// Returns null when the file is absent, so callers must check the result before migrating.
		/// </summary>
		public static ObsoleteAndroidBsonSettings GetForMigration ()
		{
			if (IsolatedStorageFile.GetUserStoreForDomain ().FileExists (SETTINGS_PATH)) {
				return new ObsoleteAndroidBsonSettings ();
			}
			return null;
		}

		/// <summary>
		/// Deleting the file ends migration, because later GetForMigration calls return null;
		/// failures are logged, not thrown.
		/// </summary>
		public void FinishMigration ()
		{
			try {
				IsolatedStorageFile.GetUserStoreForDomain ().DeleteFile (SETTINGS_PATH);
				Hyena.Log.Info (TAG, "Legacy BSON settings file deleted");
			} catch (Exception e) {
				Hyena.Log.Error (TAG, e, "Unable to delete legacy BSON settings file");
			}
		}
			
		/// <summary>
		/// Every read or write by the base class opens the file through this, with the mode and
		/// access that the base class asks for.
		/// </summary>
		protected override Stream OpenStream (FileMode mode, FileAccess access) 
		{
			return new IsolatedStorageFileStream (SETTINGS_PATH, mode, access);
		}
	}
}
