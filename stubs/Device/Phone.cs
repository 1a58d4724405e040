// Stand-in for the phone: runs each app process in its own load context, routes intents, services, broadcasts and binder calls between them, and keeps what the phone shows.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using com.selbevio.android.api.services;
using Selbevio.Data.API;
using Selbevio.Local.Sqlite;

namespace Device
{
	using Entry = Dictionary<string, object>;
	using Shown = SortedDictionary<int, (string Text, object Intent, Dictionary<string, object> Clicks)>;

	public sealed class Phone : IDisposable
	{
		const string App = "Selbevio";
		const int NewTask = 0x10000000;
		static readonly string[] own = { App, "Selbevio.Core", "Mono.Android", "Hyena", "Vernacular" };
		static readonly string dir = Path.GetDirectoryName (typeof (Phone).Assembly.Location);

		// One app process: its own copies of the app, the core, the Android stand-in and the two libraries.
		sealed class Proc : AssemblyLoadContext
		{
			public int Pid;
			public string Name;
			public Func<string, object[], object> Call;
			public Proc (int pid) : base ("pid " + pid) { Pid = pid; }
			protected override Assembly Load (AssemblyName n) => own.Contains (n.Name) ? LoadFromAssemblyPath (Path.Combine (dir, n.Name + ".dll")) : null;
		}

		// HTTP requests in flight in this .NET process (their answers are awaited before the screen is read).
		static int http;

		sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
		{
			public void OnNext (DiagnosticListener l)
			{
				if (l.Name == "HttpHandlerDiagnosticListener")
					l.Subscribe (this);
			}
			public void OnNext (KeyValuePair<string, object> e)
			{
				if (e.Key == "System.Net.Http.Request")
					Interlocked.Increment (ref http);
				else if (e.Key == "System.Net.Http.Response")
					Interlocked.Decrement (ref http);
			}
			public void OnCompleted () { }
			public void OnError (Exception error) { }
		}

		static Phone () => DiagnosticListener.AllListeners.Subscribe (new HttpWatch ());

		readonly List<Proc> procs = new List<Proc> ();
		readonly BlockingCollection<Action> queue = new BlockingCollection<Action> ();
		readonly List<string> news = new List<string> ();
		readonly Shown notes = new Shown (), widgets = new Shown ();
		readonly Entry battery = Intent ("android.intent.action.BATTERY_CHANGED", null);
		readonly bool temp;
		string package, lockscreen;
		Entry[] manifest;
		int pending;
		bool disposed;
		IntPtr bound;

		public string DataDir { get; }
		// The network the phone is on: its operator's name and MCC+MNC.
		public string OperatorName { get; set; } = "";
		public string OperatorMccMnc { get; set; } = "";
		// The phone is on Wi-Fi unless put on mobile data.
		public bool MobileData { get; set; }
		public string[] Processes => Procs ().Select (p => p.Name).ToArray ();

		// The action (and the extras) of each broadcast sent, as another app would receive it.
		public event Action<string, IReadOnlyDictionary<string, object>> Broadcasting;

		// Binds a service by its action as another app would: its binder, whose calls go to the service's process (the stub's AsInterface gives a Proxy over it).
		public Android.OS.IBinder Bind (string action)
		{
			var intent = Intent (action, null);
			var cls = Resolve ("service", intent)?["class"] as string ?? throw new ArgumentException ("no service takes " + action);
			bound = IntPtr.Zero;
			Post (() => Service ("bind", cls, intent, -1));
			WaitIdle ();
			var host = typeof (Android.OS.IBinder).Assembly.GetType ("Android.Runtime.Host", true);
			host.GetField ("Device", BindingFlags.Static | BindingFlags.NonPublic).SetValue (null, (Func<string, object[], object>) ((op, a) => Ask (null, op, a)));
			return (Android.OS.IBinder) host.GetMethod ("FromWire", BindingFlags.Static | BindingFlags.NonPublic).Invoke (null, new object[] { bound });
		}

		// Boots the app as the launcher would: the server address (if given) is set before the app starts.
		public Phone (string server = null, string dataDir = null)
		{
			battery["extras"] = new Entry { ["status"] = 2, ["level"] = 100, ["scale"] = 100 };
			temp = dataDir == null;
			DataDir = Path.GetFullPath (dataDir ?? Path.Combine (Path.GetTempPath (), "device-" + Guid.NewGuid ().ToString ("N")));
			if (server != null) {
				var db = Directory.CreateDirectory (Path.Combine (DataDir, "app_databases")).FullName;
				using var settings = new SqliteSettings (Path.Combine (db, "settings.db"), false, false);
				settings.Set (WebService.ServiceAddressSetting, server);
			}
			new Thread (Loop) { IsBackground = true, Name = "device" }.Start ();
			Process (null);
			Post (() => {
				foreach (var w in manifest.Where (e => e.ContainsKey ("meta:android.appwidget.provider")))
					Broadcast (Intent ("android.appwidget.action.APPWIDGET_UPDATE", (string) w["class"]));
				StartActivity (Intent ("android.intent.action.MAIN", (string) manifest.First (e => (bool) e["main"])["class"], NewTask), -1);
			});
			WaitIdle ();
		}

