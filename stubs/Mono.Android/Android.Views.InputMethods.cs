// Stand-in for the Android platform: Android.Views.InputMethods (the soft keyboard).
using System;
using Android.OS;

namespace Android.Views.InputMethods
{
	public enum ImeAction { Done = 6 }

	[Flags]
	public enum HideSoftInputFlags { ImplicitOnly = 1 }

	public sealed class InputMethodManager : Java.Lang.Object
	{
		internal bool IsSoftInputShown;
		/// <summary>
		/// The token and flags are ignored, unlike Android.
		/// </summary>
		public bool HideSoftInputFromWindow (IBinder windowToken, HideSoftInputFlags flags)
		{
			var shown = IsSoftInputShown;
			IsSoftInputShown = false;
			return shown;
		}
	}
}
