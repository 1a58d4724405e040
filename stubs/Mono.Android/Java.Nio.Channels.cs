// Stand-in for the Android platform: the Java.Nio.Channels part of the binding (file channels and exclusive file locks).
using System;
using System.IO;

namespace Java.Nio.Channels
{
	public class FileChannel : Java.Lang.Object
	{
		readonly string path;
		internal FileChannel (string path) { this.path = path; }

		public FileLock Lock ()
		{
			FileLock l;
			while ((l = TryLock ()) == null)
				System.Threading.Thread.Sleep (50);
			return l;
		}

		public FileLock TryLock ()
		{
			try {
				return new FileLock (new FileStream (path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None));
			} catch (IOException) {
				return null;
			}
		}

		public void Close () { }
	}

	public class FileLock : Java.Lang.Object
	{
		FileStream stream;
		internal FileLock (FileStream stream) { this.stream = stream; }
		public bool IsValid => stream != null;
		public void Release () { stream?.Dispose (); stream = null; }
	}
}
