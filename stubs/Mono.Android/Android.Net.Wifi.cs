// Stand-in for the Android platform: Android.Net.Wifi (the Wi-Fi manager and its locks).
using System;

namespace Android.Net.Wifi
{
	public enum WifiMode { Full = 1, FullHighPerf = 3 }

	public sealed class WifiInfo : Java.Lang.Object
	{
		internal string Ssid = "<unknown ssid>";
		public override string ToString () => "SSID: " + Ssid;
	}

	public sealed class WifiManager : Java.Lang.Object
	{
		public WifiInfo ConnectionInfo { get; internal set; } = new WifiInfo ();
		public WifiLock CreateWifiLock (WifiMode lockType, string tag) => new WifiLock ();

		public sealed class WifiLock : Java.Lang.Object
		{
			bool counted = true;
			int count;
			public void SetReferenceCounted (bool refCounted) => counted = refCounted;
			public void Acquire () { count = counted ? count + 1 : 1; }
			public void Release () { if (count > 0) count = counted ? count - 1 : 0; }
			public bool IsHeld => count > 0;
		}
	}
}
