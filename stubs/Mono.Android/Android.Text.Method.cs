// Stand-in for the Android platform: Android.Text.Method (movement methods).
using Android.Runtime;

namespace Android.Text.Method
{
	public interface IMovementMethod : IJavaObject
	{
	}

	public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
	{
		public static IMovementMethod Instance { get; } = new LinkMovementMethod ();
	}
}
