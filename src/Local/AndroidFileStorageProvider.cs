/*
 * Exposes a storage root directory, creates it when storage is usable, and reports the free space
 * there. When the root lies under the external storage directory, a broadcast receiver watches
 * media mount, removal, unmount, no-filesystem and eject broadcasts and updates Available
 * accordingly. After a writable mount it runs directory creation again. For any other root,
 * Available keeps whatever value the base class gives it.
 */
using Android.App;
using System;
using System.ComponentModel;
using Android.Content;
using Android.OS;

namespace Selbevio.Local
{
    public class AndroidFileStorageProvider : FileStorageProvider, INotifyPropertyChanged
    {
        const string TAG = "AndroidFileStorageProvider";

        bool is_external;
        Context context;
        string root_path;

        public AndroidFileStorageProvider(Context context, string rootPath)
        {
            this.context = context;
            root_path = rootPath;
            // RootPath returns root_path, so root_path must be assigned before this check.
            this.is_external = RootPath.StartsWith(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath);

            if (is_external)
            {
                // Register receiver for storage changes
                IntentFilter filter = new IntentFilter();
                filter.AddAction(Intent.ActionMediaMounted);
                filter.AddAction(Intent.ActionMediaRemoved);
                filter.AddAction(Intent.ActionMediaNofs);
                filter.AddAction(Intent.ActionMediaUnmounted);
                filter.AddAction(Intent.ActionMediaEject);
                filter.AddDataScheme("file");
                // The receiver holds a reference to this provider and updates it from broadcasts
                // for as long as it stays registered on this context.
                this.context.RegisterReceiver(new Receiver(this), filter);
                base.Available = CanWriteToStorage();
            }

            if (base.Available)
                Initialize();
        }

        public override string RootPath
        {
            get { return this.root_path; }
        }

        void Initialize()
        {
            if (!DirectoryExists(this.root_path))
            {
                CreateDirectory(this.root_path);
            }
        }

        public override long AvailableFreeSpace
        {
            get
            {
                var sf = new StatFs(root_path);
                // Each factor is cast to long before multiplying so large volumes don't overflow
                // int; for example, 1,000,000 blocks of 4096 bytes give 4,096,000,000 bytes.
                var space = (long)sf.AvailableBlocks * (long)sf.BlockSize;
                return space;
            }
        }

        private bool CanWriteToStorage()
        {
            var state = Android.OS.Environment.ExternalStorageState;
            // Returns true only for the fully mounted state. MediaMountedReadOnly and every other
            // state give false.
            if (state != Android.OS.Environment.MediaMounted || state == Android.OS.Environment.MediaMountedReadOnly)
                return false;
            return true;
        }

        class Receiver : BroadcastReceiver
        {
            AndroidFileStorageProvider storage_provider;

            /// <summary>
            /// This constructor leaves storage_provider null, and OnReceive returns early in that
            /// case.
            /// </summary>
            public Receiver(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
                : base(handle, transfer)
            {
            }

            public Receiver(AndroidFileStorageProvider storageProvider)
            {
                this.storage_provider = storageProvider;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                if (storage_provider == null)
                    return;

                if (intent.Action == Intent.ActionMediaMounted)
                {
                    // A mount flagged read-only leaves Available unchanged.
                    if (!intent.GetBooleanExtra("read-only", false))
                    {
                        storage_provider.Available = storage_provider.CanWriteToStorage();
                        storage_provider.Initialize();
                    }
                }
                else if (intent.Action == Intent.ActionMediaRemoved || intent.Action == Intent.ActionMediaUnmounted || intent.Action == Intent.ActionMediaNofs)
                {
                    // An eject broadcast matches neither branch, so it leaves Available as it was.
                    storage_provider.Available = false;
                }
            }
        }
    }
}
