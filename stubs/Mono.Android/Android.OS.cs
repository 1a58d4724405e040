// Stand-in for the Android platform: Android.OS (bundles, handlers and messages, binders and parcels, build and device facts).
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS
{
	public sealed class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Map = new Dictionary<string, object> ();
		public Bundle () { }
		internal Bundle (Bundle other) { if (other != null) foreach (var p in other.Map) Map[p.Key] = p.Value; }
		internal object this[string key] { get { Map.TryGetValue (key, out var v); return v; } set { Map[key] = value; } }
		public bool ContainsKey (string key) => Map.ContainsKey (key);
		public ICollection<string> KeySet () => Map.Keys;
		public Java.Lang.Object Get (string key) => this[key] switch { Java.Lang.Object o => o, string s => s, int i => i, _ => null };
		public string GetString (string key) => this[key] as string;
		public bool GetBoolean (string key) => GetBoolean (key, false);
		public bool GetBoolean (string key, bool defaultValue) => this[key] is bool b ? b : defaultValue;
		public void PutString (string key, string value) => Map[key] = value;
		public void PutBoolean (string key, bool value) => Map[key] = value;
	}

	public class Handler : Java.Lang.Object
	{
		public Handler () { }
		public Handler (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
		public virtual void HandleMessage (Message msg) { }
		public bool Post (Action action) => PostDelayed (action, 0);
		public bool PostDelayed (Action action, long delayMillis) => Enqueue (new Message { Callback = action }, delayMillis);
		internal bool SendMessage (Message msg) => Enqueue (msg, 0);
		internal void DispatchMessage (Message msg)
		{
			if (msg.Callback != null)
				msg.Callback ();
			else
				HandleMessage (msg);
		}
		bool Enqueue (Message msg, long delayMillis)
		{
			msg.Target = this;
			throw new NotImplementedException ("Handler needs the looper of the host");
		}
	}

	public sealed class Message : Java.Lang.Object
	{
		Bundle data;
		public int What { get; set; }
		public int Arg1 { get; set; }
		public int Arg2 { get; set; }
		public Messenger ReplyTo { get; set; }
		public long When { get; internal set; }
		internal Handler Target;
		internal Action Callback;
		public Bundle Data { get => data ??= new Bundle (); set => data = value; }
		public Bundle PeekData () => data;
		public static Message Obtain (Handler h, int what, int arg1, int arg2) => new Message { Target = h, What = what, Arg1 = arg1, Arg2 = arg2 };
		public static Message Obtain (Message orig) => new Message {
			What = orig.What, Arg1 = orig.Arg1, Arg2 = orig.Arg2, ReplyTo = orig.ReplyTo, When = orig.When, Target = orig.Target,
			Callback = orig.Callback, data = orig.data == null ? null : new Bundle (orig.data)
		};
	}

	public sealed class Messenger : Java.Lang.Object
	{
		sealed class MessengerBinder : Binder
		{
			public readonly Handler Handler;
			public MessengerBinder (Handler handler) { Handler = handler; }
		}

		public Messenger (Handler target) { Binder = new MessengerBinder (target); }
		public Messenger (IBinder target) { Binder = target; }
		public IBinder Binder { get; }
		public void Send (Message message)
		{
			if (Binder is MessengerBinder local)
				local.Handler.SendMessage (message);
			else
				throw new NotImplementedException ("Messengers of another process need the host");
		}
	}

	public interface IInterface : IJavaObject
	{
		IBinder AsBinder ();
	}

	public interface IBinder : IJavaObject
	{
		IInterface QueryLocalInterface (string descriptor);
		bool Transact (int code, Parcel data, Parcel reply, int flags);
	}

	public static class BinderConsts
	{
		public const int FirstCallTransaction = 1;
		public const int InterfaceTransaction = 0x5f4e5446;
	}

	public class Binder : Java.Lang.Object, IBinder
	{
		IInterface owner;
		internal string InterfaceDescriptor;
		public void AttachInterface (IInterface owner, string descriptor) { this.owner = owner; InterfaceDescriptor = descriptor; }
		public IInterface QueryLocalInterface (string descriptor) => descriptor == InterfaceDescriptor ? owner : null;
		public bool Transact (int code, Parcel data, Parcel reply, int flags)
		{
			data?.Rewind ();
			var handled = OnTransact (code, data, reply, flags);
			reply?.Rewind ();
			return handled;
		}
		protected virtual bool OnTransact (int code, Parcel data, Parcel reply, int flags) => false;
	}

	public sealed class Parcel : Java.Lang.Object
	{
		readonly List<object> values = new List<object> ();
		int position;
		Parcel () { }
		public static Parcel Obtain () => new Parcel ();
		public void Recycle () { values.Clear (); position = 0; }
		internal void Rewind () => position = 0;
		object Read () => position < values.Count ? values[position++] : null;
		public void WriteString (string val) => values.Add (val);
		public string ReadString () => Read () as string;
		public void WriteInt (int val) => values.Add (val);
		public int ReadInt () => Read () is int i ? i : 0;
		public void WriteInterfaceToken (string interfaceName) => WriteString (interfaceName);
		public void EnforceInterface (string interfaceName)
		{
			var token = ReadString ();
			if (token != interfaceName)
				throw new Java.Lang.SecurityException ("Binder invocation to an incorrect interface: " + token);
		}
		public void WriteNoException () => WriteInt (0);
		public void ReadException ()
		{
			var code = ReadInt ();
			if (code != 0)
				throw new RemoteException (ReadString ());
		}
	}

	public class RemoteException : Java.Lang.Exception
	{
		public RemoteException () { }
		public RemoteException (string message) : base (message) { }
	}

	public enum BuildVersionCodes { Froyo = 8, IceCreamSandwich = 14, IceCreamSandwichMr1 = 15 }

	public static class Build
	{
		public static class VERSION
		{
			public static BuildVersionCodes SdkInt { get; internal set; } = (BuildVersionCodes) 16;
			public static string Release { get; internal set; } = "4.1";
		}

		public static string Manufacturer { get; internal set; } = "unknown";
		public static string Model { get; internal set; } = "device";
		public static string Product { get; internal set; } = "device";
		public static string Device { get; internal set; } = "device";
		public static string Display { get; internal set; } = "";
	}

	public static class Environment
	{
		public const string MediaMounted = "mounted";
		public const string MediaMountedReadOnly = "mounted_ro";
		internal static string ExternalStoragePath;
		public static Java.IO.File ExternalStorageDirectory => new Java.IO.File (ExternalStoragePath ?? throw new NotImplementedException ("external storage comes from the host"));
		public static string ExternalStorageState { get; internal set; } = MediaMounted;
	}

	public static class Process
	{
		internal static int Pid = System.Environment.ProcessId;
		public static int MyPid () => Pid;
	}

	public sealed class StatFs : Java.Lang.Object
	{
		const int block_size = 4096;
		readonly string path;
		public StatFs (string path) { this.path = path; }
		public int BlockSize => block_size;
		public int AvailableBlocks => (int) Math.Min (int.MaxValue, new System.IO.DriveInfo (path).AvailableFreeSpace / block_size);
	}

	public enum BatteryStatus { Charging = 2 }

	[Flags]
	public enum WakeLockFlags { Partial = 1 }

	public sealed class PowerManager : Java.Lang.Object
	{
		public WakeLock NewWakeLock (WakeLockFlags levelAndFlags, string tag) => new WakeLock ();

		public sealed class WakeLock : Java.Lang.Object
		{
			bool counted = true;
			int count;
			public void SetReferenceCounted (bool value) => counted = value;
			public void Acquire () { count = counted ? count + 1 : 1; }
			public void Release () { if (count > 0) count = counted ? count - 1 : 0; }
			public bool IsHeld => count > 0;
		}
	}
}
