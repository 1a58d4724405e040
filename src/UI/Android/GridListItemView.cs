/*
 * Grid cell variant of ListItemView, centered horizontally, that keeps the explicit label visible
 * by narrowing the description text when both would overflow their shared container. The code
 * constructors and the XML-inflation constructors all run SetupResources, which finds that
 * container. OnMeasure re-checks the widths after every measure pass.
 */
using System;

using Android.Views;
using Android.Content;
using Android.Util;
using Android.Widget;

using Selbevio;
using Selbevio.Data;
using Selbevio.Localization;
using Selbevio.UI.Android;

namespace UI.Android
{
    public class GridListItemView : ListItemView
    {
        protected LinearLayout song_count_container;

        /// <summary>
        /// Subclasses pass their own layout resource; the public constructor uses grid_list_item.
        /// </summary>
        protected GridListItemView(Context context, int resource, IOnClickListener activated_listener, IOnClickListener action_activated_listener) : base(context, resource, activated_listener, action_activated_listener, true)
        {
            SetupResources();
        }

        public GridListItemView(Context context, IOnClickListener activated_listener = null, IOnClickListener action_activated_listener = null)
            : this(context, Resource.Layout.grid_list_item, activated_listener, action_activated_listener)
        {
        }

        /// <summary>
        /// Used when the view is inflated from XML.
        /// </summary>
        public GridListItemView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public GridListItemView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            SetupResources();
        }

        protected override int HeaderLayoutId {
            get {
                return Resource.Layout.grid_list_item;
            }
        }

        private void EnsureExplicitText()
        {
            // These widths come from the previous layout pass, so they are 0 the first time and
            // the container check below skips any change.
            int song_container_width = song_count_container.Width;
            int description_width = tertiary_textview.Width;
            int explicit_text_width = explicit_textview.Width;

            LinearLayout.LayoutParams description_params = (LinearLayout.LayoutParams)tertiary_textview.LayoutParameters;

            // The space the label needs is the measured width of the localized Explicit string,
            // rounded up, plus the description's right margin.
            int measured_explicit_text_width = (int)Math.Ceiling((double)explicit_textview.Paint.MeasureText(Vernacular.Catalog.GetString("Explicit")));
            measured_explicit_text_width += description_params.RightMargin;

            if (explicit_text_width < measured_explicit_text_width)
            {
                explicit_text_width = measured_explicit_text_width;
            }

            // E.g. with a container of 200, a description of 150 and a label need of 60, 150 + 60
            // > 200, so the description is narrowed to 140.
            if (song_container_width > 0 && description_width + measured_explicit_text_width > song_container_width)
            {
                description_params.Width = song_container_width - measured_explicit_text_width;
                tertiary_textview.LayoutParameters = description_params;
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            EnsureExplicitText();
        }

        private void SetupResources()
        {
            song_count_container = FindViewById<LinearLayout>(Resource.Id.songAndExplicitContainer);
            SetHorizontalGravity(GravityFlags.CenterHorizontal);
        }

        public void PopulateImageAndSource(Source source, Source context_source = null)
        {
            // The source is set before the image, which is taken from the source's IconUri.
            SetSource(source, context_source);
            SetImageUri(source.IconUri);
        }
    }
}
