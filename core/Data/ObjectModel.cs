/*
 * Gives each data object a key-based identity and property-change notification. ObjectKey wraps a
 * string with value equality and conversions to and from string. ObjectModel holds one key and
 * raises PropertyChanged through SetField, only when a value really changes. Two models are equal
 * when they have the same runtime type and equal keys. Subtypes override Type to report their
 * kind.
 */
using System;
using System.ComponentModel;

namespace Selbevio.Data
{
	public enum ObjectType { Unknown, Artist, Album, Track, Playlist, User, Radio }

	public sealed class ObjectKey : IEquatable<ObjectKey>
	{
		/// <summary>
		/// A shared key over the empty string; a key built from null also compares equal to it.
		/// </summary>
		public static readonly ObjectKey Empty = new ObjectKey (String.Empty);

		readonly string value;

		public ObjectKey (string value)
		{
			// Null is stored as empty, so value is never null and GetHashCode cannot throw.
			this.value = value ?? String.Empty;
		}

		public override string ToString ()
		{
			return value;
		}

		public bool Equals (ObjectKey other)
		{
			return !ReferenceEquals (other, null) && other.value == value;
		}

		public override bool Equals (object obj)
		{
			return Equals (obj as ObjectKey);
		}

		public override int GetHashCode ()
		{
			return value.GetHashCode ();
		}

		public static bool operator == (ObjectKey a, ObjectKey b)
		{
			// Two null references are equal, a null and a non-null one are not, and otherwise the
			// string values decide.
			return ReferenceEquals (a, null) ? ReferenceEquals (b, null) : a.Equals (b);
		}

		public static bool operator != (ObjectKey a, ObjectKey b)
		{
			return !(a == b);
		}

		public static explicit operator ObjectKey (string key)
		{
			// Null stays null here rather than becoming Empty, so ObjectModel built from a null
			// string gets a null ObjectKey.
			return key == null ? null : new ObjectKey (key);
		}

		public static implicit operator string (ObjectKey key)
		{
			return ReferenceEquals (key, null) ? null : key.value;
		}
	}

	public class ObjectModel : INotifyPropertyChanged
	{
		string name;
		Uri icon_uri;

		public event PropertyChangedEventHandler PropertyChanged;

		public ObjectModel (ObjectKey key)
		{
			ObjectKey = key;
		}

		public ObjectModel (string key) : this ((ObjectKey)key)
		{
		}

		public ObjectKey ObjectKey { get; private set; }

		public virtual ObjectType Type {
			get { return ObjectType.Unknown; }
		}

		public string Name {
			get { return name; }
			set { SetField (ref name, value, "Name"); }
		}

		public Uri IconUri {
			get { return icon_uri; }
			set { SetField (ref icon_uri, value, "IconUri"); }
		}

		protected void SetField<T> (ref T field, T value, string property)
		{
			// object.Equals copes with nulls and boxed values, so assigning the current value
			// again raises no event.
			if (Equals (field, value))
				return;
			field = value;
			OnPropertyChanged (property);
		}

		protected void OnPropertyChanged (string property)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler (this, new PropertyChangedEventArgs (property));
		}

		public override bool Equals (object obj)
		{
			var other = obj as ObjectModel;
			// Without keys on both sides, only the same instance counts as equal, matching
			// GetHashCode's fallback to the base hash.
			if (other == null || ObjectKey == null || other.ObjectKey == null)
				return ReferenceEquals (this, obj);
			// An Album and a Track with the same key string are not equal, because the runtime
			// types must match.
			return other.GetType () == GetType () && other.ObjectKey == ObjectKey;
		}

		public override int GetHashCode ()
		{
			return ObjectKey == null ? base.GetHashCode () : ObjectKey.GetHashCode ();
		}

		public override string ToString ()
		{
			return String.Format ("{0} {1} ({2})", GetType ().Name, ObjectKey, Name);
		}
	}
}
