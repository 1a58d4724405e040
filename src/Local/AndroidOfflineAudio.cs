/*
 * Adds two steps to the base offline audio download. When OldAppFileMigrationHelper has a file for
 * the track being downloaded, that file is served through the local AudioStreamHttpProxy and the
 * track's Uri is pointed at it. When storage runs low, RepoMan is called to remove files until
 * enough space is free. local_stream holds the migrated file from StartAudioDownload until
 * OnDownloadCompleted or OnDownloadFailed closes it, and the source file is deleted only on
 * success.
 */
using System;
using System.IO;

using Hyena;

using Selbevio.Data;
using Selbevio.Net;
using Selbevio.UI;

namespace Selbevio.Local
{
    internal class AndroidOfflineAudio : OfflineAudio
    {
        private const string TAG = "AndroidAudioStore";

        private Stream local_stream;
        /// <summary>
        /// Free-space threshold in bytes, compared against Storage.FreeSpace.
        /// </summary>
        private static readonly long REMAINING_BYTE_SIZE_OUTOFSPACE = 367001600L;

        public AndroidOfflineAudio()
        {
        }

        protected override void OnFileStoreStateChanged(object sender, EventArgs e)
        {
            // Cleanup runs only while migration is possible, storage is available and this is not
            // the background process; the base handler runs in every case.
            if (OldAppFileMigrationHelper.Instance.CanMigrate() && Storage.IsAvailable && !Session.IsInBackgroundProcess)
            {
                long free_space = Storage.FreeSpace;
                long bytes_removed = 0L;

                if (free_space <= REMAINING_BYTE_SIZE_OUTOFSPACE)
                {
                    Log.Warning(TAG, "Removing old files to free up some space. Only {0} available.", free_space);

                    // The bytes reported by each RepoMan call are added to a running estimate. The
                    // loop stops once the estimate passes the threshold or a call removes nothing.
                    // E.g. with threshold minus 100 free and calls returning 60 then 50, the
                    // estimate reaches threshold minus 40, then threshold plus 10, and the loop
                    // breaks.
                    do
                    {
                        bytes_removed = OldAppFileMigrationHelper.Instance.RepoMan(9);
                        free_space += bytes_removed;

                        if (free_space > REMAINING_BYTE_SIZE_OUTOFSPACE)
                        {
                            break;
                        }
                    } while (bytes_removed > 0L);

                    // The estimate is discarded and the real free space is re-read. Exactly the
                    // threshold counts as enough here, although the same value triggered cleanup
                    // above.
                    free_space = Storage.FreeSpace;

                    if (free_space < REMAINING_BYTE_SIZE_OUTOFSPACE)
                    {
                        Log.Warning(TAG, "Still not enough space after repo-man. Only {0} available.", free_space);
                    }
                    else
                    {
                        Storage.CheckStorageSpace(true);
                    }
                }
            }

            base.OnFileStoreStateChanged(sender, e);
        }

        private void CheckMigrateOldFile()
        {
            // Migration applies only when the track info matches the key currently being
            // downloaded.
            if (DownloadingTrackInfo == null || DownloadingTrackInfo.TrackKey != DownloadingTrackKey)
            {
                Log.Error(TAG, "CheckMigrateOldFile called with incorrect downloading_track_info");
                return;
            }

            FileStream old_file = OldAppFileMigrationHelper.Instance.GetOldFileForTrack(DownloadingTrackInfo.TrackKey, DownloadingTrackInfo.PlaybackKeyVersion);

            if (old_file != null)
            {
                // The proxy is switched to non-chunked sending and started before the stream is
                // registered.
                AudioStreamHttpProxy.Instance.SendChunked = false;
                AudioStreamHttpProxy.Instance.Start();

                // A stream left from an unfinished earlier migration is closed before it is
                // replaced.
                if (local_stream != null)
                {
                    Log.Warning(TAG, "Existing local_stream found during migration. Unexpected.");
                    local_stream.Close();
                }

                local_stream = old_file;
                // The file is registered with the proxy under the track key with its length, and
                // the proxy's Uri replaces the track's Uri.
                Uri uri = AudioStreamHttpProxy.Instance.RegisterStream(DownloadingTrackInfo.TrackKey, old_file, (int)old_file.Length, true);
                DownloadingTrackInfo.TrackUri = uri;
            }
        }

        private void FinishedMigratingOldFile(bool delete)
        {
            // Does nothing unless CheckMigrateOldFile opened a stream. The old file is removed
            // only when delete is true and track info is still present.
            if (local_stream != null)
            {
                local_stream.Close();
                local_stream = null;

                if (delete)
                {
                    if (DownloadingTrackInfo != null)
                    {
                        OldAppFileMigrationHelper.Instance.RemoveOldFileForTrack(DownloadingTrackInfo.TrackKey, DownloadingTrackInfo.PlaybackKeyVersion);
                    }
                    else
                    {
                        Log.Error(TAG, "Could not remove old file, as no track info was found");
                    }
                }
            }
        }

        protected override void StartAudioDownload(int currentRequestSerial)
        {
            // Migration is checked before the base call, so the track Uri is already swapped when
            // the base download starts.
            CheckMigrateOldFile();

            base.StartAudioDownload(currentRequestSerial);
        }

        protected override void OnDownloadCompleted()
        {
            FinishedMigratingOldFile(true);

            base.OnDownloadCompleted();
        }

        protected override void OnDownloadFailed(bool tryAgain)
        {
            // A failed download closes the old file but keeps it on disk.
            FinishedMigratingOldFile(false);

            base.OnDownloadFailed(tryAgain);
        }
    }
}
