/*
 * Fills branding placeholders in strings with the product name and a site address. The site
 * address comes from the web service's address, and is empty when no session implementation
 * exists.
 */
using System;

namespace Selbevio
{
	public static class Partner
	{
		public const string ProductName = "Selbevio";

		public static string WebsiteUrl {
			get {
				var service = Session.Implementation == null ? null : Session.WebService.ServiceAddress;
				// Keeps only the scheme, host and port of the service address, drops its path, and
				// ends it with a slash.
				return service == null ? String.Empty : service.GetLeftPart (UriPartial.Authority) + "/";
			}
		}

		public static string GetBrandedString (string s)
		{
			if (String.IsNullOrEmpty (s))
				return s;
			return s.Replace ("[product_name]", ProductName).Replace ("[website_url]", WebsiteUrl);
		}

		public static Uri HelpUri {
			get {
				var site = WebsiteUrl;
				return site.Length == 0 ? null : new Uri (site + "help");
			}
		}

		public static string CopyrightMessage {
			get { return "\u00A9 " + ProductName; }
		}
	}
}
