using System;
using Selbevio.Data;
using Selbevio.Data.API;
using Selbevio.Local;
using Selbevio.Local.Sqlite;
using Selbevio.Net;
using Selbevio.Net.Client;
using Selbevio.Net.Secret;

namespace Selbevio
{
	public enum SessionStatus { LoggedOut, LoggingIn, LoggedIn, SessionAttached }

	public enum DeauthenticationReason
	{
		Unknown, Failed, Logout, NoSubscription, Busy, Disabled, MaximumConcurrentStreams, PlaybackReportsPermissionDenied
	}

	public abstract class SessionImplementationBase
	{
		SessionStatus status;

		protected SessionImplementationBase ()
		{
			WebService = new WebService (this);
			Images = new ImageStore ();
			SubscriptionMonitor = new SubscriptionMonitor ();
		}

		public abstract SqliteSettings Settings { get; }
		public abstract bool IsInBackgroundProcess { get; }

		public WebService WebService { get; protected set; }
		public ImageStore Images { get; protected set; }
		public SubscriptionMonitor SubscriptionMonitor { get; protected set; }
		public UpdateMonitor UpdateMonitor { get; protected set; }
		public OfflineSync OfflineSync { get; protected set; }
		public User CurrentUser { get; protected set; }

		public event EventHandler<SessionStatusArgs> SessionStatusChanged;
		public event EventHandler ConnectionStatusChanged;

		public SessionStatus CurrentSessionStatus {
			get { return status; }
			protected set {
				if (status == value)
					return;
				var old = status;
				status = value;
				var handler = SessionStatusChanged;
				if (handler != null)
					handler (this, new SessionStatusArgs (old, value));
			}
		}

		public virtual bool IsAuthenticated {
			get { return CurrentUser != null && (status == SessionStatus.LoggedIn || status == SessionStatus.SessionAttached); }
		}

		public virtual bool IsSelbevioServiceAccessible {
			get { return !ManualOffline; }
		}

		public bool ManualOffline {
			get { return Settings.Get ("ManualOffline", false); }
			set {
				if (ManualOffline == value)
					return;
				Settings.Set ("ManualOffline", value);
				OnConnectionStatusChanged ();
			}
		}

		public string Email {
			get { return Settings.Get<string> ("Email", null); }
		}

		public string Password {
			get { return Settings.UnsecureString (Settings.Get<byte[]> ("Password", null)); }
		}

		public bool AcceptedEula {
			get { return Settings.Get ("AcceptedEula", false); }
			set { Settings.Set ("AcceptedEula", value); }
		}

		public AutoSyncSetting EnableAutoSyncing {
			get { return (AutoSyncSetting)Settings.Get ("EnableAutoSyncing", (int)AutoSyncSetting.Off); }
			set { Settings.Set ("EnableAutoSyncing", (int)value); }
		}

		public HighQualityStreamSetting EnableHighQualityStreams {
			get { return (HighQualityStreamSetting)Settings.Get ("EnableHighQualityStreams", (int)HighQualityStreamSetting.Never); }
			set { Settings.Set ("EnableHighQualityStreams", (int)value); }
		}

		protected void OnConnectionStatusChanged ()
		{
			var handler = ConnectionStatusChanged;
			if (handler != null)
				handler (this, EventArgs.Empty);
		}

		public virtual void Deauthenticate (DeauthenticationReason reason, bool full)
		{
			throw new NotImplementedException ();
		}
	}

	public static class Session
	{
		public static SessionImplementationBase Implementation { get; set; }

		public static SqliteSettings Settings { get { return Implementation.Settings; } }
		public static bool IsInBackgroundProcess { get { return Implementation.IsInBackgroundProcess; } }
		public static WebService WebService { get { return Implementation.WebService; } }
		public static ImageStore Images { get { return Implementation.Images; } }
		public static SubscriptionMonitor SubscriptionMonitor { get { return Implementation.SubscriptionMonitor; } }
		public static UpdateMonitor UpdateMonitor { get { return Implementation.UpdateMonitor; } }
		public static OfflineSync OfflineSync { get { return Implementation.OfflineSync; } }
		public static User CurrentUser { get { return Implementation.CurrentUser; } }
		public static SessionStatus CurrentSessionStatus { get { return Implementation.CurrentSessionStatus; } }
		public static bool IsAuthenticated { get { return Implementation.IsAuthenticated; } }
		public static bool IsSelbevioServiceAccessible { get { return Implementation.IsSelbevioServiceAccessible; } }
		public static string Email { get { return Implementation.Email; } }
		public static string Password { get { return Implementation.Password; } }

		public static bool ManualOffline {
			get { return Implementation.ManualOffline; }
			set { Implementation.ManualOffline = value; }
		}

		public static bool AcceptedEula {
			get { return Implementation.AcceptedEula; }
			set { Implementation.AcceptedEula = value; }
		}

		public static AutoSyncSetting EnableAutoSyncing {
			get { return Implementation.EnableAutoSyncing; }
			set { Implementation.EnableAutoSyncing = value; }
		}

		public static HighQualityStreamSetting EnableHighQualityStreams {
			get { return Implementation.EnableHighQualityStreams; }
			set { Implementation.EnableHighQualityStreams = value; }
		}

		public static event EventHandler<SessionStatusArgs> SessionStatusChanged {
			add { Implementation.SessionStatusChanged += value; }
			remove { Implementation.SessionStatusChanged -= value; }
		}

		public static event EventHandler ConnectionStatusChanged {
			add { Implementation.ConnectionStatusChanged += value; }
			remove { Implementation.ConnectionStatusChanged -= value; }
		}

		public static void Deauthenticate (DeauthenticationReason reason, bool full)
		{
			Implementation.Deauthenticate (reason, full);
		}
	}
}