		// Runs one typed command and returns the screen after it.
		public string Run (string command)
		{
			var w = command.Trim ().Split (' ', 2, StringSplitOptions.RemoveEmptyEntries);
			var arg = w.Length > 1 ? w[1] : "";
			string error = null;
			try {
				switch (w.Length == 0 ? "screen" : w[0]) {
				case "screen":
					break;
				case "quit":
					Dispose ();
					return "";
				case "wait":
					Thread.Sleep (int.Parse (arg));
					break;
				case "intent":
					error = Intent (Regex.Matches (arg, "\"([^\"]*)\"|(\\S+)").Select (m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList ());
					break;
				case "key":
					if (!Enum.TryParse<Android.Views.Keycode> (arg.ToUpperInvariant ().Replace ("KEYCODE_", "").Replace ("_", ""), true, out var code) || !Enum.IsDefined (code)) {
						error = "unknown key " + arg;
						break;
					}
					var key = Intent ("android.intent.action.MEDIA_BUTTON", null);
					key["extras"] = new Entry { ["android.intent.extra.KEY_EVENT"] = new Entry { ["@key"] = code.ToString () } };
					Post (() => Broadcast (key));
					break;
				case "focus":
					var change = arg switch { "loss" => -1, "duck" => -3, "gain" => 1, _ => 0 };
					if (change == 0)
						error = "focus loss|duck|gain";
					else
						Post (() => { foreach (var p in Procs ()) p.Call ("focus", new object[] { change }); });
					break;
				case "widget":
					error = Tap (widgets, arg);
					break;
				case "notification":
					error = Tap (notes, arg);
					break;
				case "api":
					// Another app binds ISelbevioService and calls one of its methods.
					var m = arg.Split (' ', StringSplitOptions.RemoveEmptyEntries);
					if (m.Length != (m.FirstOrDefault () == "token" ? 3 : 1) || !new[] { "username", "subscription", "token" }.Contains (m[0])) {
						error = "api username|subscription|token KEY SECRET";
						break;
					}
					var api = ISelbevioServiceStub.AsInterface (Bind ("com.selbevio.android.api.services.ISelbevioService"));
					Note ("api " + m[0], m[0] == "username" ? api.GetUsername () ?? "null" : m[0] == "token" ? api.GetPlaybackToken (m[1], m[2]) ?? "null" : api.GetUserSubscriptionType ().ToString ());
					break;
				default:
					error = (string) Ui.Call ("command", new object[] { command });
					break;
				}
			} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
				error = e.Message;
			}
			WaitIdle ();
			return (error == null ? "" : "! " + error + "\n") + Screen ();
		}

		public void Dispose ()
		{
			if (disposed)
				return;
			disposed = true;
			foreach (var p in Procs ())
				p.Call ("quit", null);
			queue.CompleteAdding ();
			if (temp)
				try { Directory.Delete (DataDir, true); } catch (Exception) { }
		}

		Proc Ui => Procs ().First (p => p.Name == package);
		Proc[] Procs () { lock (procs) return procs.ToArray (); }
		Proc ByPid (long pid) => Procs ().FirstOrDefault (p => p.Pid == pid);

		void Post (Action a)
		{
			if (disposed)
				return;
			Interlocked.Increment (ref pending);
			queue.Add (a);
		}

		void Loop ()
		{
			foreach (var a in queue.GetConsumingEnumerable ()) {
				try {
					a ();
				} catch (Exception e) {
					Console.Error.WriteLine ("device: " + e);
					Note ("crash", "device: " + e.Message);
				}
				Interlocked.Decrement (ref pending);
			}
		}

		// Idle: nothing routed is waiting, no process's main thread has work due, no HTTP request is waiting, the thread pool has no queued work and finished none since the last look.
		void WaitIdle ()
		{
			var end = Environment.TickCount64 + 30000;
			for (long calm = 0, done = -1; calm < 3 && Environment.TickCount64 < end;) {
				Thread.Sleep (20);
				calm = Volatile.Read (ref pending) == 0 && Volatile.Read (ref http) == 0 && ThreadPool.PendingWorkItemCount == 0 && ThreadPool.CompletedWorkItemCount == done && Procs ().All (p => (bool) p.Call ("idle", null)) ? calm + 1 : 0;
				done = ThreadPool.CompletedWorkItemCount;
			}
		}

