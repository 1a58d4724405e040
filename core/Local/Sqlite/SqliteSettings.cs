/*
 * Keeps typed settings in one SQLite table of key, type tag and value, opening the connection
 * lazily on first use. Set stores each value with a tag naming its .NET type, TryGetRaw rebuilds
 * that type from the tag, and TryGetValue converts the result to the type the caller asks for.
 * Writes, and removals that delete a row, raise PropertyChanged with the key as the property name.
 * SecureString and UnsecureString use AES under a random 32-byte key that is itself kept as a
 * setting.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Data.Sqlite;

namespace Selbevio.Local.Sqlite
{
	public class SqliteSettings : INotifyPropertyChanged, IDisposable
	{
		readonly string path;
		readonly bool migrate;
		readonly object sync = new object ();
		SqliteConnection connection;

		public event PropertyChangedEventHandler PropertyChanged;

		public SqliteSettings (string path, bool readOnly, bool migrate)
		{
			this.path = path;
			this.migrate = migrate;
			ReadOnly = readOnly;
		}

		public bool ReadOnly { get; private set; }

		public void Open ()
		{
			lock (sync)
				OpenConnection ();
			if (migrate && !ReadOnly && !migrated) {
				migrated = true;
				OnMigrateSettings ();
			}
		}

		/// <summary>
		/// Set once migration has run, so OnMigrateSettings runs at most once per instance even if
		/// Open is called again.
		/// </summary>
		bool migrated;

		void OpenConnection ()
		{
			if (connection != null)
				return;
			var builder = new SqliteConnectionStringBuilder { DataSource = path, Pooling = false,
				Mode = ReadOnly ? SqliteOpenMode.ReadOnly : SqliteOpenMode.ReadWriteCreate };
			// A read-only process given a missing file gets an empty in-memory table, so reads
			// report every key as absent instead of failing to open.
			if (ReadOnly && !System.IO.File.Exists (path)) {
				connection = new SqliteConnection ("Data Source=:memory:");
				connection.Open ();
				Execute ("CREATE TABLE Settings (Key TEXT PRIMARY KEY, Type TEXT NOT NULL, Value)");
				return;
			}
			connection = new SqliteConnection (builder.ToString ());
			connection.Open ();
			if (ReadOnly)
				return;
			Execute ("CREATE TABLE IF NOT EXISTS Settings (Key TEXT PRIMARY KEY, Type TEXT NOT NULL, Value)");
		}

		protected virtual void OnMigrateSettings ()
		{
		}

		public bool Contains (string key)
		{
			object value;
			return TryGetRaw (key, out value);
		}

		public T Get<T> (string key)
		{
			return Get<T> (key, default (T));
		}

		public T Get<T> (string key, T defaultValue)
		{
			T value;
			return TryGetValue<T> (key, out value) ? value : defaultValue;
		}

		public bool TryGetValue<T> (string key, out T value)
		{
			object raw;
			value = default (T);
			if (!TryGetRaw (key, out raw))
				return false;
			try {
				var type = Nullable.GetUnderlyingType (typeof (T)) ?? typeof (T);
				// A stored NULL counts as found for reference types and Nullable<T>, leaving value
				// null, but as not found for a plain value type; for example Get<int> of a NULL
				// entry returns the default.
				if (raw == null)
					return !typeof (T).IsValueType || type != typeof (T);
				// Enums come back from their Int64 storage through Enum.ToObject, and other
				// mismatches go through Convert: an Int64 5 read as int gives 5, while an Int64
				// 5000000000 read as int overflows and the method returns false.
				if (type.IsInstanceOfType (raw))
					value = (T)raw;
				else if (type.IsEnum)
					value = (T)Enum.ToObject (type, Convert.ToInt64 (raw, CultureInfo.InvariantCulture));
				else
					value = (T)Convert.ChangeType (raw, type, CultureInfo.InvariantCulture);
				return true;
			} catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException) {
				return false;
			}
		}

		public void Set (string key, object value)
		{
			if (ReadOnly)
				throw new InvalidOperationException ("Settings are read-only in this process");
			lock (sync)
				OpenConnection ();
			// Enums are stored by number, DateTime by ToBinary so its Kind survives, and TimeSpan
			// by ticks; TryGetRaw reverses these from the type tag.
			string type;
			object stored = value;
			if (value == null) {
				type = "null";
				stored = DBNull.Value;
			} else if (value is Enum) {
				type = "Int64";
				stored = Convert.ToInt64 (value, CultureInfo.InvariantCulture);
			} else {
				type = value.GetType ().Name;
				if (value is DateTime)
					stored = ((DateTime)value).ToBinary ();
				else if (value is TimeSpan)
					stored = ((TimeSpan)value).Ticks;
			}
			lock (sync)
				using (var cmd = connection.CreateCommand ()) {
					// An existing row with the same key is overwritten.
					cmd.CommandText = "INSERT OR REPLACE INTO Settings (Key, Type, Value) VALUES ($key, $type, $value)";
					cmd.Parameters.AddWithValue ("$key", key);
					cmd.Parameters.AddWithValue ("$type", type);
					cmd.Parameters.AddWithValue ("$value", stored);
					cmd.ExecuteNonQuery ();
				}
			OnPropertyChanged (key);
		}

		public void Remove (string key)
		{
			lock (sync)
				OpenConnection ();
			int removed;
			lock (sync)
				using (var cmd = connection.CreateCommand ()) {
					cmd.CommandText = "DELETE FROM Settings WHERE Key = $key";
					cmd.Parameters.AddWithValue ("$key", key);
					removed = cmd.ExecuteNonQuery ();
				}
			// Listeners hear nothing when the key was not there.
			if (removed > 0)
				OnPropertyChanged (key);
		}

		public byte[] SecureString (string value)
		{
			if (value == null)
				return null;
			using (var aes = Aes.Create ()) {
				aes.Key = SecretKey (true);
				// A fresh IV per call is written in front of the ciphertext; a 3-byte string pads
				// to one 16-byte block, so the result is 16 + 16 = 32 bytes.
				aes.GenerateIV ();
				var plain = Encoding.UTF8.GetBytes (value);
				var cipher = aes.EncryptCbc (plain, aes.IV);
				var result = new byte [aes.IV.Length + cipher.Length];
				Buffer.BlockCopy (aes.IV, 0, result, 0, aes.IV.Length);
				Buffer.BlockCopy (cipher, 0, result, aes.IV.Length, cipher.Length);
				return result;
			}
		}

		public string UnsecureString (byte[] data)
		{
			// Anything shorter than the 16-byte IV cannot hold a message; a missing key or bad
			// padding also returns null instead of throwing.
			if (data == null || data.Length < 16)
				return null;
			try {
				var key = SecretKey (false);
				if (key == null)
					return null;
				using (var aes = Aes.Create ()) {
					aes.Key = key;
					var iv = new byte [16];
					Buffer.BlockCopy (data, 0, iv, 0, 16);
					return Encoding.UTF8.GetString (aes.DecryptCbc (new ReadOnlySpan<byte> (data, 16, data.Length - 16), iv));
				}
			} catch (CryptographicException) {
				return null;
			}
		}

		const string SecretKeyName = "settings.secret";

		byte[] SecretKey (bool create)
		{
			var key = Get<byte[]> (SecretKeyName);
			// Any stored value that is not exactly 32 bytes (AES-256) is replaced by a new random
			// key when create is true.
			if (key == null || key.Length != 32) {
				if (!create)
					return null;
				key = RandomNumberGenerator.GetBytes (32);
				Set (SecretKeyName, key);
			}
			return key;
		}

		protected void OnPropertyChanged (string key)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler (this, new PropertyChangedEventArgs (key));
		}

		/// <summary>
		/// Found but NULL yields true with value null; otherwise the type tag picks the reader
		/// call, and unknown tags fall back to whatever GetValue returns for the cell's storage
		/// class.
		/// </summary>
		bool TryGetRaw (string key, out object value)
		{
			value = null;
			lock (sync)
				OpenConnection ();
			lock (sync)
			using (var cmd = connection.CreateCommand ()) {
				cmd.CommandText = "SELECT Type, Value FROM Settings WHERE Key = $key";
				cmd.Parameters.AddWithValue ("$key", key);
				using (var reader = cmd.ExecuteReader ()) {
					if (!reader.Read ())
						return false;
					var type = reader.GetString (0);
					if (reader.IsDBNull (1))
						return true;
					switch (type) {
						case "Boolean": value = reader.GetInt64 (1) != 0; break;
						case "Int32": value = (int)reader.GetInt64 (1); break;
						case "Int64": value = reader.GetInt64 (1); break;
						case "Double": value = reader.GetDouble (1); break;
						case "Byte[]": value = (byte[])reader.GetValue (1); break;
						case "DateTime": value = DateTime.FromBinary (reader.GetInt64 (1)); break;
						case "TimeSpan": value = new TimeSpan (reader.GetInt64 (1)); break;
						default: value = reader.GetValue (1); break;
					}
					return true;
				}
			}
		}

		void Execute (string sql)
		{
			using (var cmd = connection.CreateCommand ()) {
				cmd.CommandText = sql;
				cmd.ExecuteNonQuery ();
			}
		}

		public void Dispose ()
		{
			if (connection != null) {
				connection.Dispose ();
				connection = null;
			}
		}
	}
}
