// Stand-in for the Android platform: the Java.Lang part of the binding (objects, strings, exceptions, threads, runtime, logcat).
using System;
using System.Linq;
using Android.Runtime;

namespace Java.Lang
{
	public class Object : IJavaObject, IDisposable
	{
		static long next_handle;
		/// <summary>
		/// Handles are counted numbers, not JNI references, unlike Xamarin.Android, where each
		/// object has a handle to a Java peer.
		/// </summary>
		public Object () { Handle = (IntPtr) System.Threading.Interlocked.Increment (ref next_handle); }
		public Object (IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }
		public IntPtr Handle { get; private set; }
		public void Dispose () { Dispose (true); GC.SuppressFinalize (this); }
		protected virtual void Dispose (bool disposing) { }
		public static implicit operator Object (int value) => new Integer (value);
		public static implicit operator Object (string value) => value == null ? null : new String (value);
	}

	public interface ICharSequence : IJavaObject
	{
		int Length ();
		string ToString ();
	}

	public sealed class String : Object, ICharSequence
	{
		readonly string value;
		public String (string value) { this.value = value ?? ""; }
		public int Length () => value.Length;
		public override string ToString () => value;
	}

	public sealed class Integer : Object, IConvertible
	{
		readonly int value;
		public Integer (int value) { this.value = value; }
		public override string ToString () => value.ToString ();
		TypeCode IConvertible.GetTypeCode () => TypeCode.Int32;
		bool IConvertible.ToBoolean (IFormatProvider p) => value != 0;
		byte IConvertible.ToByte (IFormatProvider p) => Convert.ToByte (value);
		char IConvertible.ToChar (IFormatProvider p) => Convert.ToChar (value);
		DateTime IConvertible.ToDateTime (IFormatProvider p) => throw new InvalidCastException ();
		decimal IConvertible.ToDecimal (IFormatProvider p) => value;
		double IConvertible.ToDouble (IFormatProvider p) => value;
		short IConvertible.ToInt16 (IFormatProvider p) => Convert.ToInt16 (value);
		int IConvertible.ToInt32 (IFormatProvider p) => value;
		long IConvertible.ToInt64 (IFormatProvider p) => value;
		sbyte IConvertible.ToSByte (IFormatProvider p) => Convert.ToSByte (value);
		float IConvertible.ToSingle (IFormatProvider p) => value;
		string IConvertible.ToString (IFormatProvider p) => value.ToString (p);
		object IConvertible.ToType (Type t, IFormatProvider p) => Convert.ChangeType (value, t, p);
		ushort IConvertible.ToUInt16 (IFormatProvider p) => Convert.ToUInt16 (value);
		uint IConvertible.ToUInt32 (IFormatProvider p) => Convert.ToUInt32 (value);
		ulong IConvertible.ToUInt64 (IFormatProvider p) => Convert.ToUInt64 (value);
	}

	public sealed class Class : Object
	{
		Class (System.Type type) { Type = type; }
		internal System.Type Type { get; }
		/// <summary>
		/// Gives the .NET full type name, unlike Android, which gives the Java class name.
		/// </summary>
		public string Name => Type.FullName;
		public static Class FromType (System.Type type) => new Class (type);
	}

	public class Throwable : System.Exception, IJavaObject
	{
		public Throwable () { }
		public Throwable (string message) : base (message) { }
		public IntPtr Handle => IntPtr.Zero;
		public void Dispose () { }
	}

	public class Exception : Throwable
	{
		public Exception () { }
		public Exception (string message) : base (message) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException () { }
		public RuntimeException (string message) : base (message) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException () { }
		public IllegalStateException (string message) : base (message) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException () { }
		public IllegalArgumentException (string message) : base (message) { }
	}

	public class UnsupportedOperationException : RuntimeException
	{
		public UnsupportedOperationException () { }
		public UnsupportedOperationException (string message) : base (message) { }
	}

	public class SecurityException : RuntimeException
	{
		public SecurityException (string message) : base (message) { }
	}

	public class Thread : Object
	{
		public interface IUncaughtExceptionHandler : IJavaObject
		{
			void UncaughtException (Thread thread, Throwable ex);
		}

		/// <summary>
		/// Only stored; nothing here ever calls it, unlike Java, which calls it when a thread ends
		/// on an uncaught exception.
		/// </summary>
		public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; }
	}

	public class Process : Object
	{
		/// <summary>
		/// Throws unless a subclass overrides it, where Java gives the process's output.
		/// </summary>
		public virtual System.IO.Stream InputStream => throw new NotImplementedException ();
	}

	public sealed class Runtime : Object
	{
		static readonly Runtime runtime = new Runtime ();
		Runtime () { }
		public static Runtime GetRuntime () => runtime;
		public long TotalMemory () => GC.GetTotalMemory (false);
		public long MaxMemory () => GC.GetGCMemoryInfo ().TotalAvailableMemoryBytes;
		/// <summary>
		/// Runs only logcat, which reads this process's own log; any other program throws, where
		/// Android would start it.
		/// </summary>
		public Process Exec (string[] cmdarray) => cmdarray[0] == "logcat" ? new Logcat (cmdarray) : throw new Exception ("Cannot run program \"" + cmdarray[0] + "\"");
	}

	// logcat -d: the lines this process logged, kept by the filter specs after -s (TAG:LEVEL, * for all levels).
	sealed class Logcat : Process
	{
		readonly string text;
		internal Logcat (string[] args)
		{
			var specs = args.SkipWhile (a => a != "-s").Skip (1).SelectMany (a => a.Split (' ', StringSplitOptions.RemoveEmptyEntries)).Select (a => (a + ":V").Split (':')).ToList ();
			lock (Android.Util.Log.Lines)
				text = string.Concat (Android.Util.Log.Lines.Where (l => !args.Contains ("-s") || specs.Any (f => f[0] == l.Tag && (int) l.Priority >= "  VDIWEF".IndexOf (f[1].Replace ("*", "V")[0])))
					.Select (l => l.Line + "\n"));
		}
		public override System.IO.Stream InputStream => new System.IO.MemoryStream (System.Text.Encoding.UTF8.GetBytes (text));
	}
}
