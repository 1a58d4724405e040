// Stand-in for the Android platform: Android.App (application, activities, services, dialogs, notifications, manifest attributes).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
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
		public virtual void OnCreate () { }
		public virtual void OnTerminate () { }
	}

	public enum Result { Canceled = 0, Ok = -1 }

	public class Activity : ContextThemeWrapper
	{
		View content_view;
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

		public Window Window => window ??= new Window (this);
		public IWindowManager WindowManager => GetSystemService (WindowService).JavaCast<IWindowManager> ();
		public LayoutInflater LayoutInflater => LayoutInflater.From (this);
		public MenuInflater MenuInflater => menu_inflater ??= new MenuInflater (this);
		public ActionBar ActionBar => Window.HasFeature (WindowFeatures.NoTitle) ? null : action_bar ??= new ActionBar ();
		public ComponentName ComponentName => new ComponentName (this, Java.Lang.Class.FromType (GetType ()));
		public Media.Stream VolumeControlStream { get; set; }

		public bool RequestWindowFeature (WindowFeatures featureId) => Window.RequestFeature (featureId);
		public void SetContentView (int layoutResID) => SetContentView (LayoutInflater.Inflate (layoutResID, null));
		internal void SetContentView (View view) => content_view = view;
		public View FindViewById (int id) => content_view?.FindViewById (id);
		public T FindViewById<T> (int id) where T : View => FindViewById (id) as T;
		public void SetResult (Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
		public void Finish () => IsFinishing = true;
		public void OverridePendingTransition (int enterAnim, int exitAnim) { }
		public void RegisterForContextMenu (View view) { if (!ContextMenuViews.Contains (view)) ContextMenuViews.Add (view); }
		public void OpenContextMenu (View view) => throw new NotImplementedException ("context menus are shown by the host");

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnStop () { }
		protected virtual void OnDestroy () { }
		protected virtual void OnNewIntent (Intent intent) { }
		protected virtual void OnSaveInstanceState (Bundle outState) { }
		public virtual void OnConfigurationChanged (Configuration newConfig) { }
		public virtual bool OnSearchRequested () => throw new NotImplementedException ("the search box is shown by the host");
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
		public virtual void OnCreate () { }
		public virtual void OnDestroy () { }
		public abstract IBinder OnBind (Intent intent);
		public virtual StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.StickyCompatibility;
		public void StartForeground (int id, Notification notification) => ForegroundNotification = notification;
		public void StopForeground (bool removeNotification) => ForegroundNotification = null;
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
		internal readonly List<RunningAppProcessInfo> Processes = new List<RunningAppProcessInfo> ();
		public IList<RunningAppProcessInfo> RunningAppProcesses => Processes;
		public int MemoryClass { get; internal set; } = 64;
		public void GetMemoryInfo (MemoryInfo outInfo)
		{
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
		public void Notify (int id, Notification notification) => Active[id] = notification;
		public void Cancel (int id) => Active.Remove (id);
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
		int selected;

		public string Title { get; set; }
		public ActionBarNavigationMode NavigationMode { get; set; }
		public void SetBackgroundDrawable (Drawable d) => Background = d;
		public void SetLogo (Drawable logo) => Logo = logo;
		public void SetHomeButtonEnabled (bool enabled) => HomeButtonEnabled = enabled;
		public void SetDisplayUseLogoEnabled (bool useLogo) => UseLogo = useLogo;
		public void SetListNavigationCallbacks (ISpinnerAdapter adapter, IOnNavigationListener callback) { NavigationAdapter = adapter; NavigationListener = callback; }
		public void SetSelectedNavigationItem (int position)
		{
			selected = position;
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
		public void Show () => IsShowing = true;
		public void Dismiss () => IsShowing = false;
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

		int year, month, day;

		public DatePickerDialog (Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base (context)
		{
			UpdateDate (year, monthOfYear, dayOfMonth);
			SetButton ((int) DialogButtonType.Positive, "Set", (s, e) => callBack?.Invoke (this, new DateSetEventArgs (this.year, month, day)));
		}

		internal void UpdateDate (int year, int monthOfYear, int dayOfMonth) { this.year = year; month = monthOfYear; day = dayOfMonth; }
	}
}
