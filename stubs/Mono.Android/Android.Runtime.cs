// Stand-in for the Android platform: the Android.Runtime part of the binding (Java object handles, casts, registration).
using System;

namespace Android.Runtime
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }


	public static class Extensions
	{
		public static TResult JavaCast<TResult> (this IJavaObject instance) where TResult : class, IJavaObject
		{
			if (instance == null)
				return null;
			return instance as TResult ?? throw new InvalidCastException (instance.GetType () + " is not " + typeof (TResult));
		}
	}
}
