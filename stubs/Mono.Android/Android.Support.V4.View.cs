// Stand-in for the Android support library: Android.Support.V4.View (the action provider, which the app only names).
using Android.Content;

namespace Android.Support.V4.View
{
	public abstract class ActionProvider : Java.Lang.Object
	{
		protected ActionProvider (Context context) { Context = context; }
		internal Context Context { get; }
	}
}
