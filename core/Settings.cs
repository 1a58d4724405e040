/*
 * Defines the stored choices for auto-sync and high-quality streams, and a reader that turns a
 * BSON document from a subclass-supplied stream into name and value pairs. Enumeration reads the
 * whole document into a list and closes the stream before any pair is handed out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Selbevio
{
	// One set of choices for the stored value, the migrated old stores and the settings screen
	// (its menus and strings are Always, Wi-Fi Only, Never); the screen's other names join them.
	public enum AutoSyncSetting
	{
		Never = 0, WiFiOrCellular = 1, WiFiOnly = 2,
		/// <summary>
		/// Off is another name for Never, so both read and store 0.
		/// </summary>
		Off = Never
	}

	public enum HighQualityStreamSetting
	{
		Disabled = 0, WiFiAndCellular = 1, WiFiOnly = 2,
		/// <summary>
		/// Never and Always are names for 0 and 1, so either name reads the same stored value.
		/// </summary>
		Never = Disabled, Always = WiFiAndCellular
	}

	public abstract class BsonStreamSettings : IEnumerable<KeyValuePair<string, object>>
	{
		protected abstract Stream OpenStream (FileMode mode, FileAccess access);

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator ()
		{
			using (var stream = OpenStream (FileMode.Open, FileAccess.Read))
			using (var reader = new BinaryReader (stream, Encoding.UTF8)) {
				// The size counts itself and the closing zero byte; stopping one byte short leaves
				// that terminator unread. An empty document is 5 bytes: size 5, end 4, and the
				// position is already 4, so no element is read.
				int size = reader.ReadInt32 ();
				var end = size - 1;
				var list = new List<KeyValuePair<string, object>> ();
				while (stream.Position < end) {
					byte type = reader.ReadByte ();
					if (type == 0)
						break;
					// Each element is a type byte, a zero-terminated name, then a value whose
					// layout the type byte decides.
					list.Add (new KeyValuePair<string, object> (ReadCString (reader), ReadValue (reader, type)));
				}
				return list.GetEnumerator ();
			}
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}

		static string ReadCString (BinaryReader reader)
		{
			var bytes = new List<byte> ();
			byte b;
			while ((b = reader.ReadByte ()) != 0)
				bytes.Add (b);
			return Encoding.UTF8.GetString (bytes.ToArray ());
		}

		static object ReadValue (BinaryReader reader, byte type)
		{
			switch (type) {
				case 0x01: return reader.ReadDouble ();
				case 0x02: {
					// The length includes the trailing zero byte, which is dropped from the
					// string: "ab" is stored with length 3.
					var bytes = reader.ReadBytes (reader.ReadInt32 ());
					return Encoding.UTF8.GetString (bytes, 0, bytes.Length - 1);
				}
				case 0x05: {
					int length = reader.ReadInt32 ();
					// The subtype byte after the length is read and discarded.
					reader.ReadByte ();
					return reader.ReadBytes (length);
				}
				case 0x08: return reader.ReadByte () != 0;
				case 0x09: return DateTimeOffset.FromUnixTimeMilliseconds (reader.ReadInt64 ()).UtcDateTime;
				case 0x0A: return null;
				case 0x10: return reader.ReadInt32 ();
				case 0x12: return reader.ReadInt64 ();
				// Any type not listed throws, so no pair from that stream is returned.
				default: throw new InvalidDataException ("Unsupported BSON element type " + type);
			}
		}
	}
}
