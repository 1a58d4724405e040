// Stand-in for the Android platform: Android.Views (views and view groups, inflaters, menus, input events, windows).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	[Flags]
	public enum GravityFlags { CenterHorizontal = 1, Left = 3, Center = 17 }

	public class ContextThemeWrapper : ContextWrapper
	{
		public ContextThemeWrapper () { }
		public ContextThemeWrapper (Context @base, int themeResId) : base (@base) { ThemeResId = themeResId; }
		protected ContextThemeWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		internal int ThemeResId;
		LayoutInflater inflater;
		public override Java.Lang.Object GetSystemService (string name) =>
			name == "layout_inflater" ? inflater ??= ((LayoutInflater) base.GetSystemService (name)).CloneInContext (this) : base.GetSystemService (name);
	}

	public interface IViewParent : IJavaObject
	{
	}

	public interface IViewManager : IJavaObject
	{
		void AddView (View view, ViewGroup.LayoutParams @params);
		void RemoveView (View view);
	}

	public class View : Java.Lang.Object
	{
		internal const int NoId = -1;

		public interface IOnClickListener : IJavaObject { void OnClick (View v); }
		public interface IOnTouchListener : IJavaObject { bool OnTouch (View v, MotionEvent e); }

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs (bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs (bool hasFocus) { HasFocus = hasFocus; }
			public bool HasFocus { get; }
		}

		IOnClickListener click_listener;
		bool click_events;
		EventHandler click;
		IOnTouchListener touch_listener;
		internal int BackgroundResource;

		public View (Context context) { Context = context; }
		/// <summary>
		/// The attribute set is ignored, unlike Android, where the constructor reads id, visibility
		/// and similar attributes from it; the inflater sets those after construction.
		/// </summary>
		public View (Context context, IAttributeSet attrs) : this (context) { }
		public View (Context context, IAttributeSet attrs, int defStyle) : this (context) { }
		protected View (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Context Context { get; }
		public int Id { get; set; } = NoId;
		public virtual Java.Lang.Object Tag { get; set; }
		public IViewParent Parent { get; internal set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public IBinder WindowToken { get; internal set; }
		public bool Focusable { get; set; }
		public bool Clickable { get; set; }
		internal bool HasFocus;
		public int Width { get; internal set; }
		public int Height { get; internal set; }
		public int PaddingLeft { get; private set; }
		internal int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		internal int PaddingBottom { get; private set; }
		public Drawable Background { get; set; }
		public Animation Animation { get; private set; }

		public ViewStates Visibility { get; set; }
		public bool Enabled { get; set; } = true;

		public event EventHandler Click {
			add { click += value; click_listener = null; click_events = true; Clickable = true; }
			remove => click -= value;
		}
		public event EventHandler<LongClickEventArgs> LongClick;
		public event EventHandler<FocusChangeEventArgs> FocusChange;

		public void SetOnClickListener (IOnClickListener l) { click_listener = l; click_events = false; if (l != null) Clickable = true; }
		public void SetOnTouchListener (IOnTouchListener l) => touch_listener = l;
		public void SetPadding (int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
		public void SetBackgroundColor (Color color) => Background = new ColorDrawable (color);
		/// <summary>
		/// Background becomes null, unlike Android, which loads the resource's drawable into it.
		/// </summary>
		public void SetBackgroundResource (int resid) { BackgroundResource = resid; Background = null; }
		public void StartAnimation (Animation animation) { Animation = animation; animation?.Start (); }
		public void ClearAnimation () { Animation?.Cancel (); Animation = null; }
		/// <summary>
		/// Posts to the main handler at once even while the view is detached; Android queues the
		/// action until the view is attached to a window.
		/// </summary>
		public bool Post (Action action) => Handler.Main.Post (action);
		public bool RemoveCallbacks (Action action)
		{
			Handler.Main.RemoveCallbacks (action);
			return true;
		}

		public virtual bool PerformClick ()
		{
			if (click_listener != null)
				click_listener.OnClick (this);
			else if (click_events)
				click?.Invoke (this, EventArgs.Empty);
			else
				return false;
			return true;
		}

		public bool PerformLongClick ()
		{
			var handler = LongClick;
			if (handler == null)
				return false;
			var args = new LongClickEventArgs (true);
			handler (this, args);
			return args.Handled;
		}

		internal bool DispatchTouch (MotionEvent e) => touch_listener != null && Enabled && touch_listener.OnTouch (this, e);

		internal void SetFocus (bool focus)
		{
			if (HasFocus == focus)
				return;
			HasFocus = focus;
			FocusChange?.Invoke (this, new FocusChangeEventArgs (focus));
		}

		internal virtual View FindViewTraversal (int id) => Id == id ? this : null;
		public View FindViewById (int id) => id == NoId ? null : FindViewTraversal (id);
		public T FindViewById<T> (int id) where T : View => FindViewById (id) as T;

		protected virtual void OnWindowVisibilityChanged (ViewStates visibility) { }
		protected virtual void OnDraw (Canvas canvas) { }
		protected virtual void OnMeasure (int widthMeasureSpec, int heightMeasureSpec) { }
		protected virtual void OnDetachedFromWindow () { }
	}

	public class ViewGroup : View, IViewParent, IViewManager
	{
		public class LayoutParams : Java.Lang.Object
		{
			public const int FillParent = -1;
			public const int WrapContent = -2;
			public LayoutParams (int width, int height) { Width = width; Height = height; }
			public LayoutParams (LayoutParams source) : this (source.Width, source.Height) { }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams (int width, int height) : base (width, height) { }
			public MarginLayoutParams (LayoutParams source) : base (source)
			{
				if (source is MarginLayoutParams m) RightMargin = m.RightMargin;
			}
			public int RightMargin { get; set; }
		}

		readonly List<View> children = new List<View> ();

		public ViewGroup (Context context) : base (context) { }
		public ViewGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ViewGroup (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		protected ViewGroup (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public int ChildCount => children.Count;
		public View GetChildAt (int index) => index >= 0 && index < children.Count ? children[index] : null;
		public void AddView (View child) => AddView (child, -1);
		public void AddView (View child, LayoutParams @params) { child.LayoutParameters = @params; AddView (child); }
		public virtual void AddView (View child, int index)
		{
			if (child.Parent != null)
				throw new Java.Lang.IllegalStateException ("The specified child already has a parent.");
			child.Parent = this;
			children.Insert (index < 0 ? children.Count : index, child);
			OnChildrenChanged ();
		}
		public virtual void RemoveView (View view)
		{
			if (children.Remove (view)) {
				view.Parent = null;
				OnChildrenChanged ();
			}
		}
		public virtual void RemoveAllViews ()
		{
			foreach (var c in children)
				c.Parent = null;
			children.Clear ();
			OnChildrenChanged ();
		}
		internal virtual void OnChildrenChanged () { }
		internal override View FindViewTraversal (int id)
		{
			if (Id == id)
				return this;
			foreach (var c in children) {
				var v = c.FindViewTraversal (id);
				if (v != null)
					return v;
			}
			return null;
		}
	}

	public abstract class LayoutInflater : Java.Lang.Object
	{
		protected LayoutInflater (Context context) { Context = context; }
		public Context Context { get; }
		public static LayoutInflater From (Context context) => (LayoutInflater) context.GetSystemService ("layout_inflater");
		public View Inflate (int resource, ViewGroup root) => Inflate (resource, root, root != null);
		public abstract View Inflate (int resource, ViewGroup root, bool attachToRoot);
		public abstract LayoutInflater CloneInContext (Context newContext);
	}

	public partial class MenuInflater : Java.Lang.Object
	{
		public MenuInflater (Context context) { Context = context; }
		internal Context Context { get; }
	}

	public interface IMenuItem : IJavaObject
	{
		int ItemId { get; }
		View ActionView { get; }
		IMenuItem SetVisible (bool visible);
		IMenuItem SetChecked (bool @checked);
	}

	public interface IMenu : IJavaObject
	{
		IMenuItem Add (int groupId, int itemId, int order, string title);
		IMenuItem FindItem (int id);
	}

	public interface IContextMenu : IMenu
	{
		IContextMenu SetHeaderTitle (string title);
		IContextMenu SetHeaderIcon (Drawable icon);
	}

	public interface IContextMenuContextMenuInfo : IJavaObject
	{
	}

	internal sealed class MenuItem : Java.Lang.Object, IMenuItem
	{
		public int GroupId, Order;
		public string Title;
		public bool Visible = true, Checked, Checkable;
		public int ItemId { get; set; }
		public View ActionView { get; set; }
		public IMenuItem SetVisible (bool visible) { Visible = visible; return this; }
		public IMenuItem SetChecked (bool @checked) { Checked = @checked; return this; }
	}

	internal sealed class Menu : Java.Lang.Object, IContextMenu
	{
		public readonly List<MenuItem> Items = new List<MenuItem> ();
		public string HeaderTitle;
		public Drawable HeaderIcon;
		public IMenuItem Add (int groupId, int itemId, int order, string title)
		{
			var item = new MenuItem { GroupId = groupId, ItemId = itemId, Order = order, Title = title };
			int i = Items.FindLastIndex (x => x.Order <= order);
			Items.Insert (i + 1, item);
			return item;
		}
		public IMenuItem FindItem (int id) => Items.Find (x => x.ItemId == id);
		public IContextMenu SetHeaderTitle (string title) { HeaderTitle = title; return this; }
		public IContextMenu SetHeaderIcon (Drawable icon) { HeaderIcon = icon; return this; }
	}

	public enum MotionEventActions { Down = 0, Up = 1, Cancel = 3 }

	public sealed class MotionEvent : Java.Lang.Object
	{
		internal MotionEvent (MotionEventActions action) { Action = action; }
		public MotionEventActions Action { get; }
	}

	public enum KeyEventActions { Down = 0 }

	public enum Keycode
	{
		Headsethook = 79, MediaPlayPause = 85, MediaStop = 86, MediaNext = 87, MediaPrevious = 88, MediaPlay = 126, MediaPause = 127
	}

	public sealed class KeyEvent : Java.Lang.Object
	{
		public KeyEvent (KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
	}

	public enum WindowFeatures { NoTitle = 1, CustomTitle = 7, ActionBar = 8 }

	[Flags]
	public enum SoftInput { StateAlwaysVisible = 5, AdjustPan = 0x20 }

	public class Window : Java.Lang.Object
	{
		readonly HashSet<WindowFeatures> features = new HashSet<WindowFeatures> ();
		internal readonly Dictionary<WindowFeatures, int> FeatureValues = new Dictionary<WindowFeatures, int> ();
		internal SoftInput SoftInputMode;
		internal Window (Context context) { Context = context; }
		public Context Context { get; }
		/// <summary>
		/// Always succeeds, unlike Android, which throws once the window's content has been set.
		/// </summary>
		internal bool RequestFeature (WindowFeatures featureId) { features.Add (featureId); return true; }
		internal bool HasFeature (WindowFeatures featureId) => features.Contains (featureId);
		public void SetFeatureInt (WindowFeatures featureId, int value) => FeatureValues[featureId] = value;
		public void SetSoftInputMode (SoftInput mode) => SoftInputMode = mode;
	}

	public interface IWindowManager : IJavaObject
	{
		Display DefaultDisplay { get; }
	}

	sealed class WindowManager : Java.Lang.Object, IWindowManager
	{
		internal WindowManager (Display display) { DefaultDisplay = display; }
		public Display DefaultDisplay { get; }
	}

	public sealed class Display : Java.Lang.Object
	{
		internal readonly DisplayMetrics Metrics;
		internal Display (DisplayMetrics metrics) { Metrics = metrics; }
		public void GetMetrics (DisplayMetrics outMetrics)
		{
			outMetrics.WidthPixels = Metrics.WidthPixels;
			outMetrics.DensityDpi = Metrics.DensityDpi;
		}
	}
}
