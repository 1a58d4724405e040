/*
 * Provides the now-playing bar: two text lines, a 50-pixel icon and an expand button, inflated
 * into a RelativeLayout that starts hidden. A NowPlayingFooterPresenter created with the view
 * drives it through the INowPlayingFooterView setters. The host disposes the presenter through
 * DisposePresenter.
 */
using System;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Selbevio.Data;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;

namespace Selbevio.UI.Android
{
    public class NowPlayingFooterView : RelativeLayout, INowPlayingFooterView {
        TextView primary_text;
        TextView secondary_text;
        AsyncImageView icon;
        NowPlayingFooterPresenter presenter;
        ImageButton button;

        public NowPlayingFooterView(Context context) : base (context) {
            LoadLayout(context);
        }

        public NowPlayingFooterView(Context context, IAttributeSet attrs) : base (context, attrs) {
            LoadLayout(context);
        }

        public NowPlayingFooterView(Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) {
            LoadLayout(context);
        }

        /// <summary>
        /// One handler is attached to both the whole footer and the expand button, so tapping
        /// either one activates it.
        /// </summary>
        public event EventHandler FooterActivated {
            add {
                Click += value;
                button.Click += value;
            }
            remove {
                Click -= value;
                button.Click -= value;
            }
        }

        /// <summary>
        /// All three constructors come here. The child views are found before the presenter is
        /// built with this view.
        /// </summary>
        void LoadLayout (Context context) {
            LayoutInflater.From(context).Inflate(Resource.Layout.now_playing_footer, this, true);
            primary_text = FindViewById<TextView>(Resource.Id.now_playing_primary_text);
            secondary_text = FindViewById<TextView>(Resource.Id.now_playing_secondary_text);
            icon = FindViewById<AsyncImageView>(Resource.Id.now_playing_icon);
            button = FindViewById<ImageButton>(Resource.Id.player_expand_icon);
            Visibility = ViewStates.Gone;
            presenter = new NowPlayingFooterPresenter(this);
        }

        public void SetPrimaryText (string text) {
            primary_text.Text = text;
        }

        public void SetSecondaryText (string text) {
            secondary_text.Text = text;
        }

        public void SetIconUri (Uri uri) {
            // The image is always requested at 50 by 50 pixels, whatever size the icon view has.
            icon.LoadUriFromImageStore(uri, (int)50f, (int)50f);
        }

        public void SetVisible (bool visible) {
            Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// The field is cleared afterwards, so a second call dereferences null.
        /// </summary>
        public void DisposePresenter () {
            presenter.Dispose();
            presenter = null;
        }
    }
}
