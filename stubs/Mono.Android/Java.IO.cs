// Stand-in for the Android platform: the Java.IO part of the binding (files).
using System;

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File (string pathname) { AbsolutePath = System.IO.Path.GetFullPath (pathname); }
		public File (File parent, string child) : this (System.IO.Path.Combine (parent.AbsolutePath, child)) { }
		public string AbsolutePath { get; }
		public bool Mkdirs ()
		{
			if (System.IO.Directory.Exists (AbsolutePath))
				return false;
			System.IO.Directory.CreateDirectory (AbsolutePath);
			return true;
		}
		public override string ToString () => AbsolutePath;
	}

	public class RandomAccessFile : Java.Lang.Object
	{
		/// <summary>
		/// Ignores the mode and opens nothing, unlike Java, which opens the file here.
		/// </summary>
		public RandomAccessFile (File file, string mode) { Channel = new Java.Nio.Channels.FileChannel (file.AbsolutePath); }
		public Java.Nio.Channels.FileChannel Channel { get; }
	}
}
