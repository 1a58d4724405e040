// Stand-in for the Android platform: Android.Content.Res (resources, which the host reads from the app's values XML; configuration).
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
	public class Configuration : Java.Lang.Object
	{
	}

	public class Resources : Java.Lang.Object
	{
		internal Resources () { }
		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics ();
		public virtual string GetString (int id) => throw new NotImplementedException ("resources are read by the host");
		public virtual Color GetColor (int id) => throw new NotImplementedException ("resources are read by the host");
		public virtual float GetDimension (int id) => throw new NotImplementedException ("resources are read by the host");
		public virtual int GetDimensionPixelSize (int id) => (int) Math.Round (GetDimension (id));
		public virtual int GetInteger (int id) => throw new NotImplementedException ("resources are read by the host");
		public virtual Drawable GetDrawable (int id) => throw new NotImplementedException ("resources are read by the host");
	}
}