		// The process of that name, started (its Application created and OnCreate run) if it is not running.
		Proc Process (string name)
		{
			var proc = Procs ().FirstOrDefault (p => p.Name == name);
			if (proc != null)
				return proc;
			lock (procs)
				proc = new Proc (1001 + procs.Count);
			var host = proc.LoadFromAssemblyName (new AssemblyName ("Mono.Android")).GetType ("Android.Runtime.Host", true);
			host.GetField ("Device", BindingFlags.Static | BindingFlags.NonPublic).SetValue (null, (Func<string, object[], object>) ((op, a) => Ask (proc, op, a)));
			proc.Call = host.GetMethod ("Call", BindingFlags.Static | BindingFlags.NonPublic).CreateDelegate<Func<string, object[], object>> ();
			var m = (object[]) proc.Call ("manifest", new object[] { App });
			package = (string) m[0];
			manifest = ((object[]) m[1]).Cast<Entry> ().ToArray ();
			proc.Name = name ?? package;
			lock (procs)
				procs.Add (proc);
			proc.Call ("boot", new object[] { proc.Name, proc.Pid, DataDir });
			return proc;
		}

		// What a process asks of the phone.
		object Ask (Proc from, string op, object[] a)
		{
			switch (op) {
			case "processes":
				return Procs ().Select (p => (object) new object[] { p.Pid, p.Name }).ToArray ();
			case "start-activity":
				Post (() => StartActivity ((Entry) a[0], (int) a[1]));
				return null;
			case "broadcast":
				var sent = (Entry) a[0];
				sent["@app"] = from != null;
				// An implicit broadcast reaches any app that listens: shown with its extras.
				if (sent["component"] == null)
					Note ("broadcast", sent["action"] + string.Concat (((Entry) sent["extras"] ?? new Entry ()).Select (x => " " + x.Key + "=" + x.Value)));
				Post (() => Broadcast (sent));
				return null;
			case "service":
				var cls = a[1] as string ?? Resolve ("service", (Entry) a[1])?["class"] as string;
				if (cls != null)
					Post (() => Service ((string) a[0], cls, a[1], (long) a[2]));
				return cls;
			case "connected":
				if ((long) a[0] < 0)
					bound = (IntPtr) a[2];
				Post (() => ByPid ((long) a[0] / 1000000)?.Call ("connected", a));
				return null;
			case "transact":
				return ByPid ((long) (IntPtr) a[0] / 1000000)?.Call ("transact", a);
			case "notify":
				Record (notes, (int) a[0], (string) a[1], a[2], (Entry) a[3]);
				return null;
			case "widget":
				Record (widgets, (int) a[0], (string) a[1], null, (Entry) a[2]);
				return null;
			case "sticky":
				return a[0] as string == "android.intent.action.BATTERY_CHANGED" ? battery : null;
			case "operator":
				return new[] { OperatorName, OperatorMccMnc };
			case "wifi":
				return !MobileData;
			case "lockscreen":
				lock (news)
					lockscreen = (string) a[0];
				return null;
			default:
				Note (op, (string) a[0]);
				return null;
			}
		}

		void Note (string kind, string text) { lock (news) news.Add (kind + ": " + text); }

		void Record (Shown shown, int id, string text, object intent, Entry clicks)
		{
			lock (news)
				if (text == null)
					shown.Remove (id);
				else
					shown[id] = (text, intent, clicks);
		}

		static Entry Intent (string action, string component, int flags = 0) => new Entry {
			["@intent"] = true, ["action"] = action, ["data"] = null, ["type"] = null, ["flags"] = flags, ["component"] = component, ["extras"] = null
		};

		// The manifest entry that an intent names (by class, short class name or activity name) or whose filter takes its action and data.
		Entry Resolve (string kind, Entry intent)
		{
			var c = intent["component"] as string;
			return manifest.FirstOrDefault (e => (string) e["kind"] == kind && (c != null
				? (string) e["class"] == c || e["name"] as string == c || ((string) e["class"]).EndsWith ("." + c)
				: ((string[][]) e["filters"]).Any (f => f.Skip (2).Contains (intent["action"] as string) && Takes (f[0], f[1], intent["data"] as string))));
		}

		// A filter's data (scheme, path prefix) takes the intent's data; a filter without a scheme takes only intents without data.
		static bool Takes (string scheme, string prefix, string data) => data == null ? scheme == null
			: scheme != null && System.Uri.TryCreate (data, UriKind.Absolute, out var u) && u.Scheme == scheme && u.AbsolutePath.StartsWith (prefix ?? "");

