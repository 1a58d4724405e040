// Stand-in for the Android platform: Android.Util (the log, which writes to standard error and keeps its lines for logcat; attribute sets; display metrics).
using System;
using Android.Runtime;

namespace Android.Util
{
	public enum LogPriority { Verbose = 2, Debug = 3, Info = 4, Warn = 5, Error = 6, Assert = 7 }

	public static class Log
	{
		public static int WriteLine (LogPriority priority, string tag, string msg)
		{
			var line = string.Format ("{0:MM-dd HH:mm:ss.fff} {1}/{2}: {3}", DateTime.Now, "??VDIWEA"[(int) priority], tag, msg);
			Console.Error.WriteLine (line);
			lock (Lines) {
				Lines.Add ((priority, tag, line));
				if (Lines.Count > 4096)
					Lines.RemoveAt (0);
			}
			return line.Length;
		}

		// What this process logged, for logcat (a ring buffer, as on a phone).
		internal static readonly System.Collections.Generic.List<(LogPriority Priority, string Tag, string Line)> Lines = new ();

		public static int Debug (string tag, Java.Lang.Throwable tr, string msg) => WriteLine (LogPriority.Debug, tag, msg + "\n" + tr);
	}

	public interface IAttributeSet : IJavaObject
	{
	}

	public enum DisplayMetricsDensity { }

	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels { get; set; } = 480;
		public DisplayMetricsDensity DensityDpi { get; set; } = (DisplayMetricsDensity) 240;
	}
}
