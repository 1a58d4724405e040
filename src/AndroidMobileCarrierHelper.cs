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
			get { return Telephony == null ? null : Telephony.NetworkOperator; }
		}

		// The carrier is told by the name of the network the phone is on.
		public override MobileCarrierType MobileCarrierType {
			get {
				var name = Telephony == null ? null : Telephony.NetworkOperatorName;
				return String.Equals (name, MobileCarrierType.SYRAFEN.ToString (), StringComparison.OrdinalIgnoreCase) ? MobileCarrierType.SYRAFEN : MobileCarrierType.None;
			}
		}
	}
}