		void StartActivity (Entry intent, int requestCode)
		{
			var e = Resolve ("activity", intent);
			if (e == null) {
				Note ("outside", intent["action"] + " " + intent["data"]);
				return;
			}
			intent["component"] = e["class"];
			Process ((string) e["process"]).Call ("start-activity", new object[] { intent, requestCode });
		}

		void Service (string verb, string cls, object arg, long connection)
		{
			var owner = (string) manifest.First (e => (string) e["class"] == cls)["process"];
			var target = verb == "start" || verb == "bind" ? Process (owner) : Procs ().FirstOrDefault (p => p.Name == owner);
			if (arg is Entry intent)
				intent["component"] = cls;
			target?.Call ("service", new object[] { verb, arg, connection });
		}

		// Registered receivers in every running process; declared ones start their process first.
		void Broadcast (Entry intent)
		{
			if (intent["component"] != null)
				intent["component"] = Resolve ("receiver", intent)?["class"] ?? intent["component"];
			var c = intent["component"] as string;
			Broadcasting?.Invoke (intent["action"] as string, intent["extras"] as Entry ?? new Entry ());
			foreach (var e in manifest.Where (e => (string) e["kind"] == "receiver"
				&& (c != null ? (string) e["class"] == c : ((string[]) e["actions"]).Contains (intent["action"] as string))).ToList ())
				Process ((string) e["process"]);
			foreach (var p in Procs ())
				p.Call ("broadcast", new object[] { intent });
		}

		// "intent activity|service|broadcast [-a ACTION] [-n CLASS] [-d DATA] [-r REQUEST] [-e KEY TEXT] [--ei KEY INT] [--ez KEY BOOL]"
		string Intent (List<string> w)
		{
			var intent = Intent (null, null);
			var extras = new Entry ();
			int code = -1;
			for (int k = 1; k < w.Count; k += 2)
				switch (w[k]) {
				case "-a": intent["action"] = w[k + 1]; break;
				case "-n": intent["component"] = w[k + 1]; break;
				case "-d": intent["data"] = w[k + 1]; break;
				case "-r": code = int.Parse (w[k + 1]); break;
				case "-e": extras[w[k + 1]] = w[++k + 1]; break;
				case "--ei": extras[w[k + 1]] = int.Parse (w[++k + 1]); break;
				case "--ez": extras[w[k + 1]] = bool.Parse (w[++k + 1]); break;
				default: return "unknown option " + w[k];
				}
			if (extras.Count > 0)
				intent["extras"] = extras;
			switch (w.FirstOrDefault ()) {
			case "activity":
				intent["flags"] = NewTask;
				Post (() => StartActivity (intent, code));
				return null;
			case "service":
				var cls = Resolve ("service", intent)?["class"] as string;
				if (cls == null)
					return "no service takes this intent";
				Post (() => Service ("start", cls, intent, 0));
				return null;
			case "broadcast":
				Post (() => Broadcast (intent));
				return null;
			}
			return "intent activity|service|broadcast [-a ACTION] [-n CLASS] [-d DATA] [-r REQUEST] [-e KEY TEXT] [--ei KEY INT] [--ez KEY BOOL]";
		}

		// A notification (by its number) or a view of a notification or widget (by its id name) is tapped: its pending intent is sent.
		string Tap (Shown shown, string name)
		{
			object pending;
			lock (news)
				pending = int.TryParse (name, out var id) ? (shown.TryGetValue (id, out var n) ? n.Intent : null)
					: shown.Values.Select (v => v.Clicks != null && v.Clicks.TryGetValue (name, out var c) ? c : null).FirstOrDefault (c => c != null);
			if (pending is not Entry p || p["intent"] is not Entry intent)
				return "nothing to tap: " + name;
			switch ((int) p["@pending"]) {
			case 0:
				intent["flags"] = (int) intent["flags"] | NewTask;
				Post (() => StartActivity (intent, -1));
				break;
			case 1:
				var cls = Resolve ("service", intent)?["class"] as string;
				Post (() => Service ("start", cls, intent, 0));
				break;
			default:
				Post (() => Broadcast (intent));
				break;
			}
			return null;
		}

		string Screen ()
		{
			var sb = new StringBuilder ((string) Ui.Call ("screen", null));
			lock (news) {
				foreach (var n in news)
					sb.AppendLine (n);
				news.Clear ();
				foreach (var n in notes)
					sb.AppendLine ("notification " + n.Key + ": " + n.Value.Text);
				foreach (var n in widgets)
					sb.AppendLine ("widget " + n.Key + ": " + n.Value.Text);
				if (lockscreen != null)
					sb.AppendLine ("lockscreen: " + lockscreen);
			}
			return sb.ToString ();
		}
	}
}
