// Stand-in for the Android platform: Android.Appwidget (home-screen widgets).
using System.Collections.Generic;
using Android.Content;
using Android.Widget;

namespace Android.Appwidget
{
	public class AppWidgetProvider : BroadcastReceiver
	{
		/// <summary>
		/// Only the update action reaches a callback; Android also dispatches deleted, enabled and
		/// disabled broadcasts.
		/// </summary>
		public override void OnReceive (Context context, Intent intent)
		{
			if (intent.Action == AppWidgetManager.ActionAppwidgetUpdate) {
				var manager = AppWidgetManager.GetInstance (context);
				OnUpdate (context, manager, manager.GetAppWidgetIds (new ComponentName (context, Java.Lang.Class.FromType (GetType ()))));
			}
		}

		public virtual void OnUpdate (Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds) { }
	}

	public sealed class AppWidgetManager : Java.Lang.Object
	{
		internal const string ActionAppwidgetUpdate = "android.appwidget.action.APPWIDGET_UPDATE";
		internal static AppWidgetManager Instance;
		internal readonly Dictionary<ComponentName, int[]> Ids = new Dictionary<ComponentName, int[]> ();
		internal readonly Dictionary<int, RemoteViews> Views = new Dictionary<int, RemoteViews> ();
		/// <summary>
		/// Throws when no instance is set; Android returns one.
		/// </summary>
		public static AppWidgetManager GetInstance (Context context) => Instance ?? throw new System.NotImplementedException ("widgets are kept by the host");
		public int[] GetAppWidgetIds (ComponentName provider) => Ids.TryGetValue (provider, out var ids) ? ids : new int[0];
		public void UpdateAppWidget (int[] appWidgetIds, RemoteViews views)
		{
			foreach (var id in appWidgetIds) {
				Views[id] = views;
				Android.Runtime.Host.Ask ("widget", id, views.Describe (), views.Clicks ());
			}
		}
	}
}
