using System;
using Hyena.Net.OAuth;

namespace Selbevio.Net.Secret
{
	public class SessionStatusArgs : EventArgs
	{
		public SessionStatusArgs (SessionStatus oldStatus, SessionStatus newStatus)
		{
			OldStatus = oldStatus;
			NewStatus = newStatus;
		}

		public SessionStatus OldStatus { get; private set; }
		public SessionStatus NewStatus { get; private set; }
	}

	public class UpdateAvailableEventArgs : EventArgs
	{
		public UpdateAvailableEventArgs (string version, bool required, string[] marketplaceIdentifiers)
		{
			Version = version;
			IsRequired = required;
			MarketplaceIdentifiers = marketplaceIdentifiers;
		}

		public string Version { get; private set; }
		public bool IsRequired { get; private set; }
		public string[] MarketplaceIdentifiers { get; private set; }
	}

	public abstract class UpdateMonitor
	{
		protected UpdateMonitor (string packageName)
		{
			PackageName = packageName;
		}

		public string PackageName { get; private set; }

		public void CheckCachedVersionInfoForUpdate ()
		{
			throw new NotImplementedException ();
		}

		protected abstract void InstallLatestVersion (UpdateAvailableEventArgs args);
	}

	public class SelbevioOAuth1Service
	{
		public OAuth1aCredentials Credentials { get; set; }

		public void Authenticate (string email, string password, Action<bool> done)
		{
			throw new NotImplementedException ();
		}

		public void GetPlaybackToken (Action<SelbevioResult<string>> done)
		{
			throw new NotImplementedException ();
		}
	}
}
