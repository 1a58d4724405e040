/*
 * Keeps application settings in a SQLite file, settings.db, under the app's private databases
 * directory, and opens it during construction. OnMigrateSettings compares a stored version number
 * with 3. Below that, it imports values from up to three older stores: a preferences file holding
 * Base64-encoded byte values, an obsolete BSON-based store, and an older preferences file with
 * credentials and sync options. The first source that reports an import ends the chain. The
 * version key is then set to 3.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Hyena;
using Selbevio.Local;
using Selbevio.Local.Sqlite;
using Selbevio.Player;

namespace Selbevio
{
	public class AndroidSettings : SqliteSettings
	{
		const string TAG = "AndroidSettings";
		const int CURRENT_SETTINGS_VERSION = 3;
		const string SETTINGS_VERSION_KEY = "AstromechSettingsVersion";
		Context context;

		/// <summary>
		/// Open runs last, after context is stored, because the migration methods read shared
		/// preferences through that context.
		/// </summary>
		public AndroidSettings (Context context, bool readOnly) :
			base (Path.Combine (context.GetDir ("databases", FileCreationMode.Private).AbsolutePath, "settings.db"), readOnly, true)
		{
			this.context = context;

			Open ();
		}

		protected override void OnMigrateSettings ()
		{
			// A missing version key reads as 0, so a database with no version takes the migration
			// path.
			int current_version = Get<int> (SETTINGS_VERSION_KEY, 0);
			if (current_version >= CURRENT_SETTINGS_VERSION)
				return;

			// Versions 0, 1 and 2 share one path. The short-circuiting || runs Migrate_v1 only if
			// Migrate_v2 returned false, and runs Migrate_v0 only if both earlier ones returned
			// false.
			switch (current_version) {
				case 0:
				case 1:
				case 2:
					if (Migrate_v2 () || Migrate_v1 () || Migrate_v0 ()) {
						Log.Info (TAG, "OnMigrateSettings: migration complete");
					} else {
						Log.Info (TAG, "OnMigrateSettings: no migration needed");
					}
					break;
			}

			// Reached for every version below 3, whether or not anything was imported, so the
			// early return above skips migration on the next call.
			Set (SETTINGS_VERSION_KEY, CURRENT_SETTINGS_VERSION);
			Log.Info (TAG, "Migrated to version {0}", CURRENT_SETTINGS_VERSION);
		}

		/// <summary>
		/// Reads each declared key with the getter matching its declared type. A byte[] value is
		/// stored as a string that must begin with legacy_enc_prefix, and the rest of that string
		/// is Base64-decoded. Returns true if at least one value was written.
		/// </summary>
		bool Migrate_v2 ()
		{
			const string legacy_enc_prefix = "$6c1e1e78-956d-4140-976b-c0701fc403ad$";
			var p = context.GetSharedPreferences ("com.selbevio.astromech.settings", 0);
			if (p == null)
				return false;

			// Key name to type mappings - must have all possible types declared
			var expected_prefs = new Dictionary<string, Type> () {
				{ "AcceptedEula", typeof (bool) },
				{ "ManualOffline", typeof (bool) },
				{ "Email", typeof (string) },
				{ "Password", typeof (byte []) },
				{ "OAuthAuthorizationString", typeof (byte []) },
				{ "eb1486870b7a2adff926a6c2a9401e2e95f6064a26525d4b5eb3ccd4160eee93", typeof (byte []) },
				{ "LastDeviceUpdateTimestamp", typeof (long) },
				{ "LastCheckForUpdates", typeof (long) },
				{ "CurrentUser", typeof (byte []) },
				{ "LastSyncCheckTimestamp", typeof (long) },
				{ "EnableAutoSyncing", typeof (int) },
				{ "EnableHighQualityStreams", typeof (int) }
			};

			var any_migrated = false;
			foreach (var declared_pref in expected_prefs) {
				if (!p.Contains (declared_pref.Key)) {
					Log.Info (TAG, "Migrate_v2: Skipping migration of preference '{0}' (does not exist)", declared_pref.Key);
					continue;
				}

				object value = null;
				string value_s = null;
				if (declared_pref.Value == typeof (bool)) {
					value = p.GetBoolean (declared_pref.Key, false);
				} else if (declared_pref.Value == typeof (int)) {
					value = p.GetInt (declared_pref.Key, 0);
				} else if (declared_pref.Value == typeof (long)) {
					value = p.GetLong (declared_pref.Key, 0);
				} else if (declared_pref.Value == typeof (string)) {
					value = p.GetString (declared_pref.Key, null);
				} else if (declared_pref.Value == typeof (byte[])) {
					// Encoded as Base64 after a prefix
					var b64 = p.GetString (declared_pref.Key, null);
					if (b64 != null && b64.StartsWith (legacy_enc_prefix)) {
						value_s = b64.Substring (legacy_enc_prefix.Length);
						value = Convert.FromBase64String (value_s);
					} else {
						Log.Warning (TAG, "Migrate_v2: Preference '{0}' declared as byte[] but not encoded as expected",
							declared_pref.Key);
					}
				}

				// value stays null when a byte[] entry lacks the prefix or a string getter yields
				// null; such keys are logged and not copied.
				if (value == null) {
					Log.Warning (TAG, "Migrate_v2: Preference '{0}' exists but could not be migrated",
						declared_pref.Key);
				} else {
					Set (declared_pref.Key, value);
					Log.Info (TAG, "Migrate_v2: Migrated preference: {0} ({1}) = {2}",
						declared_pref.Key, value.GetType (), declared_pref.Value == typeof (byte[]) ? "(hidden)" : value);
					any_migrated = true;
				}
			}

			// The whole file is cleared even when some keys were skipped, and any key missing from
			// the table above is dropped without being copied.
			p.Edit ().Clear ().Commit ();
			return any_migrated;
		}

		bool Migrate_v1 ()
		{
			// A null result means there is no old store to read. FinishMigration runs only after
			// every entry has been copied. Any exception is logged, and any_migrated keeps the
			// value it had reached.
			var settings = ObsoleteAndroidBsonSettings.GetForMigration ();
			if (settings == null)
				return false;

			bool any_migrated = false;

			try {
				foreach (var kvp in settings) {
					Log.Info (TAG, "Migrate_v1: {0} = {1}", kvp.Key, kvp.Value is byte[] ? "(hidden)" : kvp.Value);
					Set (kvp.Key, kvp.Value);
					any_migrated = true;
				}

				settings.FinishMigration ();
			} catch (Exception e) {
				Log.Error (TAG, e, "Migrate_v1: exception when migrating");
			}

			return any_migrated;
		}

		bool Migrate_v0 ()
		{
			var prefs = context.GetSharedPreferences ("com.selbevio.android.settings", 0);
			if (prefs == null)
				return false;

			// Keys that are absent fall back to null for strings and -1 for ints.
			var username = prefs.GetString ("userName", null);
			var password = prefs.GetString ("password", null);
			var backgroundSync = prefs.GetInt ("backgroundSync", -1);
			var hqStream = prefs.GetInt ("highQualityStream2", -1);

			// Credentials are copied only when both are non-empty, and the password passes through
			// SecureString before it is stored.
			if (!String.IsNullOrEmpty (username) && !String.IsNullOrEmpty (password)) {
				Set ("Email", username);
				Set ("Password", this.SecureString (password));

				Log.Info (TAG, "Migrate_v0: Migrated Email/Password from Legacy Selbevio: {0}", username);

			}

			// Only old values within the enum's range are copied. Each case maps the number onto
			// the member with the same value, so an old backgroundSync equal to (int)WiFiOnly is
			// stored as WiFiOnly.
			if (backgroundSync >= (int)AutoSyncSetting.Never && backgroundSync <= (int)AutoSyncSetting.WiFiOnly) {
				var new_sync = AutoSyncSetting.WiFiOrCellular;
				switch (backgroundSync) {
					case (int)AutoSyncSetting.Never: new_sync = AutoSyncSetting.Never; break;
					case (int)AutoSyncSetting.WiFiOrCellular: new_sync = AutoSyncSetting.WiFiOrCellular; break;
					case (int)AutoSyncSetting.WiFiOnly: new_sync = AutoSyncSetting.WiFiOnly; break;
				}
				Set ("EnableAutoSyncing", (int)new_sync);
				Log.Info (TAG, "Migrated Auto Sync Setting from Legacy Selbevio: {0}->{1}", backgroundSync, new_sync);
			}

			if (hqStream >= (int)HighQualityStreamSetting.Disabled && hqStream <= (int)HighQualityStreamSetting.WiFiOnly) {
				var new_hq = HighQualityStreamSetting.WiFiAndCellular;
				switch (hqStream) {
					case (int)HighQualityStreamSetting.Disabled: new_hq = HighQualityStreamSetting.Disabled; break;
					case (int)HighQualityStreamSetting.WiFiAndCellular: new_hq = HighQualityStreamSetting.WiFiAndCellular; break;
					case (int)HighQualityStreamSetting.WiFiOnly: new_hq = HighQualityStreamSetting.WiFiOnly; break;
				}
				Set ("EnableHighQualityStreams", (int)new_hq);
				Log.Info (TAG, "Migrate_v0: Migrated High Quality Stream setting from Legacy Selbevio: {0}->{1}", hqStream, new_hq);
			}

			// Clearing the file means this import finds nothing to copy the next time it runs.
			prefs.Edit ().Clear ().Commit ();

			return true;
		}
	}
}
