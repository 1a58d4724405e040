/*
 * Gives the list row a player styling by reusing ListItemView with the player_list_item layout,
 * and by overriding the header layout and selector background that the base class reads.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Selbevio.Data;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;

namespace Selbevio.UI.Android {
    public class PlayerListItemView : ListItemView {
        /// <summary>
        /// Passes the player layout but leaves setBackgroundResource at its default, so the
        /// overridden player selector is applied.
        /// </summary>
        public PlayerListItemView(Context context, IOnClickListener activated_listener = null, IOnClickListener action_activated_listener = null) : base(context, Resource.Layout.player_list_item, activated_listener, action_activated_listener) {

        }

        public PlayerListItemView(Context context, IAttributeSet attrs) : base(context, attrs) {
        }

        public PlayerListItemView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
        }

        /// <summary>
        /// Used only by the XML constructors, which inflate this header instead of a row layout.
        /// </summary>
        protected override int HeaderLayoutId {
            get { return Resource.Layout.player_source_list_header; }
        }

        protected override int BackgroundResourceId {
            get {
                return Resource.Drawable.player_list_selector;
            }
        }
    }
}
