// Stand-in for the Android platform: the host side of one app process (the bridge to the Device, the manifest, data crossing processes, the screen and the typed commands).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Runtime
{
	using Entry = Dictionary<string, object>;

	static class Host
	{
		// Set by the Device: its side of the bridge (operation name, arguments of BCL types) -> result.
		internal static Func<string, object[], object> Device;
		internal static string Package, ProcessName, DataDir;
		internal static ContextImpl Context;
		internal static List<Entry> Manifest;

		internal static object Ask (string op, params object[] args) => Device?.Invoke (op, args);
		internal static void Post (Action a) => Handler.Main.Post (a);
		static T OnMain<T> (Func<T> f) => Looper.Main.Invoke (f);

		// The Device's side calls this (through a delegate): one operation of this process.
		static object Call (string op, object[] a)
		{
			switch (op) {
			case "manifest":
				return ReadManifest ((string) a[0]);
			case "boot":
				Boot ((string) a[0], (int) a[1], (string) a[2]);
				return null;
			case "start-activity":
				Post (() => ActivityThread.Start ((Intent) FromWire (a[0]), (int) a[1]));
				return null;
			case "service":
				Post (() => ServiceThread.Handle ((string) a[0], FromWire (a[1]), (long) a[2]));
				return null;
			case "connected":
				Post (() => Context.Connected ((long) a[0], (string) a[1], (IBinder) FromWire (a[2])));
				return null;
			case "broadcast":
				Post (() => Context.Deliver ((Intent) FromWire (a[0])));
				return null;
			case "focus":
				Post (() => (Context.GetSystemService (Content.Context.AudioService) as Media.AudioManager).FocusStack.LastOrDefault ()?.OnAudioFocusChange ((Media.AudioFocus) (int) a[0]));
				return null;
			case "transact":
				return Binders.Transact ((long) (IntPtr) a[0], (int) a[1], (object[]) a[2], (int) a[3]);
			case "command":
				var line = (string) a[0];
				suggestions = null;
				return line.StartsWith ("suggest ") ? Suggest (line.Substring (8).Trim ()) : OnMain (() => Command (line));
			case "screen":
				return OnMain (() => {
					try {
						return Screen ();
					} catch (Exception e) {
						Crash (e);
						return "the screen cannot be read: " + e.Message + "\n";
					}
				});
			case "idle":
				return Looper.Main.Idle;
			case "quit":
				OnMain (() => {
					ActivityThread.DestroyAll ();
					ServiceThread.DestroyAll ();
					return 0;
				});
				Looper.Main.Quit ();
				return null;
			}
			throw new ArgumentException ("unknown operation " + op);
		}

		static object[] ReadManifest (string app)
		{
			Application.AppAssembly = AssemblyLoadContext.GetLoadContext (typeof (Host).Assembly).LoadFromAssemblyName (new AssemblyName (app));
			var types = Application.AppAssembly.GetTypes ();
			Package = (string) types.SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.First (f => f.IsLiteral && f.Name == "PackageName").GetRawConstantValue ();
			Manifest = new List<Entry> ();
			foreach (var t in types) {
				var kind = t.IsDefined (typeof (ActivityAttribute)) ? "activity" : t.IsDefined (typeof (ServiceAttribute)) ? "service"
					: t.IsDefined (typeof (BroadcastReceiverAttribute)) ? "receiver" : t.IsDefined (typeof (ContentProviderAttribute)) ? "provider"
					: t.IsDefined (typeof (ApplicationAttribute)) ? "application" : null;
				if (kind == null)
					continue;
				var act = t.GetCustomAttribute<ActivityAttribute> ();
				var process = t.GetCustomAttribute<ServiceAttribute> ()?.Process;
				var e = new Entry {
					["kind"] = kind, ["class"] = t.FullName, ["name"] = act?.Name, ["main"] = act?.MainLauncher == true,
					["process"] = process == null ? Package : process.StartsWith (":") ? Package + process : process,
					["actions"] = t.GetCustomAttributes<IntentFilterAttribute> ().SelectMany (f => f.Actions).ToArray (),
					["filters"] = t.GetCustomAttributes<IntentFilterAttribute> ().Select (f => new[] { f.DataScheme, f.DataPathPrefix }.Concat (f.Actions).ToArray ()).ToArray (),
					["authorities"] = t.GetCustomAttribute<ContentProviderAttribute> ()?.Authorities
				};
				foreach (var m in t.GetCustomAttributes<MetaDataAttribute> ())
					e["meta:" + m.Name] = m.Value ?? m.Resource;
				Manifest.Add (e);
			}
			return new object[] { Package, Manifest.ToArray () };
		}

		static void Boot (string process, int pid, string data)
		{
			ProcessName = process;
			DataDir = data;
			OS.Process.Pid = pid;
			OS.Environment.ExternalStoragePath = Path.Combine (data, "sdcard");
			Context = new ContextImpl ();
			Appwidget.AppWidgetManager.Instance = new Appwidget.AppWidgetManager ();
			// Each widget provider in the manifest gets the single id 1, unlike Android, where the
			// ids come from the widgets placed on the home screen.
			foreach (var e in Manifest.Where (e => e.ContainsKey ("meta:android.appwidget.provider")))
				Appwidget.AppWidgetManager.Instance.Ids[new ComponentName (Package, (string) e["class"])] = new[] { 1 };
			Looper.Main = new Looper (process);
			OnMain (() => {
				var type = Application.AppAssembly.GetTypes ().FirstOrDefault (t => t.IsDefined (typeof (ApplicationAttribute))) ?? typeof (Application);
				var app = (Application) Activator.CreateInstance (type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
					new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null);
				app.AttachBaseContext (Context);
				Context.App = app;
				app.OnCreate ();
				return 0;
			});
		}

		/// <summary>
		/// Any exception is logged and reported, and the process goes on running, unlike Android,
		/// where an uncaught exception on the main thread ends the process.
		/// </summary>
		internal static void Safe (Action a)
		{
			try {
				a ();
			} catch (Exception e) {
				Crash (e);
			}
		}

		internal static void Crash (Exception e)
		{
			if (e is TargetInvocationException t)
				e = t.InnerException;
			Util.Log.WriteLine (Util.LogPriority.Error, "AndroidRuntime", "FATAL EXCEPTION in " + ProcessName + ": " + e);
			Ask ("crash", ProcessName + ": " + e.GetType ().Name + " in " + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ": " + e.Message);
			// Passes null as the thread, unlike Android, which gives the handler the thread that
			// threw.
			try { Java.Lang.Thread.DefaultUncaughtExceptionHandler?.UncaughtException (null, e as Java.Lang.Throwable ?? new Java.Lang.Throwable (e.ToString ())); } catch (Exception) { }
		}

		internal static Type AppType (string className) => Application.AppAssembly.GetType (className, true);

		internal static object New (Type t) => Activator.CreateInstance (t, true);

		// Data crossing processes: strings, numbers, booleans, arrays, dictionaries (bundles, intents, key events, pending intents) and binder handles (IntPtr).
		internal static object ToWire (object v) => v switch {
			null or string or int or long or bool or double or float or IntPtr or Array => v,
			Java.Lang.String s => s.ToString (),
			Java.Lang.Integer i => (int) Convert.ChangeType (i, typeof (int)),
			Bundle b => b.Map.ToDictionary (p => p.Key, p => ToWire (p.Value)),
			Intent i => i.ToWire (),
			PendingIntent p => new Entry { ["@pending"] = (int) p.Target, ["intent"] = p.Intent?.ToWire () },
			IBinder b => (IntPtr) Binders.IdOf (b),
			_ => throw new NotSupportedException (v.GetType () + " cannot cross processes")
		};

		internal static object FromWire (object v)
		{
			if (v is IntPtr h)
				return Binders.Get ((long) h);
			if (v is not Entry d)
				return v;
			if (d.ContainsKey ("@intent"))
				return Intent.FromWire (d);
			if (d.TryGetValue ("@key", out var key))
				return new KeyEvent (KeyEventActions.Down, Enum.Parse<Keycode> ((string) key, true));
			var b = new Bundle ();
			foreach (var p in d)
				b.Map[p.Key] = FromWire (p.Value);
			return b;
		}

		// The screen of this process: the foreground activity, its shown views, dialogs and menus.
		static Menu shown_menu;
		static View menu_view;
		static Activity menu_owner;

		static string Name (int id) => id == View.NoId ? null : ResourceTable.NameOf (id) ?? "#" + id;
		static string Q (string s) => "\"" + s.Replace ("\n", "\\n") + "\"";

		static string Screen ()
		{
			var sb = new StringBuilder ();
			var a = ActivityThread.Top;
			if (a == null)
				sb.AppendLine ("home screen");
			else {
				sb.Append ("activity ").Append (a.GetType ().Name);
				var title = a.TitleText;
				sb.AppendLine (title == null ? "" : " " + Q (title));
				var bar = a.ActionBar;
				if (bar?.NavigationMode == ActionBarNavigationMode.List && bar.NavigationAdapter != null) {
					sb.AppendLine ("  scope");
					for (int i = 0; i < bar.NavigationAdapter.Count; i++) {
						var texts = new List<string> ();
						Texts (bar.NavigationAdapter.GetView (i, null, null), texts);
						sb.AppendLine ($"    [{i}] {texts.LastOrDefault ()}{(i == bar.Selected ? " *" : "")}");
					}
				}
				Dump (sb, a.ContentView, 1);
			}
			foreach (var d in Dialog.Shown ()) {
				sb.AppendLine ("dialog" + (d.Title == null ? "" : " " + Q (d.Title)));
				if (d is AlertDialog ad) {
					if (ad.Message != null)
						sb.AppendLine ("  " + Q (ad.Message));
					for (int i = 0; ad.Items != null && i < ad.Items.Length; i++)
						sb.AppendLine ($"  [{i}] {ad.Items[i]}{(i == ad.CheckedItem ? " *" : "")}");
					Dump (sb, ad.View, 1);
					var buttons = ad.Buttons.OrderBy (p => -p.Key).Select (p => ((DialogButtonType) p.Key).ToString ().ToLower () + " " + Q (p.Value.Text) + (p.Value.Enabled ? "" : " disabled"));
					if (buttons.Any ())
						sb.AppendLine ("  buttons: " + string.Join (", ", buttons));
				}
			}
			if (shown_menu != null && menu_owner == a) {
				sb.AppendLine (menu_view == null ? "menu" : "context menu" + (shown_menu.HeaderTitle == null ? "" : " " + Q (shown_menu.HeaderTitle)));
				int n = 0;
				foreach (var item in shown_menu.Items.Where (i => i.Visible))
					sb.AppendLine ($"  [{n++}] {Name (item.ItemId)} {Q (item.Title ?? "")}{(item.Checked ? " *" : "")}");
			}
			if (suggestions != null) {
				sb.AppendLine ("search box " + Q (suggest_text));
				for (int i = 0; i < suggestions.Count; i++)
					sb.AppendLine ($"  [{i}] {suggestions[i]}");
			}
			return sb.ToString ();
		}

		static bool Shown (View v) => v != null && v.Visibility == ViewStates.Visible;

		static IEnumerable<View> Children (View v)
		{
			if (v is ViewAnimator an)
				return new[] { an.GetChildAt (an.DisplayedChild) };
			if (v is ViewGroup g && !(v is AbsListView))
				return Enumerable.Range (0, g.ChildCount).Select (g.GetChildAt);
			return Enumerable.Empty<View> ();
		}

		static void Dump (StringBuilder sb, View v, int depth)
		{
			if (!Shown (v))
				return;
			var line = Describe (v);
			if (line != null) {
				sb.Append (' ', depth * 2).AppendLine (line);
				depth++;
			}
			if (v is AbsListView list && list.Adapter != null)
				for (int i = 0; i < list.Adapter.Count; i++) {
					var row = list.Adapter.GetView (i, null, list);
					var texts = new List<string> ();
					Texts (row, texts);
					sb.Append (' ', depth * 2).AppendLine ($"[{i}] {string.Join (" | ", texts)}{(row.Enabled && list.Adapter.IsEnabled (i) ? "" : " (disabled)")}");
				}
			foreach (var c in Children (v))
				Dump (sb, c, depth);
		}

		static string Describe (View v)
		{
			var state = new List<string> ();
			if (v is TextView t) {
				if (t.Text.Length > 0)
					state.Add (Q (t.Text));
				else if (t.Hint != null)
					state.Add ("hint " + Q (t.Hint));
			}
			if (v is CompoundButton c)
				state.Add (c.Checked ? "checked" : "unchecked");
			if (v is ProgressBar p && (p.Progress > 0 || v is SeekBar))
				state.Add (p.Progress + "/" + p.Max + (p.SecondaryProgress > 0 ? " buffered " + p.SecondaryProgress : ""));
			if (v is ImageButton b && b.ImageDrawable is PlaceholderDrawable d)
				state.Add ("@" + Name (d.ResourceId));
			if (v is Webkit.WebView web && web.Url != null)
				state.Add (Q (web.Url));
			if (!v.Enabled)
				state.Add ("disabled");
			var name = Name (v.Id);
			if (name == null && state.Count == 0 && !(v is AbsListView))
				return null;
			return (name ?? "-") + " " + v.GetType ().Name + (state.Count > 0 ? " " + string.Join (" ", state) : "");
		}

		static void Texts (View v, List<string> texts)
		{
			if (!Shown (v))
				return;
			if (v is TextView t && t.Text.Length > 0)
				texts.Add (t.Text + (t.Enabled ? "" : " (disabled)"));
			if (v is ImageView i && i.SourceResource != 0 && i.ImageResource == i.SourceResource)
				texts.Add ("@" + Name (i.ImageResource));
			if (v is CompoundButton c)
				texts.Add (c.Checked ? "[x]" : "[ ]");
			foreach (var child in Children (v))
				Texts (child, texts);
		}

		// The shown views under v, with the header and footer views of a shown list.
		static IEnumerable<View> ShownViews (View v) => Shown (v) ? new[] { v }.Concat (Children (v).Concat ((v as ListView)?.HeadersAndFooters ?? Enumerable.Empty<View> ()).SelectMany (ShownViews)) : Enumerable.Empty<View> ();

		static IEnumerable<View> Screens ()
		{
			var views = Dialog.Shown ().OfType<AlertDialog> ().Reverse ().SelectMany (d => ShownViews (d.View));
			return ActivityThread.Top == null ? views : views.Concat (ShownViews (ActivityThread.Top.ContentView));
		}

		static View Find (string name)
		{
			int id = ResourceTable.IdOf ("id", name);
			return Screens ().FirstOrDefault (v => v.Id == id) ?? throw new ArgumentException ("no view " + name + " is shown");
		}

		// One typed command on this process's screen; returns an error line, or null.
		static string Command (string line)
		{
			var w = line.Trim ().Split (' ', 3, StringSplitOptions.RemoveEmptyEntries);
			var arg = w.Length > 1 ? w[1] : null;
			var a = ActivityThread.Top;
			var dialog = Dialog.Shown ().LastOrDefault ();
			var menu = menu_owner == a ? shown_menu : null;
			bool context = menu_view != null;
			shown_menu = null;
			try {
				switch (w[0]) {
				case "tap":
					var v = Find (arg);
					if (!v.Enabled)
						return arg + " is disabled";
					return v.PerformClick () ? null : arg + " does nothing when tapped";
				case "type":
					var edits = dialog is AlertDialog ad ? ShownViews (ad.View).OfType<EditText> ().ToList () : null;
					var field = int.TryParse (arg, out var k) && edits != null ? edits[k] : Find (arg);
					if (field is SeekBar bar && int.TryParse (w.Length > 2 ? w[2] : "", out var to)) {
						bar.Drag (to);
						return null;
					}
					if (field is not TextView text)
						return arg + " takes no text";
					text.Text = w.Length > 2 ? w[2] : "";
					return null;
				case "scroll":
				case "row":
				case "longrow":
					var list = Screens ().OfType<AbsListView> ().FirstOrDefault (l => l.Adapter != null) ?? throw new ArgumentException ("no list is shown");
					// Scrolled to its end: the listener hears that the last row is shown.
					if (w[0] == "scroll") {
						list.ScrollListener?.OnScroll (list, 0, list.Adapter.Count, list.Adapter.Count);
						return null;
					}
					int at = int.Parse (arg);
					var row = at >= 0 && at < list.Adapter.Count ? list.Adapter.GetView (at, null, list) : throw new ArgumentException ("no row " + arg);
					if (w[0] == "row" && w.Length > 2)
						return TapIn (row, w[2]);
					if (w[0] == "row")
						return row.PerformClick () ? null : "row " + arg + " does nothing when tapped";
					if (row.PerformLongClick ())
						return null;
					if (!ActivityThread.HasContextMenu (a, list))
						return "row " + arg + " has no context menu";
					a.OpenContextMenu (list);
					return null;
				case "menu":
					if (arg == null) {
						ShowMenu (ActivityThread.OptionsMenu (a), null);
						return null;
					}
					if (menu == null) {
						menu = ActivityThread.OptionsMenu (a);
						context = false;
					}
					ActivityThread.Select (a, menu.Items.Find (i => i.Visible && Name (i.ItemId) == arg) ?? throw new ArgumentException ("no menu item " + arg), context);
					return null;
				case "pick":
					int n = int.Parse (arg);
					if (menu != null) {
						ActivityThread.Select (a, menu.Items.Where (i => i.Visible).ElementAt (n), context);
						return null;
					}
					if (dialog is AlertDialog choice && choice.Items != null) {
						choice.ClickItem (n);
						return null;
					}
					return "nothing to pick from";
				case "scope":
					var nav = a?.ActionBar;
					if (nav?.NavigationMode != ActionBarNavigationMode.List || nav.NavigationAdapter == null)
						return "no scope is shown";
					nav.SetSelectedNavigationItem (int.Parse (arg));
					return null;
				case "dialog":
					if (dialog is not AlertDialog alert)
						return "no dialog is shown";
					var button = alert.Buttons.FirstOrDefault (p => ((DialogButtonType) p.Key).ToString ().Equals (arg, StringComparison.OrdinalIgnoreCase)
						|| p.Value.Text.Equals (line.Trim ().Substring (6).Trim (), StringComparison.OrdinalIgnoreCase)).Value;
					return button == null ? "the dialog has no button " + arg : !button.Enabled ? "the button is disabled" : button.PerformClick () ? null : "the button does nothing";
				case "back":
					if (menu != null)
						return null;
					if (dialog != null) {
						if (dialog.Cancelable)
							dialog.Cancel ();
						return null;
					}
					a?.Finish ();
					return null;
				case "search":
					var searchable = (string) Manifest.First (e => e["kind"] as string == "application")["meta:android.app.default_searchable"];
					var target = Manifest.First (e => e["name"] as string == searchable || e["class"] as string == searchable);
					var intent = new Intent ("android.intent.action.SEARCH").PutExtra ("query", line.Trim ().Substring (6).Trim ());
					Context.StartActivity (intent.SetComponent (new ComponentName (Package, (string) target["class"])).AddFlags (ActivityFlags.NewTask));
					return null;
				}
				return "unknown command " + w[0];
			} catch (Exception e) when (e is ArgumentException || e is FormatException) {
				return e.Message;
			} catch (Exception e) {
				Crash (e);
				return null;
			}
		}

		// A view of a row (by its id name) or a link of a row's text (by the linked words) is tapped.
		static string TapIn (View row, string what)
		{
			int id = ResourceTable.IdOf ("id", what);
			var v = ShownViews (row).FirstOrDefault (x => id != 0 && x.Id == id);
			// A view that takes no clicks passes the tap to its parent, up to the row.
			while (v != null && v != row && !v.Clickable && v.Parent is View up)
				v = up;
			if (v != null)
				return v.PerformClick () ? null : what + " does nothing when tapped";
			foreach (var t in ShownViews (row).OfType<TextView> ().Where (t => t.MovementMethod is Text.Method.LinkMovementMethod && t.text is Text.SpannableString))
				foreach (var span in ((Text.SpannableString) t.text).Spans.Where (p => p.What is Text.Style.ClickableSpan && t.Text.Substring (p.Start, p.End - p.Start) == what)) {
					((Text.Style.ClickableSpan) span.What).OnClick (t);
					return null;
				}
			return "the row has no view or link " + what;
		}

		static string suggest_text;
		static List<string> suggestions;
		static ContentProvider provider;

		// The system search box asks the app's suggestion provider, off the main thread as a provider call is.
		static string Suggest (string text)
		{
			var e = Manifest.First (x => x["kind"] as string == "provider");
			// The provider is created and gets OnCreate only at the first suggestion, unlike
			// Android, where a provider's OnCreate runs when its process starts, before the
			// Application's.
			if (provider == null) {
				provider = (ContentProvider) New (AppType ((string) e["class"]));
				provider.OnCreate ();
			}
			var uri = Net.Uri.Parse ("content://" + ((string[]) e["authorities"])[0] + "/search_suggest_query/" + Uri.EscapeDataString (text));
			var cursor = (Database.MatrixCursor) provider.Query (uri, null, null, new[] { text }, null);
			suggest_text = text;
			suggestions = cursor.Rows.Select (r => r[1]?.ToString ()).ToList ();
			return null;
		}

		internal static bool OpenSearch ()
		{
			suggest_text = "";
			suggestions = new List<string> ();
			return true;
		}

		internal static void ShowMenu (Menu menu, View view)
		{
			shown_menu = menu;
			menu_view = view;
			menu_owner = ActivityThread.Top;
		}
	}
}
