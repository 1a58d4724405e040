// Stand-in for the Android platform: Android.Graphics.Drawables (drawables; resource drawables are blank placeholders).
using Android.Graphics;
using Android.Views;

namespace Android.Graphics.Drawables
{
	public abstract class Drawable : Java.Lang.Object
	{
		public int Level { get; private set; }
		public virtual int IntrinsicWidth => -1;
		public virtual int IntrinsicHeight => -1;
		/// <summary>
		/// This returns true on any change, unlike Android, which returns what onLevelChange
		/// reports.
		/// </summary>
		public bool SetLevel (int level)
		{
			if (Level == level)
				return false;
			Level = level;
			return true;
		}
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable (Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
		public GravityFlags Gravity { get; set; }
		public override int IntrinsicWidth => Bitmap?.Width ?? -1;
		public override int IntrinsicHeight => Bitmap?.Height ?? -1;
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable (Color color) { Color = color; }
		public Color Color { get; }
	}
}
