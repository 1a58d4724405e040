/*
 * Holds the app's two file stores and the base class they share. Initialize sets External and
 * Internal; both stay null until it runs. A provider reports its root and free space, and raises
 * PropertyChanged for Available only when the value flips.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace Selbevio
{
	public static class FileStorage
	{
		public static FileStorageProvider External { get; private set; }
		public static FileStorageProvider Internal { get; private set; }

		public static void Initialize (FileStorageProvider external, FileStorageProvider @internal)
		{
			External = external;
			Internal = @internal;
		}
	}

	public abstract class FileStorageProvider : INotifyPropertyChanged
	{
		/// <summary>
		/// Starts true, so a provider counts as available until a subclass sets otherwise.
		/// </summary>
		bool available = true;

		public event PropertyChangedEventHandler PropertyChanged;

		public abstract string RootPath { get; }
		public abstract long AvailableFreeSpace { get; }

		public bool Available {
			get { return available; }
			protected set {
				if (available == value)
					return;
				available = value;
				var handler = PropertyChanged;
				if (handler != null)
					handler (this, new PropertyChangedEventArgs ("Available"));
			}
		}

		/// <summary>
		/// The path is used as given; it is not resolved against RootPath.
		/// </summary>
		public bool DirectoryExists (string path)
		{
			return Directory.Exists (path);
		}

		public void CreateDirectory (string path)
		{
			Directory.CreateDirectory (path);
		}
	}
}
