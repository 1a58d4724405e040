/*
 * An ImageView that fetches its bitmap from Session.Images by URI and size, and releases it when
 * its window is hidden. The remembered URI guards against stale callbacks: a result is applied
 * only if it matches the URI last requested, and when the window becomes visible again the same
 * URI and size are requested anew.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using Selbevio.Local;
using Selbevio.Net.Client;

namespace Selbevio.UI.Android
{
    public class AsyncImageView : ImageView
    {
        private Uri image_uri;
        private int width;
        private int height;
        private bool unload_on_window_visibility_change = true;

        public AsyncImageView(Context context)
            : base(context)
        {
        }

        public AsyncImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public AsyncImageView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        public Uri Uri
        {
            get { return image_uri; }
        }

        public bool UnloadOnWindowVisibilityChanged
        {
            get { return unload_on_window_visibility_change; }
            set { unload_on_window_visibility_change = value; }
        }

        public void LoadUriFromImageStore(Uri imageUri, int width, int height)
        {
            image_uri = imageUri;
            this.width = width;
            this.height = height;
            Session.Images.Get(imageUri, width, height, OnSourceUriLoaded);
        }

        private void OnSourceUriLoaded(Uri imageUri, object bitmap)
        {
            // Non-Bitmap results and results for any other URI are ignored; if A is requested,
            // then B, and A's result arrives late, the view keeps B's image.
            if (!(bitmap is Bitmap) || image_uri != imageUri)
            {
                return;
            }

            SetImageBitmap(bitmap as Bitmap);
        }

        protected override void OnWindowVisibilityChanged(ViewStates visibility)
        {
            base.OnWindowVisibilityChanged(visibility);

            // When false, visibility changes leave the current bitmap alone.
            if (!UnloadOnWindowVisibilityChanged)
            {
                return;
            }

            // Any state other than Visible clears the bitmap but keeps URI and size, so the image
            // reloads on return; with no URI yet, even Visible only clears it.
            if (visibility == ViewStates.Visible && image_uri != null)
            {
                LoadUriFromImageStore(image_uri, width, height);
            }
            else
            {
                SetImageBitmap(null);
            }
        }
    }
}
