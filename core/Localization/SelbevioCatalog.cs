/*
 * Supplies the app's user-facing strings, looking each English source text up in the translation
 * catalog and choosing singular or plural forms by count before the number is formatted in.
 * Relative times, result counts and setting values are mapped to fixed phrases through thresholds
 * or type and enum checks.
 */
using System;
using System.Globalization;
using Selbevio.Data;
using Vernacular;

namespace Selbevio.Localization
{
	public static class SelbevioCatalog
	{
		public static string Ok { get { return Catalog.GetString ("OK"); } }
		public static string ErrorString { get { return Catalog.GetString ("Error"); } }
		public static string DownArrowHead { get { return "\u25BE"; } }
		public static string TermsOfServiceUrl { get { return Partner.WebsiteUrl + "terms"; } }
		public static string PaymentTermsUrl { get { return Partner.WebsiteUrl + "payment-terms"; } }

		public static string GetSongCountString (int count)
		{
			// The count both picks the plural form and fills {0}, so in English 1 gives "1 song"
			// and 3 gives "3 songs".
			return Catalog.Format (Catalog.GetPluralString ("{0} song", "{0} songs", count), count);
		}

		public static string GetAlbumCountString (int count)
		{
			return Catalog.Format (Catalog.GetPluralString ("{0} album", "{0} albums", count), count);
		}

		public static string GetFormattedNumber (long number)
		{
			return number.ToString ("N0", CultureInfo.CurrentCulture);
		}

		public static string GetWhenString (TimeSpan ago)
		{
			// Anything under ten seconds, including a negative span, reads as just now; each later
			// band truncates, so 90 minutes gives TotalHours 1.5 and "1 hour ago".
			if (ago.TotalSeconds < 10)
				return Catalog.GetString ("Just now");
			if (ago.TotalMinutes < 1)
				return Ago ((int)ago.TotalSeconds, "{0} second ago", "{0} seconds ago");
			if (ago.TotalHours < 1)
				return Ago ((int)ago.TotalMinutes, "{0} minute ago", "{0} minutes ago");
			if (ago.TotalDays < 1)
				return Ago ((int)ago.TotalHours, "{0} hour ago", "{0} hours ago");
			if (ago.TotalDays < 7)
				return Ago ((int)ago.TotalDays, "{0} day ago", "{0} days ago");
			// Days 7 to 13 always say one week and days 14 to 20 use a fixed phrase; from day 21
			// weeks are counted again, so 28 days gives 4 weeks, and from day 30 months of 30
			// days, so 45 days gives 1 month.
			if (ago.TotalDays < 14)
				return Ago (1, "{0} week ago", "{0} weeks ago");
			if (ago.TotalDays < 21)
				return Catalog.GetString ("Two Weeks Ago");
			if (ago.TotalDays < 30)
				return Ago ((int)(ago.TotalDays / 7), "{0} week ago", "{0} weeks ago");
			return Ago ((int)(ago.TotalDays / 30), "{0} month ago", "{0} months ago");
		}

		static string Ago (int n, string singular, string plural)
		{
			return Catalog.Format (Catalog.GetPluralString (singular, plural, n), n);
		}

		public static string GetShowMoreResultsTitle (Type type)
		{
			if (type == typeof (Album))
				return Catalog.GetString ("Show more albums");
			if (type == typeof (Artist))
				return Catalog.GetString ("Show more artists");
			if (type == typeof (Track))
				return Catalog.GetString ("Show more songs");
			if (type == typeof (Playlist))
				return Catalog.GetString ("Show more playlists");
			if (type == typeof (User))
				return Catalog.GetString ("Show more people");
			// Types other than the five listed fall back to the generic items wording.
			return Catalog.GetString ("Show more items");
		}

		public static string GetShowMoreResultsDescription (Type type, int count)
		{
			string format;
			if (type == typeof (Album))
				format = Catalog.GetPluralString ("{0} album", "{0} albums", count);
			else if (type == typeof (Artist))
				format = Catalog.GetPluralString ("{0} artist", "{0} artists", count);
			else if (type == typeof (Track))
				format = Catalog.GetPluralString ("{0} song", "{0} songs", count);
			else if (type == typeof (Playlist))
				format = Catalog.GetPluralString ("{0} playlist", "{0} playlists", count);
			else if (type == typeof (User))
				format = Catalog.GetPluralString ("{0} person", "{0} people", count);
			else
				format = Catalog.GetPluralString ("{0} item", "{0} items", count);
			// The plural form is chosen from the raw count but the number is inserted with group
			// separators, so 1234 albums shows as "1,234 albums" under a culture that groups with
			// commas.
			return Catalog.Format (format, GetFormattedNumber (count));
		}

		public static string GetPlaylistCreatorString (Playlist playlist)
		{
			return Catalog.Format (Catalog.GetString ("by {0}"), playlist.OwnerName);
		}

		public static string GetAutoSyncStatusString (AutoSyncSetting setting)
		{
			// Any value besides the two listed, including values outside the enum, shows as Never.
			switch (setting) {
				case AutoSyncSetting.WiFiOrCellular: return Catalog.GetString ("Always");
				case AutoSyncSetting.WiFiOnly: return Catalog.GetString ("Wi-Fi Only");
				default: return Catalog.GetString ("Never");
			}
		}

		public static string GetHighQualityStreamSettingString (HighQualityStreamSetting setting)
		{
			switch (setting) {
				case HighQualityStreamSetting.Always: return Catalog.GetString ("Always");
				case HighQualityStreamSetting.WiFiOnly: return Catalog.GetString ("Wi-Fi Only");
				default: return Catalog.GetString ("Never");
			}
		}
	}
}
