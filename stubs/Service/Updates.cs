// Stand-in for the music service: the app releases it offers for update, and the test-only call that publishes a newer one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServiceStandIn
{
	public class Release
	{
		public string Package { get; set; }
		public string Version { get; set; }
		public bool Required { get; set; }
		public List<string> Marketplaces { get; set; } = new List<string> ();
	}

	public partial class MusicServer
	{
		// For a test's own C# call: a newer release of the app, with the marketplaces of the newest
		// one; a required one must be installed by every older version.
		public void PublishRelease (string version, bool required = false)
		{
			lock (sync) {
				var last = Data.Releases.OrderBy (x => Version.Parse (x.Version)).Last ();
				Data.Releases.Add (new Release { Package = last.Package, Version = version, Required = required, Marketplaces = last.Marketplaces });
			}
		}

		[Api]
		object LatestVersion (Request r)
		{
			var package = r.Need ("package");
			var releases = Data.Releases.Where (x => x.Package == package).OrderBy (x => Version.Parse (x.Version)).ToList ();
			if (releases.Count == 0)
				throw new ApiError ("NotFound", "No releases of " + package);
			var latest = releases.Last ();
			var minimum = releases.LastOrDefault (x => x.Required);
			return new { version = latest.Version, minimumVersion = minimum == null ? null : minimum.Version, marketplaces = latest.Marketplaces };
		}
	}
}
