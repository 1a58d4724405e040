// Stand-in for the Android platform: Android.OS (bundles, handlers and messages, binders and parcels, build and device facts).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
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
		/// <summary>
		/// Booleans and other stored types give null here, unlike Android, whose get returns any
		/// stored value.
		/// </summary>
		public Java.Lang.Object Get (string key) => this[key] switch { Java.Lang.Object o => o, string s => s, int i => i, _ => null };
		public string GetString (string key) => this[key] as string;
		public bool GetBoolean (string key) => GetBoolean (key, false);
		public bool GetBoolean (string key, bool defaultValue) => this[key] is bool b ? b : defaultValue;
		public void PutString (string key, string value) => Map[key] = value;
		public void PutBoolean (string key, bool value) => Map[key] = value;
	}

	public class Handler : Java.Lang.Object
	{
		internal static Handler Main => main ??= new Handler (Looper.Main);
		static Handler main;
		readonly Looper looper;
		public Handler () { looper = Looper.MyLooper () ?? Looper.Main; }
		public Handler (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { looper = Looper.MyLooper () ?? Looper.Main; }
		internal Handler (Looper looper) { this.looper = looper; }
		public virtual void HandleMessage (Message msg) { }
		public bool Post (Action action) => PostDelayed (action, 0);
		public bool PostDelayed (Action action, long delayMillis) => Enqueue (new Message { Callback = action }, delayMillis);
		internal bool SendMessage (Message msg) => Enqueue (msg, 0);
		internal void RemoveCallbacks (Action action) => looper.Remove (this, action);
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
			return looper.Enqueue (msg, Looper.Now + Math.Max (0, delayMillis));
		}
	}

	sealed class Looper
	{
		internal static Looper Main;
		[ThreadStatic] static Looper mine;
		readonly List<Message> queue = new List<Message> ();
		bool quit, busy;

		internal Looper (string name) => new System.Threading.Thread (Loop) { IsBackground = true, Name = name }.Start ();
		internal static Looper MyLooper () => mine;
		internal static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();

		internal bool Enqueue (Message m, long when)
		{
			lock (queue) {
				if (quit)
					return false;
				m.When = when;
				queue.Insert (queue.FindLastIndex (x => x.When <= when) + 1, m);
				Monitor.PulseAll (queue);
			}
			return true;
		}

		internal void Remove (Handler h, Action a) { lock (queue) queue.RemoveAll (m => m.Target == h && m.Callback == a); }
		internal bool Idle { get { lock (queue) return quit || !busy && (queue.Count == 0 || queue[0].When > Now + 100); } }
		internal void Quit () { lock (queue) { quit = true; Monitor.PulseAll (queue); } }

		void Loop ()
		{
			mine = this;
			while (true) {
				Message m;
				lock (queue) {
					busy = false;
					while (true) {
						if (quit)
							return;
						long wait = queue.Count == 0 ? -1 : queue[0].When - Now;
						if (wait <= 0 && queue.Count > 0)
							break;
						Monitor.Wait (queue, (int) Math.Min (wait, int.MaxValue));
					}
					m = queue[0];
					queue.RemoveAt (0);
					busy = true;
				}
				try {
					m.Target.DispatchMessage (m);
				} catch (Exception e) {
					Host.Crash (e);
				}
			}
		}

		internal T Invoke<T> (Func<T> f)
		{
			if (mine == this)
				return f ();
			T result = default;
			Exception error = null;
			using var done = new ManualResetEventSlim ();
			if (!new Handler (this).Post (() => { try { result = f (); } catch (Exception e) { error = e; } done.Set (); }))
				throw new InvalidOperationException ("the process has quit");
			done.Wait ();
			if (error != null)
				ExceptionDispatchInfo.Throw (error is TargetInvocationException t ? t.InnerException : error);
			return result;
		}
	}

	// Message times (When) are on this clock.
	public static class SystemClock
	{
		/// <summary>
		/// This is wall-clock Unix time, unlike Android, where it counts the milliseconds since
		/// boot, not counting deep sleep.
		/// </summary>
		public static long UptimeMillis () => Looper.Now;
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
			protected override bool OnTransact (int code, Parcel data, Parcel reply, int flags) => Handler.SendMessage (data.ReadMessage ());
		}

		public Messenger (Handler target) { Binder = new MessengerBinder (target); }
		public Messenger (IBinder target) { Binder = target; }
		public IBinder Binder { get; }
		public void Send (Message message)
		{
			if (Binder is MessengerBinder local) {
				local.Handler.SendMessage (message);
				return;
			}
			var p = Parcel.Obtain ();
			p.WriteMessage (message);
			Binder.Transact (BinderConsts.FirstCallTransaction, p, null, 1);
		}
		public override bool Equals (object obj) => obj is Messenger m && m.Binder == Binder;
		public override int GetHashCode () => Binder.GetHashCode ();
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

	sealed class RemoteBinder : Java.Lang.Object, IBinder
	{
		internal readonly long Id;
		internal RemoteBinder (long id) { Id = id; }
		public IInterface QueryLocalInterface (string descriptor) => null;
		public bool Transact (int code, Parcel data, Parcel reply, int flags)
		{
			var r = Host.Ask ("transact", (IntPtr) Id, code, (data ?? Parcel.Obtain ()).ToWire (), flags) as object[];
			// A vanished peer gives a plain RemoteException here; Android throws its subclass
			// DeadObjectException.
			if (r == null)
				throw new RemoteException ("the process of binder " + Id + " is gone");
			reply?.FromWire (r);
			return true;
		}
	}

	static class Binders
	{
		static readonly Dictionary<long, IBinder> by_id = new Dictionary<long, IBinder> ();
		static readonly Dictionary<IBinder, long> ids = new Dictionary<IBinder, long> (ReferenceEqualityComparer.Instance);
		static int next;
		internal static long IdOf (IBinder b)
		{
			lock (by_id) {
				if (b is RemoteBinder r)
					return r.Id;
				if (!ids.TryGetValue (b, out var id))
					by_id[ids[b] = id = Process.Pid * 1000000L + ++next] = b;
				return id;
			}
		}
		internal static IBinder Get (long id)
		{
			lock (by_id) {
				if (!by_id.TryGetValue (id, out var b))
					by_id[id] = b = new RemoteBinder (id);
				return b;
			}
		}
		internal static object[] Transact (long id, int code, object[] data, int flags)
		{
			var reply = Parcel.Obtain ();
			var p = Parcel.Obtain ();
			p.FromWire (data);
			Get (id).Transact (code, p, reply, flags);
			return reply.ToWire ();
		}
	}

	public sealed class Parcel : Java.Lang.Object
	{
		readonly List<object> values = new List<object> ();
		int position;
		Parcel () { }
		public static Parcel Obtain () => new Parcel ();
		public void Recycle () { values.Clear (); position = 0; }
		internal void Rewind () => position = 0;
		internal object[] ToWire () => values.ConvertAll (Host.ToWire).ToArray ();
		internal void FromWire (object[] wire) { Recycle (); foreach (var v in wire) values.Add (Host.FromWire (v)); }
		object Read () => position < values.Count ? values[position++] : null;
		public void WriteString (string val) => values.Add (val);
		public string ReadString () => Read () as string;
		public void WriteInt (int val) => values.Add (val);
		public int ReadInt () => Read () is int i ? i : 0;
		internal void WriteMessage (Message m) => values.AddRange (new object[] { m.What, m.Arg1, m.Arg2, m.When, m.PeekData (), m.ReplyTo?.Binder });
		internal Message ReadMessage () => new Message {
			What = ReadInt (), Arg1 = ReadInt (), Arg2 = ReadInt (), When = Read () is long w ? w : 0, Data = Read () as Bundle,
			ReplyTo = Read () is IBinder b ? new Messenger (b) : null
		};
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
			// Any nonzero code becomes a RemoteException with the next string, while Android maps
			// codes to their own exception types.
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
			/// <summary>
			/// A fixed SDK level of 16 and release "4.1" unless the host sets them, whereas Android
			/// reports the device's own.
			/// </summary>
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
		/// <summary>
		/// Throws until the host supplies a path, while Android always returns a directory.
		/// </summary>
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
		/// <summary>
		/// A fixed block size of 4096 whatever the drive, unlike Android, which reports the file
		/// system's own block size.
		/// </summary>
		const int block_size = 4096;
		readonly string path;
		public StatFs (string path) { this.path = path; }
		public int BlockSize => block_size;
		public int AvailableBlocks => (int) Math.Min (int.MaxValue, new System.IO.DriveInfo (path).AvailableFreeSpace / block_size);
	}

	public enum BatteryStatus { Charging = 2, Full = 5 }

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
			public void Acquire () => Set (counted ? count + 1 : 1);
			/// <summary>
			/// An extra release is ignored here, whereas Android throws "WakeLock under-locked" for
			/// a reference-counted lock that is not held.
			/// </summary>
			public void Release () { if (count > 0) Set (counted ? count - 1 : 0); }
			void Set (int n)
			{
				if (n > 0 != count > 0)
					Android.Runtime.Host.Ask ("wake lock", n > 0 ? "held" : "released");
				count = n;
			}
			public bool IsHeld => count > 0;
		}
	}
}
