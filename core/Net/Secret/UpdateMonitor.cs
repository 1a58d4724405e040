/*
 * Compares the app version with the service's version information and shows the update dialog
 * through DialogManager. The kept information is checked first, so a known update appears without
 * waiting; a fetch follows only when none is running, the service is reachable and the last check
 * is stale. Its callback runs on the main thread, where it clears the fetching flag, stores the
 * information and check time, and checks again.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Hyena;
using Vernacular;
using Selbevio.Data.API;
using Selbevio.UI;

namespace Selbevio.Net.Secret
{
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

	// The service's latest version information is fetched at a resume at most once a day and kept
	// in the settings; each resume compares the kept information with AppVersion. A newer version
	// is offered once per version, a required one on every resume while it is not showing.
	public abstract class UpdateMonitor
	{
		const string CheckedSetting = "LastCheckForUpdates";
		const string InfoSetting = "LatestVersionInfo";
		static readonly TimeSpan CheckInterval = TimeSpan.FromDays (1);

		bool fetching;
		string offered;

		protected UpdateMonitor (string packageName)
		{
			PackageName = packageName;
		}

		public string PackageName { get; private set; }
		public string AppVersion { get; set; }

		public void CheckCachedVersionInfoForUpdate ()
		{
			var settings = Session.Settings;
			var json = settings.Get<string> (InfoSetting, null);
			if (json != null)
				Check (JsonSerializer.Deserialize<VersionInfo> (json));
			// With no check yet the stored ticks are 0, making the age huge; a negative age from a
			// clock set back also fetches, while for example 5 hours since the last check skips
			// the fetch.
			var age = DateTime.UtcNow - new DateTime (settings.Get (CheckedSetting, 0L), DateTimeKind.Utc);
			if (fetching || !Session.IsSelbevioServiceAccessible || (age >= TimeSpan.Zero && age < CheckInterval))
				return;
			fetching = true;
			Session.WebService.GetLatestVersion (PackageName, result => ThreadAssist.ProxyToMain (() => {
				fetching = false;
				// A failed fetch leaves the check time unchanged, so the next call tries again.
				if (!result.IsSuccess) {
					Log.Warning ("UpdateMonitor", "Version check failed: {0}", result.Error.Message);
					return;
				}
				settings.Set (InfoSetting, JsonSerializer.Serialize (result.Result));
				settings.Set (CheckedSetting, DateTime.UtcNow.Ticks);
				Check (result.Result);
			}));
		}

		void Check (VersionInfo info)
		{
			Version app, latest, minimum;
			// Missing or unparsable versions, or a latest version not above the app's, show
			// nothing.
			if (info == null || !Version.TryParse (AppVersion ?? "", out app) || !Version.TryParse (info.Version ?? "", out latest) || latest <= app)
				return;
			// For app 2.1, latest 2.3 and minimum 2.2 the update is required; with minimum 2.0 it
			// is optional.
			var required = Version.TryParse (info.MinimumVersion ?? "", out minimum) && minimum > app;
			var message = required
				? Catalog.GetString ("A new version of [product_name] is available and must be installed in order for [product_name] to continue working.")
				: Catalog.GetString ("A new version of [product_name] is available. Would you like to update now?");
			var shown = ImplementationContainer<DialogManagerImplementationBase>.Implementation?.CurrentDialogInfo;
			// A required update is skipped only while a dialog with the same message is showing;
			// an optional one is skipped once this instance has offered that version.
			if (required ? shown != null && shown.Message == message : offered == info.Version)
				return;
			offered = info.Version;
			var args = new UpdateAvailableEventArgs (info.Version, required, info.MarketplaceIdentifiers);
			var buttons = new Dictionary<DialogButtonType, DialogButtonAttributes> {
				{ DialogButtonType.Confirm, new DialogButtonAttributes { Title = Catalog.GetString ("Update"), Activated = (s, e) => InstallLatestVersion (args) } }
			};
			// Only an optional update offers Cancel.
			if (!required)
				buttons [DialogButtonType.Cancel] = new DialogButtonAttributes { Title = Catalog.GetString ("Cancel") };
			DialogManager.Show (required ? Catalog.GetString ("Required Update Available") : Catalog.GetString ("Update Available"), message, buttons, !required);
		}

		protected abstract void InstallLatestVersion (UpdateAvailableEventArgs args);
	}
}
