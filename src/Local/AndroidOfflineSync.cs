/*
 * Ties sync-coordinator state changes to the file migration and uses AndroidOfflineAudio as its
 * audio store. When a sync starts running again after Done and migration is possible, an
 * informational dialog with a single OK button is shown. When the coordinator moves from
 * UltimateDone to Done, leftover old files are cleaned up.
 */
using System.Collections.Generic;

using Hyena;

using Selbevio.Localization;
using Selbevio.UI;

namespace Selbevio.Local
{
    internal class AndroidOfflineSync : OfflineSync
    {
        private const string TAG = "AndroidOfflineStore";

        /// <summary>
        /// Set before the dialog is shown, so it appears at most once per instance.
        /// </summary>
        private bool seen_migration_dialog;

        public AndroidOfflineSync() : base(new AndroidOfflineAudio())
        {
        }

        protected override void OnSyncCoordinatorStateChanged(OfflineSyncCoordinator.SyncState oldstate, OfflineSyncCoordinator.SyncState newstate)
        {
            // Only these two transitions are handled; every other state change is ignored here.
            if (oldstate == OfflineSyncCoordinator.SyncState.Done && newstate == OfflineSyncCoordinator.SyncState.Running)
            {
                if (OldAppFileMigrationHelper.Instance.CanMigrate() && !seen_migration_dialog)
                {
                    seen_migration_dialog = true;

                    string title = Vernacular.Catalog.GetString("Updating Synced Music");
                    string message = Vernacular.Catalog.GetString("The music will not be re-synced, but is being converted to a new format. Text-only information will be re-synced.");

                    var buttons = new Dictionary<DialogButtonType, DialogButtonAttributes>() {
                        { DialogButtonType.First, new DialogButtonAttributes () { Title = SelbevioCatalog.Ok } }
                    };

                    DialogManager.Show(title, message, buttons, true);
                }
            }
            else if (oldstate == OfflineSyncCoordinator.SyncState.UltimateDone && newstate == OfflineSyncCoordinator.SyncState.Done)
            {
                Log.Info(TAG, "Finished syncing.");

                OldAppFileMigrationHelper.Instance.CleanUpOldFiles();
            }
        }
    }
}
