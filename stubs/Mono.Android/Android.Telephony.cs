// Stand-in for the Android platform: Android.Telephony (the telephony manager and call-state listeners).
using System;
using System.Collections.Generic;

namespace Android.Telephony
{
	public enum CallState { Idle = 0, Ringing = 1, Offhook = 2 }

	[Flags]
	public enum PhoneStateListenerFlags { None = 0, CallState = 32 }

	public class PhoneStateListener : Java.Lang.Object
	{
		public PhoneStateListener () { }
		protected PhoneStateListener (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public virtual void OnCallStateChanged (CallState state, string incomingNumber) { }
	}

	public sealed class TelephonyManager : Java.Lang.Object
	{
		internal readonly List<PhoneStateListener> CallStateListeners = new List<PhoneStateListener> ();
		// The network the phone is on, as the Device was told it: its operator's name and its MCC+MNC.
		public string NetworkOperatorName => Operator ()[0];
		public string NetworkOperator => Operator ()[1];
		static string[] Operator () => Android.Runtime.Host.Ask ("operator") as string[] ?? new[] { "", "" };
		public void Listen (PhoneStateListener listener, PhoneStateListenerFlags events)
		{
			CallStateListeners.Remove (listener);
			if (events.HasFlag (PhoneStateListenerFlags.CallState))
				CallStateListeners.Add (listener);
		}
	}
}
