// Stand-in for the music service: billing, which answers unpaid (no payment is taken here, so subscribing, gift cards and carrier trials are refused).
using System;

namespace ServiceStandIn
{
	public partial class MusicServer
	{
		[Api]
		object Subscribe (Request r)
		{
			var user = r.NeedUser ();
			Write ("billing refused a subscription for " + user.Email);
			if (user.Subscribed)
				throw new ApiError ("AlreadySubscribed", "You are already subscribed.");
			throw new ApiError ("PaymentRequired", "No payment could be taken for your account. You have not been subscribed.");
		}

		[Api]
		object RedeemGiftCard (Request r)
		{
			var user = r.NeedUser ();
			var code = r.Need ("code");
			Write ("billing refused gift card " + code + " for " + user.Email);
			throw new ApiError ("InvalidGiftCard", "The gift card code " + code + " is not valid.");
		}

		[Api]
		object StartCarrierTrial (Request r)
		{
			var user = r.NeedUser ();
			Write ("billing refused a carrier trial (" + r.Str ("mccmnc") + ") for " + user.Email);
			throw new ApiError ("NotAllowed", "Your mobile carrier account can't be billed for a trial.");
		}
	}
}
