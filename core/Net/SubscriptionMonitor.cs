using System;
using Selbevio.Data;

namespace Selbevio.Net
{
	public class SubscriptionMonitor
	{
		public bool SuppressNagEvents { get; set; }

		public void CheckAndNag (User user)
		{
			throw new NotImplementedException ();
		}
	}
}
