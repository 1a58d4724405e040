/*
 * Provides a cross-process mutex backed by a lock on a file named after the mutex, in the app's
 * files/mutexes directory. Lock blocks until the file lock is held, TryLock returns at once, and
 * Release frees the lock and closes its channel. A monitor serializes these calls within the
 * process, and each instance holds at most one lock at a time.
 */
using System;
using Android.Content;
using Java.IO;
using Java.Nio.Channels;

namespace Selbevio.Util
{
    class ProcessMutex
    {
        private const string TAG = "ProcessMutex";

        private readonly object monitor = new object ();

        private readonly File parent;
        private readonly string name;

        private FileChannel channel;
        private FileLock current_lock;

        public ProcessMutex (Context context, string name)
        {
            this.name = name;
            parent = new File (context.FilesDir, "mutexes");
            // Mkdirs creates any missing directories and has no effect when they already exist.
            parent.Mkdirs ();
        }

        public void Lock ()
        {
            lock (monitor) {
                // The mutex is not reentrant: locking twice on one instance throws instead of
                // waiting on itself.
                if (current_lock != null)
                    throw new InvalidOperationException ("A file lock is already present");

                channel = new RandomAccessFile (new File (parent, name), "rw").Channel;
                // Blocks until no other process holds the file lock, and does so while holding the
                // monitor. If locking fails, the channel is closed so no file handle leaks.
                try {
                    current_lock = channel.Lock ();
                } catch {
                    channel.Close ();
                    channel = null;
                    throw;
                }
            }
        }

        public bool TryLock ()
        {
            lock (monitor) {
                if (current_lock != null)
                    return false;

                channel = new RandomAccessFile (new File (parent, name), "rw").Channel;
                try {
                    // TryLock returns null when another process holds the lock. In that case the
                    // channel is closed below so no handle stays open.
                    current_lock = channel.TryLock ();
                } catch {
                    channel.Close ();
                    channel = null;
                    throw;
                }
                if (current_lock == null) {
                    channel.Close ();
                    channel = null;
                }

                return current_lock != null;
            }
        }

        public void Release ()
        {
            lock (monitor) {
                if (current_lock == null)
                    throw new InvalidOperationException ("A file lock is not present");

                // The lock is released before its channel is closed, and both fields are cleared
                // so the instance can lock again.
                current_lock.Release ();
                current_lock = null;

                channel.Close ();
                channel = null;
            }
        }

        public bool IsValid {
            get {
                lock(monitor) {
                    // Reports false after Release, and also when the lock has become invalid while
                    // the field is still set.
                    return current_lock != null && current_lock.IsValid;
                }
            }
        }
    }
}
