// Stand-in for the Android platform: Android.Net.Wifi (the Wi-Fi manager and its locks).
using System;

namespace Android.Net.Wifi
{
	public enum WifiMode { Full = 1, FullHighPerf = 3 }

	public sealed class WifiInfo : Java.Lang.Object
	{
		internal string Ssid = "<unknown ssid>";
		// -1 while the Wi-Fi is connected to no network.
		public int NetworkId { get; internal set; }
		public override string ToString () => "SSID: " + Ssid;
	}

	public sealed class WifiManager : Java.Lang.Object
	{
		// The Device tells whether the phone is on Wi-Fi.
		public WifiInfo ConnectionInfo => new WifiInfo { NetworkId = Android.Runtime.Host.Ask ("wifi") is false ? -1 : 0 };
		public WifiLock CreateWifiLock (WifiMode lockType, string tag) => new WifiLock ();

		public sealed class WifiLock : Java.Lang.Object
		{
			bool counted = true;
			int count;
			public void SetReferenceCounted (bool refCounted) => counted = refCounted;
			public void Acquire () => Set (counted ? count + 1 : 1);
			public void Release () { if (count > 0) Set (counted ? count - 1 : 0); }
			void Set (int n)
			{
				if (n > 0 != count > 0)
					Android.Runtime.Host.Ask ("wifi lock", n > 0 ? "held" : "released");
				count = n;
			}
			public bool IsHeld => count > 0;
		}
	}
}
