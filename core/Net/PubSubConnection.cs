/*
 * Holds one shared instance's connection state and topic: setting State raises PubSubStateChanged
 * with old and new values only on an actual change, and SubscribeToTopic records the topic.
 */
using System;

namespace Selbevio.Net
{
	public enum PubSubState { Disconnected, Connecting, Connected }

	public class PubSubConnection
	{
		public static readonly PubSubConnection Instance = new PubSubConnection ();

		PubSubState state;

		public event Action<PubSubState, PubSubState> PubSubStateChanged;

		public PubSubState State {
			get { return state; }
			protected set {
				// Equal values are ignored, so listeners never see a no-op transition.
				if (state == value)
					return;
				var old = state;
				state = value;
				var handler = PubSubStateChanged;
				if (handler != null)
					handler (old, value);
			}
		}

		public string UserTopic { get; set; }

		// The topic that the connection listens on.
		public string Topic { get; private set; }

		public void SubscribeToTopic (string topic)
		{
			Topic = topic;
		}
	}
}
