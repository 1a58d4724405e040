/*
 * A ViewFlipper whose detach logs any IllegalArgumentException thrown by the base detach at debug
 * level and stops flipping, rather than letting the exception propagate.
 */
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Selbevio.UI.Android
{
	public class SafeViewFlipper : ViewFlipper
	{
		public SafeViewFlipper (Context context) : base (context)
		{
		}

		public SafeViewFlipper (Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected override void OnDetachedFromWindow ()
		{
			try {
				base.OnDetachedFromWindow ();
			} catch (Java.Lang.IllegalArgumentException exception) {
				Log.Debug ("SafeViewFlipper", exception, "Stopped a ViewFlipper crash");
				StopFlipping ();
			}
		}
	}
}
