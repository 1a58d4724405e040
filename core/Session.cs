/*
 * Keeps the signed-in account, its stored credentials and the app's user choices in a base class
 * that each platform subclasses; the static Session forwards each of its members to the one
 * instance in Session.Implementation. Authenticate signs in and hands success to Attach, which
 * writes the e-mail, secured password, secured token and user JSON to Settings; Restore reads them
 * back at start, and Deauthenticate removes them. Every status change goes through the
 * CurrentSessionStatus setter, which raises SessionStatusChanged. Sign-in results are moved to the
 * main thread before any state changes.
 */
using System;
using System.Text.Json;
using Hyena;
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
		/// <summary>
		/// Starts as LoggedOut, the enum's first value.
		/// </summary>
		SessionStatus status;

		/// <summary>
		/// UpdateMonitor and OfflineSync are not created here and stay null until a subclass sets
		/// them.
		/// </summary>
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
			// Raises SessionStatusChanged with the old and new value only on a real change, so
			// assigning the current status again fires nothing.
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
			// A user alone is not enough: LoggingIn and LoggedOut read as false.
			get { return CurrentUser != null && (status == SessionStatus.LoggedIn || status == SessionStatus.SessionAttached); }
		}

		public virtual bool IsSelbevioServiceAccessible {
			get { return !ManualOffline; }
		}

		public bool ManualOffline {
			get { return Settings.Get ("ManualOffline", false); }
			// ConnectionStatusChanged fires only when the stored flag really changes.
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
			// Stored as secured bytes and turned back into a string on each read; Token works the
			// same way.
			get { return Settings.UnsecureString (Settings.Get<byte[]> ("Password", null)); }
		}

		public bool AcceptedEula {
			get { return Settings.Get ("AcceptedEula", false); }
			set { Settings.Set ("AcceptedEula", value); }
		}

		public AutoSyncSetting EnableAutoSyncing {
			// Kept as an int; with nothing stored the default is Off, the same value 0 as Never.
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

		const string TokenSetting = "SessionToken";
		const string UserSetting = "CurrentUser";

		public string Token {
			get { return Settings.UnsecureString (Settings.Get<byte[]> (TokenSetting, null)); }
		}

		// Signs in at the service; on success the account is kept and the status goes through
		// LoggedIn to SessionAttached. done runs on the main thread.
		public void Authenticate (string email, string password, Action<SelbevioResult<User>> done)
		{
			// An authenticated session keeps its status while signing in again, so a failed
			// renewal leaves it as it was; only a status set to LoggingIn here falls back to
			// LoggedOut.
			if (!IsAuthenticated)
				CurrentSessionStatus = SessionStatus.LoggingIn;
			WebService.SignIn (email, password, result => ThreadAssist.ProxyToMain (() => {
				// The e-mail returned by the server is kept when present, else the typed one. done
				// receives CurrentUser, just set by Attach, or the sign-in error.
				if (result.IsSuccess)
					Attach (result.Result.Email ?? email, password, result.Result);
				else if (CurrentSessionStatus == SessionStatus.LoggingIn)
					CurrentSessionStatus = SessionStatus.LoggedOut;
				if (done != null)
					done (result.IsSuccess ? new SelbevioResult<User> (CurrentUser) : new SelbevioResult<User> (result.Error));
			}));
		}

		/// <summary>
		/// Stores the account before changing status, so status listeners can already read Token
		/// and CurrentUser. From SessionAttached the status steps back to LoggedIn and then
		/// returns, raising two events.
		/// </summary>
		void Attach (string email, string password, SignInResult signin)
		{
			Settings.Set ("Email", email);
			Settings.Set ("Password", Settings.SecureString (password));
			Settings.Set (TokenSetting, Settings.SecureString (signin.Token));
			Settings.Set (UserSetting, signin.UserJson);
			CurrentUser = signin.User;
			if (CurrentSessionStatus != SessionStatus.LoggedIn)
				CurrentSessionStatus = SessionStatus.LoggedIn;
			CurrentSessionStatus = SessionStatus.SessionAttached;
		}

		// The account kept from an earlier run is signed in at once (LoggedIn); the UI process then
		// signs in again for a fresh session, and a refusal (not a network failure) signs it out.
		protected void Restore ()
		{
			var json = Settings.Get<string> (UserSetting, null);
			var email = Email;
			var password = Password;
			// All four stored values are required; if one is missing nothing changes.
			if (json == null || email == null || password == null || Token == null)
				return;
			// Unreadable user JSON ends the restore with user and status unchanged.
			try {
				CurrentUser = ModelReader.User (JsonDocument.Parse (json).RootElement);
			} catch (JsonException) {
				return;
			}
			// In the background process the status stays LoggedIn and no sign-in is attempted.
			CurrentSessionStatus = SessionStatus.LoggedIn;
			if (!IsInBackgroundProcess)
				Authenticate (email, password, result => {
					// A network error keeps the restored session, so starting without a connection
					// does not sign the user out.
					if (!result.IsSuccess && result.Error.Code != WebService.NetworkError)
						Deauthenticate (DeauthenticationReason.Failed, false);
				});
		}

		internal void OnSessionRefused (string token)
		{
			if (!IsInBackgroundProcess)
				ThreadAssist.ProxyToMain (() => {
					// Only the current token counts, so a refusal of an older token, replaced by a
					// later sign-in, leaves the new session alone.
					if (IsAuthenticated && token == Token)
						Deauthenticate (DeauthenticationReason.Failed, false);
				});
		}

		// Forgets the session, the user and the password (a full deauth the e-mail address too),
		// then tells the app (OnDeauthenticated).
		public virtual void Deauthenticate (DeauthenticationReason reason, bool full)
		{
			// Makes repeated calls harmless: with no user and LoggedOut status nothing is logged,
			// sent or raised.
			if (CurrentUser == null && CurrentSessionStatus == SessionStatus.LoggedOut)
				return;
			Log.Info ("Session", "Deauthenticate: {0}, full: {1}", reason, full);
			// Sign-out is sent while the token is still stored, before it is removed below.
			if (Token != null)
				WebService.SignOut (null);
			// With read-only settings the stored account stays, but the user and status in memory
			// are still cleared.
			if (!Settings.ReadOnly) {
				Settings.Remove (TokenSetting);
				Settings.Remove (UserSetting);
				Settings.Remove ("Password");
				if (full)
					Settings.Remove ("Email");
			}
			CurrentUser = null;
			// Status listeners run before OnDeauthenticated.
			CurrentSessionStatus = SessionStatus.LoggedOut;
			OnDeauthenticated (reason, full);
		}

		protected virtual void OnDeauthenticated (DeauthenticationReason reason, bool full)
		{
		}
	}

	public static class Session
	{
		/// <summary>
		/// Must be set before any other member is used; each one reads it without a null check.
		/// </summary>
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

		/// <summary>
		/// Handlers attach to the instance current at that moment; replacing Implementation later
		/// leaves them on the old one.
		/// </summary>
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

		public static void Authenticate (string email, string password, Action<SelbevioResult<User>> done)
		{
			Implementation.Authenticate (email, password, done);
		}
	}
}
