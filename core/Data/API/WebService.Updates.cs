/*
 * Asks the service for a package's latest and minimum versions and its marketplace identifiers.
 */
using System;
using System.Linq;
using System.Text.Json;
using Selbevio.Net;

namespace Selbevio.Data.API
{
	public class VersionInfo
	{
		public string Version { get; set; }
		public string MinimumVersion { get; set; }
		public string[] MarketplaceIdentifiers { get; set; }
	}

	public partial class WebService
	{
		public void GetLatestVersion (string package, Action<SelbevioResult<VersionInfo>> done)
		{
			// A missing marketplaces array gives an empty array; an entry that isn't a string
			// makes GetString throw.
			Call ("LatestVersion", new { package }, e => new VersionInfo {
				Version = e.Str ("version"), MinimumVersion = e.Str ("minimumVersion"),
				MarketplaceIdentifiers = e.List ("marketplaces", m => m.GetString ()).ToArray ()
			}, done);
		}
	}
}
