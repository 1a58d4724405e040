/*
 * Billing calls for subscribing, redeeming a gift card and starting a carrier trial; any
 * successful answer gives true, and failures arrive as the result's error.
 */
using System;
using Selbevio.Net;

namespace Selbevio.Data.API
{
	public partial class WebService
	{
		public void Subscribe (Action<SelbevioResult<bool>> done)
		{
			Call ("Subscribe", null, e => true, done);
		}

		public void RedeemGiftCard (string code, Action<SelbevioResult<bool>> done)
		{
			Call ("RedeemGiftCard", new { code }, e => true, done);
		}

		public void StartCarrierTrial (string mccmnc, Action<SelbevioResult<bool>> done)
		{
			Call ("StartCarrierTrial", new { mccmnc }, e => true, done);
		}
	}
}
