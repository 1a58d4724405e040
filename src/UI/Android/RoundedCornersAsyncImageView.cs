/*
 * Draws an async image with rounded corners by clipping the canvas to a rounded rectangle before
 * the image is drawn.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Java.Lang;

namespace Selbevio.UI.Android {
    public class RoundedCornersAsyncImageView : AsyncImageView {
        /// <summary>
        /// This is shared by all instances. The first draw that fails to clip with
        /// UnsupportedOperationException turns clipping off for every later draw.
        /// </summary>
        static bool? can_clip_path;
        Path clip_path;

        public float CornerRadius = 7f;

        public RoundedCornersAsyncImageView(Context context) : base(context) { }
        public RoundedCornersAsyncImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RoundedCornersAsyncImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        /// <summary>
        /// The path is built once, from the size at the first draw. A later size change keeps the
        /// old outline.
        /// </summary>
        void ComputeClipPath () {
            if (clip_path == null) {
                clip_path = new Path();
                var radius = new RectF(0, 0, Width, Height);
                clip_path.AddRoundRect(radius, CornerRadius, CornerRadius, Path.Direction.Cw);
            }
        }

        /// <summary>
        /// The clip must be set before base.OnDraw so that the image pixels are cut to the rounded
        /// shape.
        /// </summary>
        protected override void OnDraw(Canvas canvas) {
            if (can_clip_path != null && !can_clip_path.Value) {
                base.OnDraw(canvas);
                return;
            }

            try {
                ComputeClipPath();
                canvas.ClipPath(clip_path);
                can_clip_path = true;
            } catch (UnsupportedOperationException) {
                can_clip_path = false;
            }

            base.OnDraw(canvas);
        }
    }
}
