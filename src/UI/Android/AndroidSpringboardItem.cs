/*
 * Binds a springboard entry to an Android view, swapping its icon between the enabled and disabled
 * drawable resources and switching the view's input state on or off.
 */
using AndroidApp = Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Selbevio.Data;
using Selbevio.UI;

namespace Selbevio.UI.Android
{
    internal class AndroidSpringboardItem : SpringboardItem<View, ImageView, int>
    {
        public AndroidSpringboardItem()
            : base()
        {
        }

        public override ImageView ImageView
        {
            get
            {
                // Looked up once by resource id and cached; if the lookup finds nothing, it is
                // tried again on the next read.
                if (image_view == null)
                {
                    image_view = View.FindViewById<ImageView>(Selbevio.Resource.Id.icon);
                }

                return image_view;
            }
        }

        public override bool IsActive
        {
            set
            {
                if (ImageView != null)
                {
                    // Only the icon changes: false picks DisabledIcon, true EnabledIcon, and
                    // nothing happens while the icon view cannot be found.
                    int icon = !value ? DisabledIcon : EnabledIcon;
                    ImageView.SetImageResource(icon);
                }
            }
        }

        public override bool IsEnabled
        {
            set
            {
                if (View != null)
                {
                    bool enabled = value;
                    // Focusable, clickable and enabled are set together, so a disabled item takes
                    // neither touch nor focus.
                    View.Focusable = enabled;
                    View.Clickable = enabled;
                    View.Enabled = enabled;
                }
            }
        }
    }
}
