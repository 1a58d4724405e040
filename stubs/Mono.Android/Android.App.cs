// Stand-in for the Android platform: Android.App (application, activities, services, dialogs, notifications, manifest attributes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public class Application : ContextWrapper
	{
		static Application current;
		public Application () { current = this; }
		public Application (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { current = this; }
		public static Context Context => current;
		internal static System.Reflection.Assembly AppAssembly { get; set; }
		public virtual void OnCreate () { }
		public virtual void OnTerminate () { }
	}

	public enum Result { Canceled = 0, Ok = -1 }

	public class Activity : ContextThemeWrapper
	{
		Window window;
		MenuInflater menu_inflater;
		ActionBar action_bar;

		public Activity () { }
		protected Activity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Intent Intent { get; set; }
		internal bool IsFinishing;
		internal Result ResultCode;
		internal Intent ResultData;
		internal readonly List<View> ContextMenuViews = new List<View> ();
		internal View ContentView;
		internal int State, RequestCode = -1;
		internal Menu OptionsMenu;

		internal string TitleText {
			get {
				if (ActionBar == null)
					return null;
				var label = ActionBar.Title ?? GetType ().GetCustomAttributes (typeof (ActivityAttribute), false).Cast<ActivityAttribute> ().FirstOrDefault ()?.Label;
				int id = label != null && label.StartsWith ("@string/") ? ResourceTable.IdOf ("string", label.Substring (8)) : 0;
				return id == 0 ? label : Resources.GetString (id) ?? label;
			}
		}

		// Brings the activity up or down its lifecycle: 0 gone, 1 created, 2 started, 3 resumed.
		// A callback that throws is reported as a crash of the process, and the lifecycle goes on.
		internal void MoveTo (int state)
		{
			int from = State;
			while (State < state)
				Host.Safe (++State == 1 ? () => OnCreate (null) : State == 2 ? OnStart : OnResume);
			while (State > state)
				Host.Safe (State-- == 3 ? OnPause : State == 1 ? OnStop : OnDestroy);
			if (state == 3 && from < 3) {
				OnPostResume ();
				if (OptionsMenu == null)
					InvalidateMenu ();
			}
		}

		internal void NewIntent (Intent intent) => OnNewIntent (intent);
		internal virtual void OnPostResume () { }
		internal void InvalidateMenu ()
		{
			if (OptionsMenu != null || State == 3)
				Handler.Main.Post (() => { if (State > 0) ActivityThread.CreateMenu (this); });
		}

		public Window Window => window ??= new Window (this);
		public IWindowManager WindowManager => GetSystemService (WindowService).JavaCast<IWindowManager> ();
		public LayoutInflater LayoutInflater => LayoutInflater.From (this);
		public MenuInflater MenuInflater => menu_inflater ??= new MenuInflater (this);
		public ActionBar ActionBar => Window.HasFeature (WindowFeatures.NoTitle) ? null : action_bar ??= new ActionBar ();
		public ComponentName ComponentName => new ComponentName (this, Java.Lang.Class.FromType (GetType ()));
		public Media.Stream VolumeControlStream { get; set; }

		public bool RequestWindowFeature (WindowFeatures featureId) => Window.RequestFeature (featureId);
		public void SetContentView (int layoutResID) => SetContentView (LayoutInflater.Inflate (layoutResID, null));
		internal void SetContentView (View view) => ContentView = view;
		public View FindViewById (int id) => ContentView?.FindViewById (id);
		public T FindViewById<T> (int id) where T : View => FindViewById (id) as T;
		public void SetResult (Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
		public void Finish ()
		{
			IsFinishing = true;
			Handler.Main.Post (() => ActivityThread.Finish (this));
		}
		/// <summary>
		/// The transition is ignored in this stub, while Android plays the given enter and exit
		/// animations.
		/// </summary>
		public void OverridePendingTransition (int enterAnim, int exitAnim) { }
		public void RegisterForContextMenu (View view) { if (!ContextMenuViews.Contains (view)) ContextMenuViews.Add (view); }
		public void OpenContextMenu (View view) => ActivityThread.OpenContextMenu (this, view);

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnStop () { }
		protected virtual void OnDestroy () { }
		protected virtual void OnNewIntent (Intent intent) { }
		protected virtual void OnSaveInstanceState (Bundle outState) { }
		public virtual void OnConfigurationChanged (Configuration newConfig) { }
		public virtual bool OnSearchRequested () => Host.OpenSearch ();
		public virtual bool OnCreateOptionsMenu (IMenu menu) => true;
		public virtual bool OnPrepareOptionsMenu (IMenu menu) => true;
		public virtual bool OnOptionsItemSelected (IMenuItem item) => false;
		public virtual void OnCreateContextMenu (IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo) { }
		public virtual bool OnContextItemSelected (IMenuItem item) => false;
	}

	[Flags]
	public enum StartCommandFlags { }

	public enum StartCommandResult { StickyCompatibility = 0 }

	public abstract class Service : ContextWrapper
	{
		protected Service () { }
		protected Service (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		internal Notification ForegroundNotification;
		internal bool Started;
		public virtual void OnCreate () { }
		public virtual void OnDestroy () { }
		public abstract IBinder OnBind (Intent intent);
		public virtual StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.StickyCompatibility;
		int foreground_id;
		public void StartForeground (int id, Notification notification)
		{
			ForegroundNotification = notification;
			NotificationManager.Report (foreground_id = id, notification);
		}
		public void StopForeground (bool removeNotification)
		{
			ForegroundNotification = null;
			if (removeNotification)
				NotificationManager.Report (foreground_id, null);
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Label { get; set; }
		public string Theme { get; set; }
		public string Icon { get; set; }
		public bool HardwareAccelerated { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Theme { get; set; }
		public string Icon { get; set; }
		public string Name { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public bool Exported { get; set; }
		public string Process { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute (string[] actions) { Actions = actions; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string DataScheme { get; set; }
		public string DataPathPrefix { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class MetaDataAttribute : Attribute
	{
		public MetaDataAttribute (string name) { Name = name; }
		public string Name { get; }
		public string Value { get; set; }
		public string Resource { get; set; }
	}

	public sealed class ActivityManager : Java.Lang.Object
	{
		public IList<RunningAppProcessInfo> RunningAppProcesses =>
			((object[]) Host.Ask ("processes")).Cast<object[]> ().Select (p => new RunningAppProcessInfo { Pid = (int) p[0], ProcessName = (string) p[1] }).ToList ();
		/// <summary>
		/// This is a fixed 64 in this stub, whereas Android reports the per-app heap limit of the
		/// actual device.
		/// </summary>
		public int MemoryClass { get; internal set; } = 64;
		public void GetMemoryInfo (MemoryInfo outInfo)
		{
			// The figures come from the .NET garbage collector's view of this process in this
			// stub, unlike Android, which reports the whole system's free memory and low-memory
			// threshold.
			var gc = GC.GetGCMemoryInfo ();
			outInfo.AvailMem = gc.TotalAvailableMemoryBytes - gc.MemoryLoadBytes;
			outInfo.Threshold = gc.HighMemoryLoadThresholdBytes;
			outInfo.LowMemory = gc.MemoryLoadBytes >= gc.HighMemoryLoadThresholdBytes;
		}

		public sealed class MemoryInfo : Java.Lang.Object
		{
			public long AvailMem { get; set; }
			public bool LowMemory { get; set; }
			public long Threshold { get; set; }
		}

		public sealed class RunningAppProcessInfo : Java.Lang.Object
		{
			public int Pid { get; set; }
			public string ProcessName { get; set; }
			/// <summary>
			/// Importance is never set by this stub, so it reads 0, unlike Android, which fills in
			/// each running process's importance level.
			/// </summary>
			public int Importance { get; set; }
		}
	}

	[Flags]
	public enum NotificationFlags { OngoingEvent = 2, OnlyAlertOnce = 8, AutoCancel = 16, NoClear = 32 }

	public sealed class Notification : Java.Lang.Object
	{
		public Notification () { }
		public Notification (int icon, string tickerText) { Icon = icon; TickerText = new Java.Lang.String (tickerText); }
		public int Icon { get; set; }
		public Java.Lang.ICharSequence TickerText { get; set; }
		public NotificationFlags Flags { get; set; }
		public PendingIntent ContentIntent { get; set; }
		public RemoteViews ContentView { get; set; }
		internal string ContentTitle, ContentText;
		public void SetLatestEventInfo (Context context, string contentTitle, string contentText, PendingIntent contentIntent)
		{
			ContentTitle = contentTitle; ContentText = contentText; ContentIntent = contentIntent;
		}
	}

	public sealed class NotificationManager : Java.Lang.Object
	{
		internal readonly Dictionary<int, Notification> Active = new Dictionary<int, Notification> ();
		public void Notify (int id, Notification notification) => Report (id, Active[id] = notification);
		public void Cancel (int id)
		{
			Active.Remove (id);
			Report (id, null);
		}

		internal static void Report (int id, Notification n) =>
			Host.Ask ("notify", id, n == null ? null : string.Join (" ", new[] { n.TickerText?.ToString (), n.ContentTitle, n.ContentText, n.ContentView?.Describe () }.Where (t => !string.IsNullOrEmpty (t))),
				Host.ToWire (n?.ContentIntent), n?.ContentView?.Clicks ());
	}

	[Flags]
	public enum PendingIntentFlags { UpdateCurrent = 0x8000000 }

	public sealed class PendingIntent : Java.Lang.Object
	{
		internal enum Kind { Activity, Service, Broadcast }
		internal readonly Kind Target;
		internal readonly Context Context;
		internal readonly Intent Intent;
		PendingIntent (Kind kind, Context context, Intent intent) { Target = kind; Context = context; Intent = intent; }
		/// <summary>
		/// The request code and flags are ignored in this stub, and each call gives a new object.
		/// UpdateCurrent therefore does not replace the extras of an earlier matching pending
		/// intent as it does on Android.
		/// </summary>
		public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent (Kind.Activity, context, intent);
		public static PendingIntent GetService (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent (Kind.Service, context, intent);
		public static PendingIntent GetBroadcast (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent (Kind.Broadcast, context, intent);
	}

	public sealed class SearchableInfo : Java.Lang.Object
	{
		internal SearchableInfo (ComponentName activity) { SearchActivity = activity; }
		internal readonly ComponentName SearchActivity;
	}

	public sealed class SearchManager : Java.Lang.Object
	{
		/// <summary>
		/// This stub always returns info, even for an activity with no searchable configuration,
		/// where Android returns null.
		/// </summary>
		public SearchableInfo GetSearchableInfo (ComponentName componentName) => new SearchableInfo (componentName);
	}

	public enum ActionBarNavigationMode { Standard = 0, List = 1 }

	public class ActionBar : Java.Lang.Object
	{
		public interface IOnNavigationListener : IJavaObject
		{
			bool OnNavigationItemSelected (int itemPosition, long itemId);
		}

		internal Drawable Background, Logo;
		internal bool HomeButtonEnabled, UseLogo;
		internal ISpinnerAdapter NavigationAdapter;
		internal IOnNavigationListener NavigationListener;
		internal int Selected;

		public string Title { get; set; }
		public ActionBarNavigationMode NavigationMode { get; set; }
		public void SetBackgroundDrawable (Drawable d) => Background = d;
		public void SetLogo (Drawable logo) => Logo = logo;
		public void SetHomeButtonEnabled (bool enabled) => HomeButtonEnabled = enabled;
		public void SetDisplayUseLogoEnabled (bool useLogo) => UseLogo = useLogo;
		public void SetListNavigationCallbacks (ISpinnerAdapter adapter, IOnNavigationListener callback) { NavigationAdapter = adapter; NavigationListener = callback; }
		public void SetSelectedNavigationItem (int position)
		{
			Selected = position;
			NavigationListener?.OnNavigationItemSelected (position, NavigationAdapter?.GetItemId (position) ?? position);
		}
	}

	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		Window window;
		internal IDialogInterfaceOnCancelListener CancelListener;
		public Dialog (Context context) { Context = context; }
		public Context Context { get; }
		internal bool IsShowing;
		internal bool Cancelable = true;
		internal string Title;
		public Window Window => window ??= new Window (Context);
		public void SetCancelable (bool flag) => Cancelable = flag;
		public void SetTitle (string title) => Title = title;
		public void SetOnCancelListener (IDialogInterfaceOnCancelListener listener) => CancelListener = listener;
		static readonly List<Dialog> shown = new List<Dialog> ();
		internal static Dialog[] Shown () { lock (shown) return shown.ToArray (); }
		public void Show ()
		{
			IsShowing = true;
			lock (shown) { shown.Remove (this); shown.Add (this); }
		}
		public void Dismiss ()
		{
			IsShowing = false;
			lock (shown) shown.Remove (this);
		}
		public void Cancel ()
		{
			CancelListener?.OnCancel (this);
			Dismiss ();
		}
	}

	public class AlertDialog : Dialog
	{
		readonly Dictionary<int, Button> buttons = new Dictionary<int, Button> ();
		internal string Message;
		internal View View;
		internal string[] Items;
		internal int CheckedItem = -1;
		internal EventHandler<DialogClickEventArgs> ItemClick;

		protected AlertDialog (Context context) : base (context) { }

		public Button GetButton (int whichButton) => buttons.TryGetValue (whichButton, out var b) ? b : null;
		internal IEnumerable<KeyValuePair<int, Button>> Buttons => buttons;
		public void SetMessage (string message) => Message = message;

		internal void SetButton (int which, string text, EventHandler<DialogClickEventArgs> handler)
		{
			var button = new Button (Context) { Text = text };
			button.Click += (s, e) => {
				handler?.Invoke (this, new DialogClickEventArgs (which));
				Dismiss ();
			};
			buttons[which] = button;
		}

		internal void ClickItem (int which)
		{
			CheckedItem = which;
			ItemClick?.Invoke (this, new DialogClickEventArgs (which));
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;
			public Builder (Context context) { dialog = new AlertDialog (context); }
			public Builder SetTitle (string title) { dialog.Title = title; return this; }
			public Builder SetMessage (string message) { dialog.Message = message; return this; }
			public Builder SetCancelable (bool cancelable) { dialog.Cancelable = cancelable; return this; }
			public Builder SetView (View view) { dialog.View = view; return this; }
			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton ((int) DialogButtonType.Positive, text, handler); return this; }
			public Builder SetNeutralButton (string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton ((int) DialogButtonType.Neutral, text, handler); return this; }
			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton ((int) DialogButtonType.Negative, text, handler); return this; }
			public Builder SetOnCancelListener (IDialogInterfaceOnCancelListener listener) { dialog.CancelListener = listener; return this; }
			public Builder SetSingleChoiceItems (string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.Items = items; dialog.CheckedItem = checkedItem; dialog.ItemClick = handler;
				return this;
			}
			/// <summary>
			/// Create hands back the one dialog this builder has been filling, so a second call
			/// gives the same object. Android's builder creates a new dialog on each call.
			/// </summary>
			public AlertDialog Create () => dialog;
			public AlertDialog Show () { dialog.Show (); return dialog; }
		}
	}

	public enum ProgressDialogStyle { Spinner = 0 }

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog (Context context) : base (context) { }
		public ProgressDialogStyle Style { get; private set; }
		public void SetProgressStyle (ProgressDialogStyle style) => Style = style;
	}

	public class DatePickerDialog : AlertDialog
	{
		public class DateSetEventArgs : EventArgs
		{
			public DateSetEventArgs (int year, int monthOfYear, int dayOfMonth) { Year = year; MonthOfYear = monthOfYear; DayOfMonth = dayOfMonth; }
			public int Year { get; }
			internal int MonthOfYear { get; }
			internal int DayOfMonth { get; }
			public DateTime Date => new DateTime (Year, MonthOfYear + 1, DayOfMonth);
		}

		// The picker is shown as one text field holding the date as yyyy-MM-dd, which the Device's "type 0 DATE" sets.
		public DatePickerDialog (Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base (context)
		{
			View = new EditText (context);
			UpdateDate (year, monthOfYear, dayOfMonth);
			SetButton ((int) DialogButtonType.Positive, "Set", (s, e) => {
				var d = DateTime.ParseExact (((EditText) View).Text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
				callBack?.Invoke (this, new DateSetEventArgs (d.Year, d.Month - 1, d.Day));
			});
		}

		internal void UpdateDate (int year, int monthOfYear, int dayOfMonth) => ((EditText) View).Text = new DateTime (year, monthOfYear + 1, dayOfMonth).ToString ("yyyy-MM-dd", CultureInfo.InvariantCulture);
	}

	// The activity side of the host: the task's back stack, lifecycle order, intent flags, results and menus.
	static class ActivityThread
	{
		static readonly List<Activity> stack = new List<Activity> ();
		internal static Activity Top => stack.LastOrDefault ();

		internal static void Start (Intent intent, int requestCode)
		{
			var type = Host.AppType (intent.Component.ClassName);
			// Only the SingleTop and ClearTop flags and the single-top launch mode are honoured in
			// this stub. Android's other flags, such as NewTask or ClearTask, and the singleTask
			// and singleInstance launch modes have no effect here.
			var flags = intent.Flags;
			var top = Top;
			var gone = new List<Activity> ();
			Activity reuse = null;
			int i = stack.FindLastIndex (a => a.GetType () == type);
			// The activity's own single-top launch mode counts as the flag does.
			bool single = flags.HasFlag (ActivityFlags.SingleTop) || type.GetCustomAttributes (typeof (ActivityAttribute), false).Cast<ActivityAttribute> ().Any (x => x.LaunchMode == LaunchMode.SingleTop);
			if (flags.HasFlag (ActivityFlags.ClearTop) && i >= 0) {
				gone.AddRange (stack.Skip (i + 1).Reverse ());
				if (single)
					reuse = stack[i];
				else
					gone.Add (stack[i]);
			} else if (single && top?.GetType () == type)
				reuse = top;
			top?.MoveTo (Math.Min (top.State, 2));
			stack.RemoveAll (gone.Contains);
			if (reuse != null)
				reuse.NewIntent (intent);
			else {
				var a = (Activity) Host.New (type);
				a.AttachBaseContext (Host.Context);
				a.Intent = intent;
				a.RequestCode = requestCode;
				stack.Add (a);
				a.MoveTo (1);
				if (a.IsFinishing) {
					stack.Remove (a);
					a.MoveTo (0);
				}
			}
			Top?.MoveTo (3);
			foreach (var g in gone)
				g.MoveTo (0);
			if (top != null && top != Top && stack.Contains (top)) {
				top.MoveTo (1);
				if (top.GetType ().GetCustomAttributes (typeof (ActivityAttribute), false).Cast<ActivityAttribute> ().Any (x => x.NoHistory)) {
					stack.Remove (top);
					top.MoveTo (0);
				}
			}
		}

		internal static void Finish (Activity a)
		{
			if (!stack.Contains (a))
				return;
			a.MoveTo (Math.Min (a.State, 2));
			stack.Remove (a);
			if (a.RequestCode >= 0)
				Host.Ask ("result", a.RequestCode + " " + a.ResultCode + " " + string.Join (" ", a.ResultData?.Extras?.Map.Select (p => p.Key + "=" + p.Value) ?? new string[0]));
			Top?.MoveTo (3);
			a.MoveTo (0);
		}

		internal static void DestroyAll ()
		{
			while (Top is Activity a) {
				stack.Remove (a);
				Host.Safe (() => a.MoveTo (0));
			}
		}

		static IEnumerable<Fragment> Fragments (Activity a) => (a as FragmentActivity)?.SupportFragmentManager.Added.Where (f => f.State > 0).ToList () ?? new List<Fragment> ();

		internal static void CreateMenu (Activity a)
		{
			var menu = new Menu ();
			a.OnCreateOptionsMenu (menu);
			foreach (var f in Fragments (a).Where (f => f.HasOptionsMenu))
				f.OnCreateOptionsMenu (menu, a.MenuInflater);
			a.OptionsMenu = menu;
		}

		internal static Menu OptionsMenu (Activity a)
		{
			if (a == null)
				throw new ArgumentException ("no activity is shown");
			if (a.OptionsMenu == null)
				CreateMenu (a);
			a.OnPrepareOptionsMenu (a.OptionsMenu);
			foreach (var f in Fragments (a).Where (f => f.HasOptionsMenu))
				f.OnPrepareOptionsMenu (a.OptionsMenu);
			return a.OptionsMenu;
		}

		internal static void Select (Activity a, MenuItem item, bool context)
		{
			if (context ? !a.OnContextItemSelected (item) : !a.OnOptionsItemSelected (item))
				foreach (var f in Fragments (a).Where (f => context || f.HasOptionsMenu))
					if (context ? f.OnContextItemSelected (item) : f.OnOptionsItemSelected (item))
						break;
		}

		internal static bool HasContextMenu (Activity a, View v) => a.ContextMenuViews.Contains (v) || Fragments (a).Any (f => f.ContextMenuViews.Contains (v));

		internal static void OpenContextMenu (Activity a, View v)
		{
			var menu = new Menu ();
			var f = Fragments (a).FirstOrDefault (f => f.ContextMenuViews.Contains (v));
			if (f != null)
				f.OnCreateContextMenu (menu, v, null);
			else if (a.ContextMenuViews.Contains (v))
				a.OnCreateContextMenu (menu, v, null);
			if (menu.Items.Count > 0)
				Host.ShowMenu (menu, v);
		}
	}

	// The service side of the host: started and bound services of this process.
	static class ServiceThread
	{
		static readonly Dictionary<string, Service> running = new Dictionary<string, Service> ();
		static readonly Dictionary<string, IBinder> binders = new Dictionary<string, IBinder> ();
		static readonly List<(string Class, long Connection)> bindings = new List<(string, long)> ();
		static int start_id;

		internal static void Handle (string verb, object arg, long connection)
		{
			var intent = arg as Intent;
			var cls = intent?.Component.ClassName ?? (string) arg;
			switch (verb) {
			case "start":
				var s = Ensure (cls);
				s.Started = true;
				// The value OnStartCommand returns is dropped in this stub, whereas Android uses
				// it to decide whether to restart the service after its process is killed.
				s.OnStartCommand (intent, 0, ++start_id);
				break;
			case "stop":
				if (running.TryGetValue (cls, out s)) {
					s.Started = false;
					Check (cls);
				}
				break;
			case "bind":
				s = Ensure (cls);
				if (!binders.TryGetValue (cls, out var b))
					binders[cls] = b = s.OnBind (intent);
				bindings.Add ((cls, connection));
				Host.Ask ("connected", connection, cls, Host.ToWire (b));
				break;
			case "unbind":
				bindings.RemoveAll (x => x.Connection == connection);
				Check (cls);
				break;
			}
		}

		internal static void DestroyAll ()
		{
			foreach (var s in running.Values.ToList ())
				Host.Safe (s.OnDestroy);
			running.Clear ();
		}

		static Service Ensure (string cls)
		{
			if (!running.TryGetValue (cls, out var s)) {
				running[cls] = s = (Service) Host.New (Host.AppType (cls));
				s.AttachBaseContext (Host.Context);
				s.OnCreate ();
			}
			return s;
		}

		static void Check (string cls)
		{
			if (running.TryGetValue (cls, out var s) && !s.Started && !bindings.Exists (x => x.Class == cls)) {
				running.Remove (cls);
				binders.Remove (cls);
				s.OnDestroy ();
			}
		}
	}
}
