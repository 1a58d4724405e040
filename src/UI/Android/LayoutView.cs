/*
 * Base for custom views that inflate a layout resource and add it as the only child of this
 * RelativeLayout; only the constructor taking a resource inflates anything, and the others leave
 * the layout empty.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;

namespace Selbevio.UI.Android
{
    public abstract class LayoutView : RelativeLayout
    {
        public LayoutView (Context context, int resource) : base (context)
        {
            var inflater = context.GetSystemService ("layout_inflater") as LayoutInflater;
            var view = inflater.Inflate (resource, null);
            AddView (view);
        }

        public LayoutView (Context context) : base (context)
        {
        }

        public LayoutView (Context context, IAttributeSet attrs) : base (context, attrs)
        {
        }

        public LayoutView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
        {
        }
    }
}
