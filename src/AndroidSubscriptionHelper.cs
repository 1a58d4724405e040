using System;
using Android.Content;
using Selbevio.MobileCarrier.Subscription;

namespace Selbevio
{
	public class AndroidSubscriptionHelper : ISubscriptionHelper
	{
		readonly Context context;

		public AndroidSubscriptionHelper (Context context)
		{
			this.context = context;
		}

		public void ShowSyrafenGiftCardDialog ()
		{
			throw new NotImplementedException ();
		}
	}
}
