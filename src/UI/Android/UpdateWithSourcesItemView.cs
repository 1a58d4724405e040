/*
 * Shows an update item with a horizontally scrolling row of source entries, each of which
 * navigates to its source when tapped. AddSource builds an entry that fills the row when it is
 * alone, and narrows every entry once there are several. A nested touch listener snaps the scroll
 * position to the nearest entry when a drag ends, and raises the began and ended events this view
 * exposes. ClearUpdate empties the row and resets padding and scroll so the view can show another
 * update.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Selbevio.Data;
using Selbevio.Localization;

namespace Selbevio.UI.Android
{
	public class UpdateWithSourcesItemView : UpdateItemViewBase
	{
		const int source_width_constant_offset = 90;
		LinearLayout sources_container;
		HorizontalScrollView scroll_view;
		PagingTouchListener paging_touch_listener;
		int max_source_width;
		int source_width_computed_offset;

		public UpdateWithSourcesItemView (Context context, int resource) : base (context,resource)
		{
			sources_container = FindViewById<LinearLayout> (Selbevio.Resource.Id.sources_container);
			scroll_view = FindViewById<HorizontalScrollView> (Selbevio.Resource.Id.source_scroller);
			// Screen width minus the first child's horizontal padding. With a 1080-pixel screen
			// and 16 pixels of padding on each side, this is 1048.
			max_source_width = base.Context.Resources.DisplayMetrics.WidthPixels - (GetChildAt (0).PaddingLeft + GetChildAt (0).PaddingRight);
			// This view's horizontal padding plus 90. The touch listener treats max_source_width
			// minus this value as one page.
			source_width_computed_offset = this.PaddingLeft + this.PaddingRight + source_width_constant_offset;

			paging_touch_listener = new PagingTouchListener (scroll_view, max_source_width, source_width_computed_offset);
			scroll_view.SetOnTouchListener (paging_touch_listener);
		}

		/// <summary>
		/// Subscriptions pass straight to the touch listener, which raises this event on touch-down
		/// in the scroller.
		/// </summary>
		public event EventHandler SourcesBeganScrolling {
			add {
				paging_touch_listener.ScrollingBeganHandler += value;
			}
			remove {
				paging_touch_listener.ScrollingBeganHandler -= value;
			}
		}

		/// <summary>
		/// Raised by the touch listener when a touch ends or is cancelled, right after the snap
		/// animation starts.
		/// </summary>
		public event EventHandler SourcesEndedScrolling {
			add {
				paging_touch_listener.ScrollingEndedHandler += value;
			}
			remove {
				paging_touch_listener.ScrollingEndedHandler -= value;
			}
		}

		public void AddSource (Source source)
		{
			var item_view = new ListItemView (Context, new SourceClickedListener (source), null);
			item_view.SetImageUri (source.IconUri);

			string primary_text = null;
			string secondary_text = null;

			// A source that is none of these four types gets null for both texts; an artist gets
			// no secondary text.
			var album = source as Album;
			var track = source as Track;
			var playlist = source as Playlist;
			var artist = source as Artist;

			if (album != null) {
				primary_text = album.Name;
				secondary_text = album.ArtistName;
			} else if (track != null) {
				primary_text = track.Name;
				secondary_text = track.ArtistName;
			} else if (playlist != null) {
				primary_text = playlist.Name;
				secondary_text = SelbevioCatalog.GetPlaylistCreatorString (playlist);
			} else if (artist != null) {
				primary_text = artist.Name;
			}

			item_view.SetText (primary_text, secondary_text);
			item_view.SetWidth (max_source_width);

			// A lone entry keeps the full width; adding a second narrows every entry. For example,
			// with a width of 1048 and an offset of 122 (90 plus 16 on each side), each entry
			// becomes 926 pixels wide.
			if (sources_container.ChildCount > 0) {
				sources_container.SetPadding (0, 0, source_width_constant_offset, 0);

				// previous items need to be resized
				for (int i = 0; i < sources_container.ChildCount; i++) {
					var view_to_resize = (ListItemView)sources_container.GetChildAt (i);
					view_to_resize.SetWidth (max_source_width - source_width_computed_offset);
				}

				item_view.SetWidth (max_source_width - source_width_computed_offset);
			}

			sources_container.AddView (item_view);
		}

		public override void ClearUpdate ()
		{
			// The padding is reset along with the entries, so the next first entry gets the
			// full-width layout again.
			base.ClearUpdate ();

			sources_container.RemoveAllViews ();
			sources_container.SetPadding (0, 0, 0, 0);
			scroll_view.ScrollTo (0, 0);
		}

		#region PagingTouchListener
		/// <summary>
		/// Turns the horizontal scroller into pages of max_page_width minus page_offset. On release
		/// it animates to the nearest page boundary using an overshoot interpolator.
		/// </summary>
		class PagingTouchListener : Java.Lang.Object, View.IOnTouchListener
		{
			HorizontalScrollView scroll_view;
			LinearLayout items_container;
			Scroller scroller;
			Action scroll_view_action;
			int max_page_width;
			int page_offset;
			int current_page;

			public PagingTouchListener (HorizontalScrollView scroll_view, int max_page_width, int page_offset)
			{
				this.scroll_view = scroll_view;
				this.max_page_width = max_page_width;
				this.page_offset = page_offset;

				items_container = (LinearLayout)scroll_view.GetChildAt (0);

				this.scroller = new Scroller (scroll_view.Context, new global::Android.Views.Animations.OvershootInterpolator ());

				// Each run advances the scroller, applies its x position, and posts itself again
				// until the animation finishes.
				this.scroll_view_action = delegate {
					scroller.ComputeScrollOffset ();
					scroll_view.ScrollTo (scroller.CurrX, 0);
					if (!scroller.IsFinished)
						scroll_view.Post (scroll_view_action);
				};
			}

			public event EventHandler ScrollingBeganHandler;
			public event EventHandler ScrollingEndedHandler;

			bool View.IOnTouchListener.OnTouch (View v, MotionEvent e)
			{
				// Any touch first stops a running snap so the finger takes over.
				scroller.ForceFinished (true);
				scroll_view.RemoveCallbacks (scroll_view_action);

				if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel) {
					var real_page_size = max_page_width - page_offset;
					var scrollable_area_min = items_container.PaddingLeft;
					var scrollable_area_max = items_container.Width - items_container.PaddingRight;
					var scroll_max = scrollable_area_max - real_page_size;
					var current_x = scroll_view.ScrollX;
					// Adding half a page before the integer division rounds to the nearest page.
					// With a page of 926, no left padding and ScrollX 1400, (1400+463)/926 = 2,
					// giving 1852. ScrollX 1300 gives 1763/926 = 1, giving 926.
					var page_start_guess = (current_x + real_page_size / 2) - scrollable_area_min;
					current_page = page_start_guess / real_page_size;
					var computed_scroll = scrollable_area_min + current_page * real_page_size;

					// Clamped between the content start and the last position where a whole page
					// still fits.
					var destination = Math.Max (Math.Min (scroll_max, computed_scroll), scrollable_area_min);

					scroller.StartScroll (current_x, 0, destination - current_x, 0, 500);
					scroll_view.Post (scroll_view_action);

					if (ScrollingEndedHandler != null)
						ScrollingEndedHandler (this, null);

					// Returning true consumes up and cancel, so the scroll view does not apply its
					// own fling. Down and move return false and scroll normally.
					return true;
				} else if (e.Action == MotionEventActions.Down) {
					if (ScrollingBeganHandler != null)
						ScrollingBeganHandler (this, null);
				}

				return false;
			}
		}
		#endregion

		#region SourceClickedListener
		class SourceClickedListener : Java.Lang.Object, View.IOnClickListener
		{
			Source source;

			public SourceClickedListener (Source source)
			{
				this.source = source;
			}

			/// <summary>
			/// Tapping an entry navigates to the source captured when the entry was built.
			/// </summary>
			void View.IOnClickListener.OnClick (View v)
			{
				NavigationManager.Navigate (source, null);
			}
		}
		#endregion
	}
}
