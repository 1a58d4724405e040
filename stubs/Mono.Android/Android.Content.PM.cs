// Stand-in for the Android platform: Android.Content.PM (the package manager, package and application info, configuration-change flags).
using System;

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenSize = 0x400, SmallestScreenSize = 0x800 }

	[Flags]
	public enum PackageInfoFlags { }

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
		public string VersionName { get; set; }
	}

	public class ApplicationInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
	}

	public abstract class PackageManager : Java.Lang.Object
	{
		public abstract PackageInfo GetPackageInfo (string packageName, PackageInfoFlags flags);
		public abstract Intent GetLaunchIntentForPackage (string packageName);
	}
}
