using System;
using Android.Content;
using Android.Net.Wifi;
using Android.Telephony;
using Selbevio.MobileCarrier;

namespace Selbevio
{
	public class AndroidMobileCarrierHelper : MobileCarrierHelperBase
	{
		readonly Context context;

		public AndroidMobileCarrierHelper (Context context)
		{
			this.context = context;
		}

		TelephonyManager Telephony {
			get { return context.GetSystemService (Context.TelephonyService) as TelephonyManager; }
		}

		public override string CarrierMccMnc {
			get {
				var telephony = Telephony;
				return telephony == null ? null : telephony.NetworkOperator;
			}
		}

		// On Wi-Fi while the Wi-Fi is connected to a network.
		public override bool OnWiFi {
			get {
				var wifi = context.GetSystemService (Context.WifiService) as WifiManager;
				var info = wifi == null ? null : wifi.ConnectionInfo;
				return info != null && info.NetworkId != -1;
			}
		}

		// The carrier is told by the name of the network the phone is on.
		public override MobileCarrierType MobileCarrierType {
			get {
				var telephony = Telephony;
				var name = telephony == null ? null : telephony.NetworkOperatorName;
				return String.Equals (name, MobileCarrierType.SYRAFEN.ToString (), StringComparison.OrdinalIgnoreCase) ? MobileCarrierType.SYRAFEN : MobileCarrierType.None;
			}
		}
	}
}
