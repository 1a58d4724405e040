// Stand-in for the Android platform: Android.Widget (text, buttons, images, progress, layouts, flippers, lists and adapters, toasts, remote views).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
	public class TextView : View
	{
		public enum BufferType { Normal = 0, Spannable = 1 }

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs (bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
			public bool Handled { get; set; }
			public ImeAction ActionId { get; }
			public KeyEvent Event { get; }
		}

		internal ICharSequence text = new Java.Lang.String ("");

		public TextView (Context context) : base (context) { }
		public TextView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public TextView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		protected TextView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<EditorActionEventArgs> EditorAction;

		public string Text { get => text.ToString (); set => SetText (new Java.Lang.String (value), BufferType.Normal); }
		public string Hint { get; set; }
		public GravityFlags Gravity { get; set; }
		public TextPaint Paint { get; } = new TextPaint ();
		public IMovementMethod MovementMethod { get; set; }
		internal Color? TextColor;
		internal Typeface Typeface;
		internal TypefaceStyle TypefaceStyle;
		internal int MinWidth, FixedHeight = -1;
		internal Drawable[] CompoundDrawables = new Drawable[4];

		public void SetText (ICharSequence text, BufferType type)
		{
			int before = this.text.Length ();
			this.text = text ?? new Java.Lang.String ("");
			var s = this.text.ToString ();
			TextChanged?.Invoke (this, new TextChangedEventArgs (s, 0, before, s.Length));
		}

		public void SetTextColor (Color color) => TextColor = color;
		public void SetTypeface (Typeface tf, TypefaceStyle style) { Typeface = tf; TypefaceStyle = style; }
		public void SetHeight (int pixels) => FixedHeight = pixels;
		public void SetMinWidth (int minpixels) => MinWidth = minpixels;
		public void SetCompoundDrawablesWithIntrinsicBounds (Drawable left, Drawable top, Drawable right, Drawable bottom) => CompoundDrawables = new[] { left, top, right, bottom };

		internal bool OnEditorAction (ImeAction actionCode)
		{
			var handler = EditorAction;
			if (handler == null)
				return false;
			var args = new EditorActionEventArgs (true, actionCode, null);
			handler (this, args);
			return args.Handled;
		}
	}

	public class EditText : TextView
	{
		public EditText (Context context) : base (context) { }
		public EditText (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class Button : TextView
	{
		public Button (Context context) : base (context) { }
		public Button (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public abstract class CompoundButton : Button
	{
		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}

		bool is_checked;
		protected CompoundButton (Context context) : base (context) { }
		protected CompoundButton (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public bool Checked {
			get => is_checked;
			set {
				if (is_checked == value)
					return;
				is_checked = value;
				CheckedChange?.Invoke (this, new CheckedChangeEventArgs (value));
			}
		}
	}

	public class RadioButton : CompoundButton
	{
		public RadioButton (Context context) : base (context) { }
		public RadioButton (Context context, IAttributeSet attrs) : base (context, attrs) { }

		// A tap checks the button and unchecks the others of its group.
		public override bool PerformClick ()
		{
			if (Parent is RadioGroup group)
				for (int i = 0; i < group.ChildCount; i++)
					if (group.GetChildAt (i) is RadioButton other && other != this)
						other.Checked = false;
			Checked = true;
			base.PerformClick ();
			// Returns true even with no click listener, unlike Android, whose performClick reports
			// whether a listener was called.
			return true;
		}
	}

	public class ImageView : View
	{
		public ImageView (Context context) : base (context) { }
		public ImageView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ImageView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		internal Bitmap ImageBitmap;
		internal Drawable ImageDrawable;
		internal int ImageResource, ImageLevel, SourceResource;
		public void SetImageBitmap (Bitmap bm) { ImageBitmap = bm; ImageDrawable = null; ImageResource = 0; }
		public void SetImageDrawable (Drawable drawable) { ImageDrawable = drawable; ImageBitmap = null; ImageResource = 0; }
		public void SetImageResource (int resId) { ImageResource = resId; ImageBitmap = null; ImageDrawable = null; }
		public void SetImageLevel (int level) => ImageLevel = level;
	}

	public class ImageButton : ImageView
	{
		/// <summary>
		/// This constructor leaves Focusable false, unlike Android, where every ImageButton
		/// constructor makes the button focusable.
		/// </summary>
		public ImageButton (Context context) : base (context) { }
		public ImageButton (Context context, IAttributeSet attrs) : base (context, attrs) { Focusable = true; }
	}

	public class ProgressBar : View
	{
		int progress, secondary;
		public ProgressBar (Context context) : base (context) { }
		public ProgressBar (Context context, IAttributeSet attrs) : base (context, attrs) { }
		/// <summary>
		/// Lowering Max leaves Progress unchanged, unlike Android, which clamps the current
		/// progress to the new maximum.
		/// </summary>
		public int Max { get; set; } = 100;
		public virtual int Progress { get => progress; set => SetProgressInternal (value, false); }
		public int SecondaryProgress { get => secondary; set => secondary = System.Math.Clamp (value, 0, Max); }
		internal void SetProgressInternal (int value, bool fromUser)
		{
			value = System.Math.Clamp (value, 0, Max);
			if (value == progress)
				return;
			progress = value;
			OnProgressRefresh (fromUser);
		}
		internal virtual void OnProgressRefresh (bool fromUser) { }
	}

	public class SeekBar : ProgressBar
	{
		public interface IOnSeekBarChangeListener : IJavaObject
		{
			void OnProgressChanged (SeekBar seekBar, int progress, bool fromUser);
			void OnStartTrackingTouch (SeekBar seekBar);
			void OnStopTrackingTouch (SeekBar seekBar);
		}

		IOnSeekBarChangeListener listener;
		public SeekBar (Context context) : base (context) { }
		public SeekBar (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public int ThumbOffset { get; set; }
		internal Drawable Thumb;
		public void SetThumb (Drawable thumb) => Thumb = thumb;
		public void SetOnSeekBarChangeListener (IOnSeekBarChangeListener l) => listener = l;
		internal override void OnProgressRefresh (bool fromUser) => listener?.OnProgressChanged (this, Progress, fromUser);
		internal void Drag (int progress)
		{
			listener?.OnStartTrackingTouch (this);
			SetProgressInternal (progress, true);
			listener?.OnStopTrackingTouch (this);
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }
		public FrameLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public FrameLayout (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
	}

	public class MediaController : FrameLayout
	{
		public MediaController (Context context) : base (context) { }
	}

	public class ViewAnimator : FrameLayout
	{
		int displayed;
		public ViewAnimator (Context context) : base (context) { }
		public ViewAnimator (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public Animation InAnimation { get; set; }
		internal Animation OutAnimation;
		public void SetInAnimation (Context context, int resourceID) => InAnimation = AnimationUtils.LoadAnimation (context, resourceID);
		public void SetOutAnimation (Context context, int resourceID) => OutAnimation = AnimationUtils.LoadAnimation (context, resourceID);
		public int DisplayedChild {
			get => displayed;
			set {
				if (ChildCount == 0)
					return;
				value = value >= ChildCount ? 0 : value < 0 ? ChildCount - 1 : value;
				var old = displayed;
				// Children's Visibility is left unchanged, unlike Android's ViewAnimator, which
				// shows the displayed child and sets the others to Gone.
				displayed = value;
				if (old != value) {
					OutAnimation?.Start ();
					InAnimation?.Start ();
				}
			}
		}
		public void ShowNext () => DisplayedChild = displayed + 1;
		internal override void OnChildrenChanged () { if (displayed >= ChildCount) displayed = 0; }
	}

	public class ViewFlipper : ViewAnimator
	{
		public ViewFlipper (Context context) : base (context) { }
		public ViewFlipper (Context context, IAttributeSet attrs) : base (context, attrs) { }
		internal bool IsFlipping;
		public void StopFlipping () => IsFlipping = false;
		protected override void OnDetachedFromWindow () => IsFlipping = false;
	}

	public class ViewSwitcher : ViewAnimator
	{
		public ViewSwitcher (Context context) : base (context) { }
		public ViewSwitcher (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public View NextView => GetChildAt (DisplayedChild == 0 ? 1 : 0);
	}

	public class LinearLayout : ViewGroup
	{
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
		}

		public LinearLayout (Context context) : base (context) { }
		public LinearLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class RadioGroup : LinearLayout
	{
		public RadioGroup (Context context) : base (context) { }
		public RadioGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class SearchView : LinearLayout
	{
		public SearchView (Context context) : base (context) { }
		public SearchView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		internal SearchableInfo Searchable;
		public void SetSearchableInfo (SearchableInfo searchable) => Searchable = searchable;
	}

	public enum LayoutRules { LeftOf = 0, RightOf = 1, CenterVertical = 15 }

	public class RelativeLayout : ViewGroup
	{
		public new class LayoutParams : MarginLayoutParams
		{
			internal readonly Dictionary<LayoutRules, int> Rules = new Dictionary<LayoutRules, int> ();
			public LayoutParams (int w, int h) : base (w, h) { }
			public LayoutParams (ViewGroup.LayoutParams source) : base (source)
			{
				if (source is LayoutParams r)
					foreach (var p in r.Rules) Rules[p.Key] = p.Value;
			}
			public void AddRule (LayoutRules verb) => Rules[verb] = -1;
			public void AddRule (LayoutRules verb, int anchor) => Rules[verb] = anchor;
		}

		public RelativeLayout (Context context) : base (context) { }
		public RelativeLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public RelativeLayout (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		internal GravityFlags HorizontalGravity;
		public void SetHorizontalGravity (GravityFlags horizontalGravity) => HorizontalGravity = horizontalGravity;
	}

	public class TwoLineListItem : RelativeLayout
	{
		public TwoLineListItem (Context context) : base (context) { }
		public TwoLineListItem (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public TextView Text1 => FindViewById<TextView> (Resource.Id.Text1);
		public TextView Text2 => FindViewById<TextView> (Resource.Id.Text2);
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView (Context context) : base (context) { }
		public HorizontalScrollView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public int ScrollX { get; private set; }
		/// <summary>
		/// Only negative x is clamped, unlike Android, which also limits the scroll to the child's
		/// width minus the view's and ignores the call without a child.
		/// </summary>
		public void ScrollTo (int x, int y) => ScrollX = System.Math.Max (0, x);
	}

	public class Scroller : Java.Lang.Object
	{
		const int default_duration = 250;
		readonly IInterpolator interpolator;
		int start_x, dx, duration;
		long start_time;
		public Scroller (Context context, IInterpolator interpolator) { this.interpolator = interpolator; IsFinished = true; }
		public bool IsFinished { get; private set; }
		public int CurrX { get; private set; }
		public void StartScroll (int startX, int startY, int dx, int dy) => StartScroll (startX, startY, dx, dy, default_duration);
		public void StartScroll (int startX, int startY, int dx, int dy, int duration)
		{
			IsFinished = false;
			start_x = CurrX = startX; this.dx = dx; this.duration = duration;
			start_time = Environment.TickCount64;
		}
		public void ForceFinished (bool finished) => IsFinished = finished;
		public bool ComputeScrollOffset ()
		{
			if (IsFinished)
				return false;
			long t = Environment.TickCount64 - start_time;
			if (t >= duration) {
				CurrX = start_x + dx;
				IsFinished = true;
			} else {
				float f = (float) t / duration;
				// Without an interpolator, progress is linear, unlike Android's Scroller, which
				// then uses its own viscous-fluid curve.
				CurrX = start_x + (int) System.Math.Round (dx * (interpolator?.GetInterpolation (f) ?? f));
			}
			return true;
		}
	}

	public enum ToastLength { Short = 0 }

	public class Toast : Java.Lang.Object
	{
		Toast (Context context, string text, ToastLength duration) { Context = context; Text = text; Duration = duration; }
		internal Context Context;
		internal string Text;
		internal ToastLength Duration;
		public static Toast MakeText (Context context, string text, ToastLength duration) => new Toast (context, text, duration);
		public void Show () => Android.Runtime.Host.Ask ("toast", Text);
	}

	public class RemoteViews : Java.Lang.Object
	{
		public RemoteViews (string packageName, int layoutId) { Package = packageName; LayoutId = layoutId; }
		internal readonly string Package;
		internal readonly int LayoutId;
		internal readonly List<(int ViewId, string Method, object Value)> Actions = new List<(int, string, object)> ();
		void Add (int id, string method, object value) => Actions.Add ((id, method, value));
		public void SetViewVisibility (int viewId, ViewStates visibility) => Add (viewId, "Visibility", visibility);
		public void SetTextViewText (int viewId, string text) => Add (viewId, "Text", text);
		public void SetImageViewResource (int viewId, int srcId) => Add (viewId, "ImageResource", srcId);
		public void SetImageViewBitmap (int viewId, Bitmap bitmap) => Add (viewId, "ImageBitmap", bitmap);
		public void SetOnClickPendingIntent (int viewId, PendingIntent pendingIntent) => Add (viewId, "Click", pendingIntent);
		public void SetProgressBar (int viewId, int max, int progress, bool indeterminate) => Add (viewId, "Progress", (max, progress, indeterminate));

		static string Name (int id) => Content.Res.ResourceTable.NameOf (id) ?? "#" + id;

		internal string Describe () => string.Join (" ", Actions.GroupBy (a => (a.ViewId, a.Method)).Select (g => g.Last ()).Select (a => a.Value switch {
			string s => Name (a.ViewId) + " \"" + s + "\"",
			ViewStates v when v != ViewStates.Visible => Name (a.ViewId) + " hidden",
			ValueTuple<int, int, bool> p => Name (a.ViewId) + " " + p.Item2 + "/" + p.Item1,
			int r => Name (a.ViewId) + " " + Name (r),
			Bitmap b => Name (a.ViewId) + " " + b.Width + "x" + b.Height,
			_ => null
		}).Where (t => t != null));

		internal Dictionary<string, object> Clicks () => Actions.Where (a => a.Method == "Click").GroupBy (a => a.ViewId)
			.ToDictionary (g => Name (g.Key), g => Android.Runtime.Host.ToWire (g.Last ().Value));
	}

	public interface IAdapter : IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem (int position);
		long GetItemId (int position);
		View GetView (int position, View convertView, ViewGroup parent);
		int ViewTypeCount { get; }
		int GetItemViewType (int position);
		void RegisterDataSetObserver (DataSetObserver observer);
		void UnregisterDataSetObserver (DataSetObserver observer);
	}

	public interface IListAdapter : IAdapter
	{
		bool AreAllItemsEnabled ();
		bool IsEnabled (int position);
	}

	public interface ISpinnerAdapter : IAdapter
	{
	}

	public interface ISectionIndexer : IJavaObject
	{
		int GetPositionForSection (int section);
		int GetSectionForPosition (int position);
		Java.Lang.Object[] GetSections ();
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		readonly List<DataSetObserver> observers = new List<DataSetObserver> ();
		protected BaseAdapter () { }
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem (int position);
		public abstract long GetItemId (int position);
		public abstract View GetView (int position, View convertView, ViewGroup parent);
		public virtual int ViewTypeCount => 1;
		public virtual int GetItemViewType (int position) => 0;
		public virtual bool AreAllItemsEnabled () => true;
		public virtual bool IsEnabled (int position) => true;
		public virtual void RegisterDataSetObserver (DataSetObserver observer) { lock (observers) observers.Add (observer); }
		public virtual void UnregisterDataSetObserver (DataSetObserver observer) { lock (observers) observers.Remove (observer); }
		DataSetObserver[] Observers () { lock (observers) return observers.ToArray (); }
		public virtual void NotifyDataSetChanged () { foreach (var o in Observers ()) o.OnChanged (); }
		public void NotifyDataSetInvalidated () { foreach (var o in Observers ()) o.OnInvalidated (); }
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		protected BaseAdapter () { }
		public abstract T this[int position] { get; }
		public override Java.Lang.Object GetItem (int position) => this[position] as Java.Lang.Object;
	}

	public class ArrayAdapter<T> : BaseAdapter<T>
	{
		readonly List<T> objects = new List<T> ();
		readonly int resource;
		public ArrayAdapter (Context context, int textViewResourceId) { Context = context; resource = textViewResourceId; }
		public Context Context { get; }
		public override T this[int position] => objects[position];
		public override int Count => objects.Count;
		public new T GetItem (int position) => objects[position];
		public override long GetItemId (int position) => position;
		public void Add (T @object) { objects.Add (@object); NotifyDataSetChanged (); }
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var view = convertView as TextView ?? (TextView) LayoutInflater.From (Context).Inflate (resource, parent, false);
			view.Text = objects[position]?.ToString ();
			return view;
		}
	}

	public class HeaderViewListAdapter : Java.Lang.Object, IListAdapter
	{
		readonly IList<View> headers, footers;
		public HeaderViewListAdapter (IList<View> headerViewInfos, IList<View> footerViewInfos, IListAdapter adapter)
		{
			headers = headerViewInfos ?? new List<View> ();
			footers = footerViewInfos ?? new List<View> ();
			WrappedAdapter = adapter;
		}
		public IListAdapter WrappedAdapter { get; }
		int Inner => WrappedAdapter?.Count ?? 0;
		public int Count => headers.Count + Inner + footers.Count;
		int Adjust (int p) => p - headers.Count;
		bool InAdapter (int p) => p >= headers.Count && p < headers.Count + Inner;
		public Java.Lang.Object GetItem (int position) => InAdapter (position) ? WrappedAdapter.GetItem (Adjust (position)) : null;
		public long GetItemId (int position) => InAdapter (position) ? WrappedAdapter.GetItemId (Adjust (position)) : -1;
		public View GetView (int position, View convertView, ViewGroup parent) =>
			position < headers.Count ? headers[position] : InAdapter (position) ? WrappedAdapter.GetView (Adjust (position), convertView, parent) : footers[position - headers.Count - Inner];
		public int ViewTypeCount => WrappedAdapter?.ViewTypeCount ?? 1;
		public int GetItemViewType (int position) => InAdapter (position) ? WrappedAdapter.GetItemViewType (Adjust (position)) : -2;
		/// <summary>
		/// Headers and footers are never enabled here, so this is always false; Android's adapter
		/// reports each as selectable as it was added, and ListView.AddHeaderView(v) adds them
		/// selectable.
		/// </summary>
		public bool AreAllItemsEnabled () => false;
		public bool IsEnabled (int position) => InAdapter (position) && WrappedAdapter.IsEnabled (Adjust (position));
		public void RegisterDataSetObserver (DataSetObserver observer) => WrappedAdapter?.RegisterDataSetObserver (observer);
		public void UnregisterDataSetObserver (DataSetObserver observer) => WrappedAdapter?.UnregisterDataSetObserver (observer);
	}

	public abstract class AdapterView<T> : ViewGroup where T : class, IAdapter
	{
		protected AdapterView (Context context) : base (context) { }
		protected AdapterView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public abstract T Adapter { get; set; }
		public int FirstVisiblePosition { get; internal set; }
		/// <summary>
		/// Every item counts as visible, unlike Android, where this is the first visible position
		/// plus the number of laid-out children minus one.
		/// </summary>
		public int LastVisiblePosition => (Adapter?.Count ?? 0) - 1;
		public virtual void SetSelection (int position) => FirstVisiblePosition = System.Math.Max (0, position);
	}

	public enum ScrollState { Idle = 0 }

	public abstract class AbsListView : AdapterView<IListAdapter>
	{
		public interface IOnScrollListener : IJavaObject
		{
			void OnScroll (AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
			void OnScrollStateChanged (AbsListView view, ScrollState scrollState);
		}

		IListAdapter adapter;
		protected AbsListView (Context context) : base (context) { }
		protected AbsListView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		internal IOnScrollListener ScrollListener;
		public Color CacheColorHint { get; set; }
		public bool FastScrollEnabled { get; set; }
		public override IListAdapter Adapter { get => adapter; set => adapter = value; }
		public void SetOnScrollListener (IOnScrollListener l) => ScrollListener = l;
	}

	public class ListView : AbsListView
	{
		readonly List<View> headers = new List<View> (), footers = new List<View> ();
		IListAdapter adapter;
		public ListView (Context context) : base (context) { }
		public ListView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public bool ItemsCanFocus { get; set; }
		public override IListAdapter Adapter {
			get => adapter;
			set => adapter = headers.Count > 0 || footers.Count > 0 ? new HeaderViewListAdapter (headers, footers, value) : value;
		}
		public void AddHeaderView (View v) { headers.Add (v); if (adapter != null && !(adapter is HeaderViewListAdapter)) Adapter = adapter; }
		public void AddFooterView (View v) { footers.Add (v); if (adapter != null && !(adapter is HeaderViewListAdapter)) Adapter = adapter; }
		internal IEnumerable<View> HeadersAndFooters => adapter == null ? Enumerable.Empty<View> () : headers.Concat (footers);
	}

	public class GridView : AbsListView
	{
		public GridView (Context context) : base (context) { }
		public GridView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public int NumColumns { get; set; } = 1;
	}
}
