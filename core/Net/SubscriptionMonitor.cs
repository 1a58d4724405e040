using System;
using System.Collections.Generic;
using Hyena;
using Selbevio.Data;
using Selbevio.UI;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.Net
{
	public class SubscriptionMonitor
	{
		public bool SuppressNagEvents { get; set; }

		// Asks the service for the user's subscription (the given user is used when it can't answer)
		// and, while there is none, offers to subscribe on the settings screen.
		public void CheckAndNag (User user)
		{
			if (user == null || SuppressNagEvents)
				return;
			Session.WebService.GetCurrentUser (result => ThreadAssist.ProxyToMain (() => {
				var current = result.IsSuccess ? result.Result : user;
				if (SuppressNagEvents || current.SubscriptionType != SubscriptionType.None)
					return;
				var buttons = new Dictionary<DialogButtonType, DialogButtonAttributes> {
					{ DialogButtonType.Confirm, new DialogButtonAttributes { Title = Catalog.GetString ("Subscribe"),
						Activated = (sender, args) => NavigationManager.Navigate (typeof (ISettingsView)) } },
					{ DialogButtonType.Cancel, new DialogButtonAttributes { Title = Catalog.GetString ("Not Now") } }
				};
				DialogManager.Show (Catalog.GetString ("Subscription"), current.IsInTrial
					? Catalog.GetString ("You are on a free trial. Subscribe to keep listening after it ends.")
					: Catalog.GetString ("A subscription is required to listen. Subscribe now?"), buttons, true);
			}));
		}
	}
}
