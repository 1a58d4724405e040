/*
 * Forwards the gift card dialog request to the registered ISubscriptionHelper, doing nothing when
 * no platform implementation is registered.
 */
namespace Selbevio.MobileCarrier.Subscription
{
	public enum SyrafenSignupOptions { Subscribe, GiftCard }

	public interface ISubscriptionHelper
	{
		void ShowSyrafenGiftCardDialog ();
	}

	public static class SubscriptionHelper
	{
		public static void ShowSyrafenGiftCardDialog ()
		{
			var impl = ImplementationContainer<ISubscriptionHelper>.Implementation;
			if (impl != null)
				impl.ShowSyrafenGiftCardDialog ();
		}
	}
}
