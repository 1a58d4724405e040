/*
 * Works out at construction whether the code is running in the package's ":remote" process, names
 * the process "PlayerService" or "Foreground" from that, and logs the memory budget. The budget is
 * read live from the activity manager's memory info and the app's memory class on each access. The
 * MemoryInfo and MemoryClass properties give callers the same two raw sources.
 */
using System;
using System.Linq;
using System.IO;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Security.Cryptography;

using Android.Content;
using Android.OS;
using Android.Text.Format;
using Android.Provider;
using Android.Net.Wifi;
using Android.Runtime;
using Android.Telephony;
using Android.Database;

using Selbevio.Util;

namespace Selbevio
{
    class AndroidApplicationProcess : ApplicationProcess
    {
        const string TAG = "AndroidApplicationProcess";

        Android.App.ActivityManager activity_manager;

        public AndroidApplicationProcess (Application application)
        {
            activity_manager = application.GetSystemService (Context.ActivityService) as Android.App.ActivityManager;

            var player_process_name = application.PackageName + ":remote";
            var current_process_id = Android.OS.Process.MyPid ();

            // The query yields true only when a running process entry has both the current pid and
            // the ":remote" name; FirstOrDefault turns no match into false.
            var running_process_names = (from pi in activity_manager.RunningAppProcesses
                where pi.Pid == current_process_id && pi.ProcessName == player_process_name
                select true).FirstOrDefault ();

            IsPlayerService = running_process_names;

            // The name is fixed once here and never recomputed, so it reflects the process role at
            // startup.
            process_name = IsPlayerService ? "PlayerService" : "Foreground";

            Hyena.Log.Info (TAG, "{0} started; MemoryUsageLimit = {1} MB; MemoryClass = {2} MB",
                ProcessName, MemoryUsageLimit / 1024 / 1024, activity_manager.MemoryClass);
        }

        public bool IsPlayerService  { get; private set; }

        string process_name;
        public override string ProcessName {
            get { return process_name; }
        }

        /// <summary>
        /// Returns half of the smaller of the available system memory and the memory class in
        /// bytes; for example a 64 MB class gives 67,108,864 bytes, and with 200 MB available the
        /// limit is 32 MB.
        /// </summary>
        public override long MemoryUsageLimit {
            get {
                var info = new Android.App.ActivityManager.MemoryInfo ();
                activity_manager.GetMemoryInfo (info);

                var avail = info.AvailMem;
                // Convert to bytes
                var max = activity_manager.MemoryClass * 1024 * 1024;

                // use half of the minimum of available memory and the memory class
                return Math.Min (avail, max) / 2;
            }
        }

        public override long CurrentMemoryUsage {
            get {
                return 0;
            }
        }

        public override long DeviceTotalMemory {
            get {
                return 0;
            }
        }

        protected override Stream OpenLogStream ()
        {
            return null;
        }

        public Android.App.ActivityManager.MemoryInfo MemoryInfo {
            get {
                // A fresh MemoryInfo is filled on every read, so each access is a new snapshot
                // rather than a cached one.
                var info = new Android.App.ActivityManager.MemoryInfo ();
                activity_manager.GetMemoryInfo (info);

                return info;
            }
        }

        public int MemoryClass {
            get {
                return activity_manager.MemoryClass;
            }
        }
    }
}
