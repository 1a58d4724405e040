/*
 * Finds, opens and deletes audio files left under a fixed folder on external storage, addressing
 * each by track key and playback-key version. The singleton builds both folder paths once on first
 * use. CanMigrate gates the bulk work: RepoMan deletes files in batches, while CleanUpOldFiles
 * removes the whole tree.
 */
using System;
using System.Linq;
using System.IO;
using Android.OS;
using Hyena;
using Selbevio.Data;
namespace Selbevio.Local {
	// This class is used to access old Selbevio app files which were stored using some
	// external path + secrets. Do not use it for anything else.
	internal class OldAppFileMigrationHelper
	{
	    private const string TAG = "OldAppFileMigrationHelper";
	    /// <summary>
	    /// Lazy in its default mode builds the single instance once, on the first read of Instance,
	    /// even when threads read it at the same time.
	    /// </summary>
	    private static readonly Lazy<OldAppFileMigrationHelper> instance = new Lazy<OldAppFileMigrationHelper>(
	        () => new OldAppFileMigrationHelper());
	    public static OldAppFileMigrationHelper Instance
	    {
	        get { return instance.Value; }
	    }

		private OldAppFileMigrationHelper ()
		{
		    var extDir = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
		    selbevio_path = Path.Combine(extDir, "selbevio");
		    audio_path = Path.Combine(selbevio_path, "audio");
		}

		// path on disk for old Selbevio app
		string selbevio_path;
		string audio_path;

	    string MakeOldTrackPath( ObjectKey trackKey, long playbackKeyVersion )
		{
		    // Drops the first character of the key's string form and appends the version after a
		    // dot. For example, version 3 gives the rest of the key plus ".3" as a file name
		    // inside the audio folder.
		    var shortKey = trackKey.ToString().Substring(1);
		    var file = shortKey + '.' + playbackKeyVersion;

		    return Path.Combine(audio_path, file);
		}
		
		public FileStream GetOldFileForTrack( ObjectKey trackKey, long playbackKeyVersion )
		{
		    var full_path = MakeOldTrackPath(trackKey, playbackKeyVersion);

		    if (!File.Exists(full_path))
		        return null;

		    // Null means there is no file; otherwise the caller gets an open read stream and must
		    // dispose it.
		    return File.OpenRead(full_path);
		}

		public void RemoveOldFileForTrack( ObjectKey trackKey, long playbackKeyVersion )
		{
		    var full_path = MakeOldTrackPath(trackKey, playbackKeyVersion);
		    if (!File.Exists(full_path))
		        return;

		    try {
		        // A failed delete is logged and swallowed, so callers cannot tell it apart from
		        // success.
		        File.Delete(full_path);
		    } catch (Exception e) {
		        Log.Error(TAG, e, "Failure to delete old audio at path ", full_path);
		    }
		}
		
		/// <summary>
		/// Deletes the whole selbevio directory recursively, not just the audio folder, and only
		/// when both directories exist.
		/// </summary>
		public void CleanUpOldFiles()
		{
		    if (!Directory.Exists(selbevio_path) || !Directory.Exists(audio_path))
		        return;
		    
            Log.Warning(TAG, "About to remove old Selbevio app files at path {0}", audio_path);
            try {
                Directory.Delete(selbevio_path, true);
            } catch (Exception e) {
                Log.Error(TAG, e, "Failure to delete old selbevio directory");
            }

            Log.Warning(TAG, "Finished deleting old Selbevio app files");
		}

		public bool CanMigrate()
		{
		    return Directory.Exists (selbevio_path) && Directory.Exists (audio_path);
		}

		public long RepoMan(int kill = 9)
		{
		    long kill_bytes = 0;
		    if (CanMigrate()) {
		        try {
		            var files = Directory.GetFiles(path: audio_path);
		            // An empty audio folder removes the whole tree at once and reports 0 bytes.
		            if (files.Count () == 0) {
		                Directory.Delete(path: selbevio_path, recursive: true);
		                return 0;
		            }
		            int i = 0;
		            foreach (var f in files) {
		                if (File.Exists (f)) {
		                    var file = new FileInfo (f);
		                    kill_bytes += file.Length;
		                    File.Delete (f);
		                    i++;
		                }
		                // The check runs after each file, so with the default kill of 9 the loop
		                // stops after the tenth deletion; paths that vanished before the check are
		                // not counted.
		                if (i > kill) {
		                    return kill_bytes;
		                }
		            }
		            return kill_bytes;
		        } catch (Exception e) {
		            // Any error, even one after some files were already deleted, makes the call
		            // report 0.
		            Log.Error (TAG, e, "Could not repo");
		            return 0;
		        }
		    }
		    return 0;
		}
	}
}
