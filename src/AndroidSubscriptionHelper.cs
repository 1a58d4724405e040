/*
 * Answers the subscription helper's one request by navigating to the settings screen with
 * show_redeem_dialog set to true, asking that screen to show its redeem dialog.
 */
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
			Selbevio.UI.NavigationManager.Navigate (typeof (Selbevio.UI.Views.ISettingsView), new System.Collections.Generic.Dictionary<string, string> { { "show_redeem_dialog", "true" } });
		}
	}
}
