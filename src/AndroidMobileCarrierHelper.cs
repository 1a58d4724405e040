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

		public override string CarrierMccMnc {
			get {
				var telephony = context.GetSystemService (Context.TelephonyService) as TelephonyManager;
				return telephony == null ? null : telephony.NetworkOperator;
			}
		}
	}
}
