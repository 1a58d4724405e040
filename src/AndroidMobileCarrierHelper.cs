using System;
using Android.Content;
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
