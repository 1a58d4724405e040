/*
 * Defines the messages passed between processes and the factory that rebuilds them on arrival.
 * Type, the two ints, Timestamp and Token stay out of the JSON. MessageFactory maps each id to a
 * registered type so the right subclass is rebuilt. Unregistered ids become UnknownMessage, which
 * keeps the raw JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Selbevio.Data;

namespace Selbevio.Ipc
{
	public interface IMessageBus
	{
		event EventHandler<MessagesAvailableEventArgs> MessagesAvailable;
		void Send (params Message[] messages);
		void SendIfRunning (params Message[] messages);
	}

	public class MessagesAvailableEventArgs : EventArgs, IEnumerable<Message>
	{
		readonly Message[] messages;

		public MessagesAvailableEventArgs (params Message[] messages)
		{
			// A null array becomes empty, so enumeration never throws.
			this.messages = messages ?? new Message[0];
		}

		public IEnumerator<Message> GetEnumerator ()
		{
			return ((IEnumerable<Message>)messages).GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}
	}

	// A message crosses processes as its type id, two ints and the JSON of its own public properties.
	public abstract class Message
	{
		/// <summary>
		/// WhenWritingDefault drops null and default-valued properties, so a message with nothing
		/// set serializes to {}.
		/// </summary>
		internal static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions {
			DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault, Converters = { new ObjectKeyConverter () }
		};

		protected Message (int type)
		{
			Type = type;
			// A rebuilt message gets the receiving side's time, since Timestamp is not in the
			// JSON.
			Timestamp = DateTime.UtcNow;
		}

		[JsonIgnore] public int Type { get; private set; }
		[JsonIgnore] public int IntArg1 { get; set; }
		[JsonIgnore] public int IntArg2 { get; set; }
		[JsonIgnore] public DateTime Timestamp { get; set; }

		[JsonIgnore]
		public virtual string JsonString {
			get {
				var json = JsonSerializer.Serialize (this, GetType (), JsonOptions);
				// A message with no non-default properties sends no JSON; CreateMessage then uses
				// the parameterless constructor.
				return json == "{}" ? null : json;
			}
		}

		public override string ToString ()
		{
			return String.Format ("{0}({1}, {2}, {3})", GetType ().Name, IntArg1, IntArg2, JsonString);
		}

		sealed class ObjectKeyConverter : JsonConverter<ObjectKey>
		{
			public override ObjectKey Read (ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
			{
				// Keys travel as plain JSON strings.
				return (ObjectKey)reader.GetString ();
			}

			public override void Write (Utf8JsonWriter writer, ObjectKey value, JsonSerializerOptions options)
			{
				writer.WriteStringValue ((string)value);
			}
		}
	}

	public abstract class InternalMessage : Message
	{
		protected InternalMessage (int type) : base (type)
		{
		}

		[JsonIgnore] public object Token { get; set; }
	}

	public class HelloMessage : InternalMessage
	{
		public const int Id = 1;
		public HelloMessage () : base (Id) { }
	}

	public class GoodbyeMessage : InternalMessage
	{
		public const int Id = 2;
		public GoodbyeMessage () : base (Id) { }
	}

	public class UnknownMessage : Message
	{
		public UnknownMessage (int type, string json) : base (type)
		{
			Json = json;
		}

		[JsonIgnore] public string Json { get; private set; }

		/// <summary>
		/// Callers see the JSON exactly as it arrived, not a reserialization of this class.
		/// </summary>
		public override string JsonString {
			get { return Json; }
		}
	}

	public class MessageFactory
	{
		readonly Dictionary<int, Type> types = new Dictionary<int, Type> ();

		public MessageFactory ()
		{
			// Ids 1 and 2 hold the built-in messages; registering another type under either id
			// replaces it.
			Register<HelloMessage> (HelloMessage.Id);
			Register<GoodbyeMessage> (GoodbyeMessage.Id);
		}

		public void Register<T> (int type) where T : Message, new ()
		{
			// Indexer assignment, so registering an id a second time replaces the first entry
			// instead of throwing.
			types[type] = typeof (T);
		}

		public Message CreateMessage (int type, int arg1, int arg2, string json)
		{
			Type t;
			Message m;
			// Example: unregistered id 7 with {"a":1} yields UnknownMessage(7, {"a":1}); a
			// registered id with null or empty JSON yields a fresh instance.
			if (!types.TryGetValue (type, out t)) {
				m = new UnknownMessage (type, json);
			} else if (String.IsNullOrEmpty (json)) {
				m = (Message)Activator.CreateInstance (t);
			} else {
				m = (Message)JsonSerializer.Deserialize (json, t, Message.JsonOptions);
			}
			// The int arguments travel outside the JSON and are restored on every path.
			m.IntArg1 = arg1;
			m.IntArg2 = arg2;
			return m;
		}
	}
}
