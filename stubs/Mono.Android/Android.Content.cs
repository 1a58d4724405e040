// Stand-in for the Android platform: Android.Content (contexts, intents and filters, receivers, providers, preferences, dialogs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string ActivityService = "activity";
		public const string AudioService = "audio";
		public const string InputMethodService = "input_method";
		public const string NotificationService = "notification";
		public const string PowerService = "power";
		public const string SearchService = "search";
		public const string TelephonyService = "phone";
		public const string WifiService = "wifi";
		public const string WindowService = "window";

		protected Context () { }
		protected Context (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }

		public abstract string PackageName { get; }
		public abstract PM.PackageManager PackageManager { get; }
		public abstract PM.ApplicationInfo ApplicationInfo { get; }
		public abstract Res.Resources Resources { get; }
		public abstract Java.IO.File FilesDir { get; }
		public abstract Java.IO.File GetDir (string name, FileCreationMode mode);
		public abstract ISharedPreferences GetSharedPreferences (string name, FileCreationMode mode);
		public abstract Java.Lang.Object GetSystemService (string name);
		public abstract Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter);
		public abstract Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter, ReceiverFlags flags);
		public abstract void UnregisterReceiver (BroadcastReceiver receiver);
		public abstract void SendBroadcast (Intent intent);
		public abstract void StartActivity (Intent intent);
		public abstract ComponentName StartService (Intent service);
		public abstract bool StopService (Intent service);
		public abstract bool BindService (Intent service, IServiceConnection conn, Bind flags);
		public abstract void UnbindService (IServiceConnection conn);
	}

	public class ContextWrapper : Context
	{
		Context base_context;
		public ContextWrapper (Context @base) { base_context = @base; }
		protected ContextWrapper (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
		internal ContextWrapper () { }
		internal void AttachBaseContext (Context @base) => base_context = @base;
		/// <summary>
		/// An unattached wrapper throws NotImplementedException here, where Android fails with a
		/// NullPointerException.
		/// </summary>
		Context B => base_context ?? throw new NotImplementedException ("this context is not attached to a host yet");

		public override string PackageName => B.PackageName;
		public override PM.PackageManager PackageManager => B.PackageManager;
		public override PM.ApplicationInfo ApplicationInfo => B.ApplicationInfo;
		public override Res.Resources Resources => B.Resources;
		public override Java.IO.File FilesDir => B.FilesDir;
		public override Java.IO.File GetDir (string name, FileCreationMode mode) => B.GetDir (name, mode);
		public override ISharedPreferences GetSharedPreferences (string name, FileCreationMode mode) => B.GetSharedPreferences (name, mode);
		public override Java.Lang.Object GetSystemService (string name) => B.GetSystemService (name);
		public override Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter) => B.RegisterReceiver (receiver, filter);
		public override Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter, ReceiverFlags flags) => B.RegisterReceiver (receiver, filter, flags);
		public override void UnregisterReceiver (BroadcastReceiver receiver) => B.UnregisterReceiver (receiver);
		public override void SendBroadcast (Intent intent) => B.SendBroadcast (intent);
		public override void StartActivity (Intent intent) => B.StartActivity (intent);
		public override ComponentName StartService (Intent service) => B.StartService (service);
		public override bool StopService (Intent service) => B.StopService (service);
		public override bool BindService (Intent service, IServiceConnection conn, Bind flags) => B.BindService (service, conn, flags);
		public override void UnbindService (IServiceConnection conn) => B.UnbindService (conn);
	}

	// The process's own context (what ContextImpl is on a phone): files, preferences, system services, and the calls that the Device routes.
	sealed class ContextImpl : Context
	{
		internal App.Application App;
		readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object> ();
		readonly Dictionary<string, SharedPreferences> prefs = new Dictionary<string, SharedPreferences> ();
		readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, ReceiverFlags Flags)> receivers = new List<(BroadcastReceiver, IntentFilter, ReceiverFlags)> ();
		readonly Dictionary<long, (IServiceConnection Connection, string Class)> connections = new Dictionary<long, (IServiceConnection, string)> ();
		long next_connection;
		Res.Resources resources;

		public override string PackageName => Host.Package;
		public override PM.PackageManager PackageManager => (PM.PackageManager) Service ("package", () => new PM.HostPackageManager ());
		public override PM.ApplicationInfo ApplicationInfo => new PM.ApplicationInfo { PackageName = Host.Package };
		public override Res.Resources Resources => resources ??= new Res.Resources ();
		public override Java.IO.File FilesDir => Dir ("files");
		public override Java.IO.File GetDir (string name, FileCreationMode mode) => Dir ("app_" + name);

		static Java.IO.File Dir (string name)
		{
			var f = new Java.IO.File (System.IO.Path.Combine (Host.DataDir, name));
			f.Mkdirs ();
			return f;
		}

		public override ISharedPreferences GetSharedPreferences (string name, FileCreationMode mode)
		{
			lock (prefs)
				return prefs.TryGetValue (name, out var p) ? p : prefs[name] = new SharedPreferences (System.IO.Path.Combine (Dir ("shared_prefs").AbsolutePath, name + ".xml"));
		}

		Java.Lang.Object Service (string name, Func<Java.Lang.Object> create)
		{
			lock (services)
				return services.TryGetValue (name, out var s) ? s : services[name] = create ();
		}

		public override Java.Lang.Object GetSystemService (string name) => Service (name, () => name switch {
			ActivityService => new App.ActivityManager (),
			AudioService => new Media.AudioManager (),
			InputMethodService => new Views.InputMethods.InputMethodManager (),
			NotificationService => new App.NotificationManager (),
			PowerService => new PowerManager (),
			SearchService => new App.SearchManager (),
			TelephonyService => new Telephony.TelephonyManager (),
			WifiService => new Net.Wifi.WifiManager (),
			WindowService => new Views.WindowManager (new Views.Display (Resources.DisplayMetrics)),
			"layout_inflater" => new Views.ResourceLayoutInflater ((Context) App ?? this),
			_ => null
		});

		public override Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter) => RegisterReceiver (receiver, filter, ReceiverFlags.Exported);

		public override Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter, ReceiverFlags flags)
		{
			lock (receivers)
				receivers.Add ((receiver, filter, flags));
			return filter.Actions.Select (a => Host.FromWire (Host.Ask ("sticky", a))).OfType<Intent> ().FirstOrDefault ();
		}

		bool Registered (BroadcastReceiver r) { lock (receivers) return receivers.Exists (x => x.Receiver == r); }

		public override void UnregisterReceiver (BroadcastReceiver receiver)
		{
			lock (receivers)
				if (receivers.RemoveAll (r => r.Receiver == receiver) == 0)
					throw new Java.Lang.IllegalArgumentException ("Receiver not registered: " + receiver);
		}

		public override void SendBroadcast (Intent intent) => Host.Ask ("broadcast", intent.ToWire ());
		/// <summary>
		/// There is no NewTask check here; Android throws when a context that is not an activity
		/// starts an activity without that flag.
		/// </summary>
		public override void StartActivity (Intent intent) => Host.Ask ("start-activity", intent.ToWire (), -1);

		public override ComponentName StartService (Intent service) =>
			Host.Ask ("service", "start", service.ToWire (), 0L) is string cls ? new ComponentName (Host.Package, cls) : null;

		public override bool StopService (Intent service) => Host.Ask ("service", "stop", service.ToWire (), 0L) != null;

		public override bool BindService (Intent service, IServiceConnection conn, Bind flags)
		{
			long id;
			lock (connections)
				id = Process.Pid * 1000000L + ++next_connection;
			var cls = Host.Ask ("service", "bind", service.ToWire (), id) as string;
			if (cls != null)
				lock (connections)
					connections[id] = (conn, cls);
			return cls != null;
		}

		public override void UnbindService (IServiceConnection conn)
		{
			KeyValuePair<long, (IServiceConnection Connection, string Class)> c;
			lock (connections) {
				c = connections.FirstOrDefault (p => p.Value.Connection == conn);
				if (c.Value.Class == null)
					throw new Java.Lang.IllegalArgumentException ("Service not registered: " + conn);
				connections.Remove (c.Key);
			}
			Host.Ask ("service", "unbind", c.Value.Class, c.Key);
		}

		internal void Connected (long id, string cls, IBinder binder)
		{
			(IServiceConnection Connection, string Class) c;
			lock (connections)
				if (!connections.TryGetValue (id, out c))
					return;
			if (binder != null)
				c.Connection.OnServiceConnected (new ComponentName (Host.Package, cls), binder);
		}

		// A broadcast reaches the receivers registered in this process and those its manifest declares.
		internal void Deliver (Intent intent)
		{
			if (intent.Component == null) {
				(BroadcastReceiver Receiver, IntentFilter Filter, ReceiverFlags Flags)[] all;
				lock (receivers)
					all = receivers.ToArray ();
				foreach (var r in all)
					if (r.Filter.Matches (intent) && Registered (r.Receiver) && (intent.FromApp || !r.Flags.HasFlag (ReceiverFlags.NotExported)))
						Receive (r.Receiver, intent);
			}
			foreach (var e in Host.Manifest)
				if (e["kind"] as string == "receiver" && e["process"] as string == Host.ProcessName
					&& (intent.Component != null ? intent.Component.ClassName == (string) e["class"] : ((string[]) e["actions"]).Contains (intent.Action)))
					Receive ((BroadcastReceiver) Host.New (Host.AppType ((string) e["class"])), intent);
		}

		/// <summary>
		/// Every receiver gets the application as its context; Android passes the registering
		/// context to a registered receiver and a restricted application context to a manifest one.
		/// </summary>
		void Receive (BroadcastReceiver r, Intent intent) => Host.Safe (() => r.OnReceive (App, intent));
	}

	// Preferences in Android's XML file format, one file a name in the process's data folder.
	sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences, ISharedPreferencesEditor
	{
		readonly string path;
		readonly Dictionary<string, object> map = new Dictionary<string, object> ();

		internal SharedPreferences (string path)
		{
			this.path = path;
			if (System.IO.File.Exists (path))
				foreach (var e in XDocument.Load (path).Root.Elements ()) {
					var v = (string) e.Attribute ("value");
					// A float entry has no element text, so it loads as an empty string and GetX
					// calls give their defaults; Android reads it back as a float.
					map[(string) e.Attribute ("name")] = e.Name.LocalName switch {
						"boolean" => bool.Parse (v), "int" => int.Parse (v), "long" => long.Parse (v), _ => e.Value
					};
				}
		}

		T Get<T> (string key, T defValue) => map.TryGetValue (key, out var v) && v is T t ? t : defValue;
		public bool Contains (string key) => map.ContainsKey (key);
		public bool GetBoolean (string key, bool defValue) => Get (key, defValue);
		public int GetInt (string key, int defValue) => Get (key, defValue);
		public long GetLong (string key, long defValue) => Get (key, defValue);
		public string GetString (string key, string defValue) => Get (key, defValue);
		/// <summary>
		/// The editor is the preferences object itself, so changes show in reads at once and Commit
		/// only writes the file; Android's editor holds its changes until Commit or Apply.
		/// </summary>
		public ISharedPreferencesEditor Edit () => this;
		public ISharedPreferencesEditor Clear () { map.Clear (); return this; }
		public bool Commit ()
		{
			new XDocument (new XElement ("map", map.Select (p => p.Value is string s ? new XElement ("string", new XAttribute ("name", p.Key), s)
				: new XElement (p.Value is bool ? "boolean" : p.Value is int ? "int" : "long", new XAttribute ("name", p.Key), new XAttribute ("value", p.Value))))).Save (path);
			// Commit always returns true here; a failed write throws out of Save instead of giving
			// false as on Android.
			return true;
		}
	}

	public enum FileCreationMode { Private = 0 }

	[Flags]
	public enum Bind { AutoCreate = 1 }

	[Flags]
	public enum ReceiverFlags { Exported = 2, NotExported = 4 }

	[Flags]
	public enum ActivityFlags
	{
		ClearWhenTaskReset = 0x80000, ClearTop = 0x4000000, NewTask = 0x10000000, SingleTop = 0x20000000
	}

	public sealed class ComponentName : Java.Lang.Object
	{
		public ComponentName (string pkg, string cls) { PackageName = pkg; ClassName = cls; }
		public ComponentName (Context pkg, Java.Lang.Class cls) : this (pkg.PackageName, cls.Name) { }
		public string PackageName { get; }
		public string ClassName { get; }
		public override bool Equals (object obj) => obj is ComponentName c && c.PackageName == PackageName && c.ClassName == ClassName;
		public override int GetHashCode () => (PackageName + "/" + ClassName).GetHashCode ();
		public override string ToString () => "ComponentInfo{" + PackageName + "/" + ClassName + "}";
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		internal const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionMediaButton = "android.intent.action.MEDIA_BUTTON";
		public const string ActionMediaMounted = "android.intent.action.MEDIA_MOUNTED";
		public const string ActionMediaRemoved = "android.intent.action.MEDIA_REMOVED";
		public const string ActionMediaNofs = "android.intent.action.MEDIA_NOFS";
		public const string ActionMediaUnmounted = "android.intent.action.MEDIA_UNMOUNTED";
		public const string ActionMediaEject = "android.intent.action.MEDIA_EJECT";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";
		internal const string ExtraTitle = "android.intent.extra.TITLE";
		internal const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraKeyEvent = "android.intent.extra.KEY_EVENT";

		Bundle extras;

		public Intent () { }
		public Intent (string action) { Action = action; }
		public Intent (string action, Net.Uri uri) { Action = action; Data = uri; }
		public Intent (Context packageContext, Type type) { SetClass (packageContext, type); }

		public string Action { get; set; }
		public Net.Uri Data { get; set; }
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }
		public ComponentName Component { get; set; }
		public Bundle Extras => extras == null ? null : new Bundle (extras);
		// Sent by one of the app's own processes (the Device tells).
		internal bool FromApp;

		public Intent SetClass (Context packageContext, Type type) { Component = new ComponentName (packageContext, Java.Lang.Class.FromType (type)); return this; }
		public Intent SetComponent (ComponentName component) { Component = component; return this; }
		public Intent SetData (Net.Uri data) { Data = data; Type = null; return this; }
		public Intent SetType (string type) { Type = type; Data = null; return this; }
		public Intent SetFlags (ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddFlags (ActivityFlags flags) { Flags |= flags; return this; }

		Intent Put (string name, object value) { (extras ??= new Bundle ())[name] = value; return this; }
		public Intent PutExtra (string name, string value) => Put (name, value);
		public Intent PutExtra (string name, int value) => Put (name, value);
		public Intent PutExtra (string name, long value) => Put (name, value);
		public Intent PutExtra (string name, bool value) => Put (name, value);
		public Intent PutExtra (string name, double value) => Put (name, value);
		public Intent PutExtra (string name, Intent value) => Put (name, value);
		public Intent PutExtra (string name, Java.Lang.Object value) => Put (name, value);

		public bool HasExtra (string name) => extras != null && extras.ContainsKey (name);
		public string GetStringExtra (string name) => extras?[name] as string;
		public int GetIntExtra (string name, int defaultValue) => extras?[name] is int v ? v : defaultValue;
		public bool GetBooleanExtra (string name, bool defaultValue) => extras?[name] is bool v ? v : defaultValue;

		public static Intent CreateChooser (Intent target, string title) => new Intent (ActionChooser).PutExtra (ExtraIntent, target).PutExtra (ExtraTitle, title);

		internal Dictionary<string, object> ToWire () => new Dictionary<string, object> {
			["@intent"] = true, ["action"] = Action, ["data"] = Data?.ToString (), ["type"] = Type, ["flags"] = (int) Flags,
			["component"] = Component?.ClassName, ["extras"] = Host.ToWire (extras)
		};

		internal static Intent FromWire (Dictionary<string, object> d) => new Intent ((string) d["action"]) {
			Data = d["data"] is string data ? Net.Uri.Parse (data) : null, Type = (string) d["type"], Flags = (ActivityFlags) (int) d["flags"],
			Component = d["component"] is string c ? new ComponentName (Host.Package, c) : null, extras = (Bundle) Host.FromWire (d["extras"]),
			FromApp = d.GetValueOrDefault ("@app") is true
		};
	}

	public class IntentFilter : Java.Lang.Object
	{
		public IntentFilter () { }
		public IntentFilter (string action) { AddAction (action); }
		internal readonly List<string> Actions = new List<string> ();
		internal readonly List<string> Schemes = new List<string> ();
		public void AddAction (string action) => Actions.Add (action);
		public void AddDataScheme (string scheme) => Schemes.Add (scheme);
		/// <summary>
		/// With no schemes, any intent with a listed action matches here, whether or not it carries
		/// data; Android matches a filter without data only to intents that carry neither data nor
		/// type. Types, categories, hosts and paths are not compared.
		/// </summary>
		internal bool Matches (Intent i) => Actions.Contains (i.Action) && (Schemes.Count == 0 || i.Data != null && Schemes.Any (s => i.Data.ToString ().StartsWith (s + ":")));
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		protected BroadcastReceiver () { }
		protected BroadcastReceiver (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
		public abstract void OnReceive (Context context, Intent intent);
	}

	public interface IServiceConnection : IJavaObject
	{
		void OnServiceConnected (ComponentName name, IBinder service);
		void OnServiceDisconnected (ComponentName name);
	}

	public interface ISharedPreferences : IJavaObject
	{
		bool Contains (string key);
		bool GetBoolean (string key, bool defValue);
		int GetInt (string key, int defValue);
		long GetLong (string key, long defValue);
		string GetString (string key, string defValue);
		ISharedPreferencesEditor Edit ();
	}

	public interface ISharedPreferencesEditor : IJavaObject
	{
		ISharedPreferencesEditor Clear ();
		bool Commit ();
	}

	public sealed class ContentValues : Java.Lang.Object
	{
	}

	public abstract class ContentProvider : Java.Lang.Object
	{
		public abstract bool OnCreate ();
		public abstract Database.ICursor Query (Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder);
		public abstract string GetType (Net.Uri uri);
		public abstract Net.Uri Insert (Net.Uri uri, ContentValues values);
		public abstract int Update (Net.Uri uri, ContentValues values, string selection, string[] selectionArgs);
		public abstract int Delete (Net.Uri uri, string selection, string[] selectionArgs);
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public string Label { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ContentProviderAttribute : Attribute
	{
		public ContentProviderAttribute (string[] authorities) { Authorities = authorities; }
		public string[] Authorities { get; }
		public bool Exported { get; set; }
	}

	public interface IDialogInterface : IJavaObject
	{
		void Cancel ();
		void Dismiss ();
	}

	public interface IDialogInterfaceOnCancelListener : IJavaObject
	{
		void OnCancel (IDialogInterface dialog);
	}

	public enum DialogButtonType { Negative = -2, Neutral = -3, Positive = -1 }

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs (int which) { Which = which; }
		public int Which { get; }
	}
}
