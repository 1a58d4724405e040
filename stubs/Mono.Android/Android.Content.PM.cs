// Stand-in for the Android platform: Android.Content.PM (the package manager, package and application info, configuration-change flags, launch modes).
using System;
using System.Linq;

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenSize = 0x400, SmallestScreenSize = 0x800 }

	public enum LaunchMode { Multiple = 0, SingleTop = 1 }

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

	sealed class HostPackageManager : PackageManager
	{
		/// <summary>
		/// Any package name gives info here, with the app's version; Android throws
		/// NameNotFoundException for an unknown package.
		/// </summary>
		public override PackageInfo GetPackageInfo (string packageName, PackageInfoFlags flags) =>
			new PackageInfo { PackageName = packageName, VersionName = App.Application.AppAssembly.GetName ().Version.ToString (3) };

		public override Intent GetLaunchIntentForPackage (string packageName) =>
			new Intent (Intent.ActionMain).SetComponent (new ComponentName (packageName, (string) Runtime.Host.Manifest.First (e => (bool) e["main"])["class"]));
	}
}
