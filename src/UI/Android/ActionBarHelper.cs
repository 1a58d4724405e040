/*
 * Sets up an activity's title area and keeps its header mode in step with player state and session
 * connectivity. The constructor requests window features, so it has to run before the activity
 * sets its content. It chooses no title, a native action bar wrapped in ActionBarProxy on API 11
 * and later, or a custom title whose HeaderView is attached later by InstallCustomTitleIfNeeded.
 * It also subscribes to session connection changes, so Dispose is needed to unsubscribe and
 * release the header.
 */
using System;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;

using Hyena;

using Selbevio.UI.Android.Compat;
using Selbevio.UI.Views;

namespace Selbevio.UI.Android
{
    public class ActionBarHelper : IDisposable
    {
        private const string TAG = "ActionBarHelper";
        private IHeaderView current_header;
        private bool is_player_mode = false;
        
        public ActionBarHelper(Activity activity, bool showTitle = true)
        {
            if (!showTitle) {
                activity.RequestWindowFeature (WindowFeatures.NoTitle);
            } else if (SupportsActionBar) {
                activity.RequestWindowFeature (WindowFeatures.ActionBar);
                try {
                    // If reading the action bar throws IllegalStateException, the exception is
                    // logged and no header is set.
                    if (activity.ActionBar != null) {
                        CurrentHeader = new ActionBarProxy (activity);
                        UpdateHeaderMode ();
                    }
                } catch (Java.Lang.IllegalStateException e) {
                    Hyena.Log.Info (TAG, e, "Grabbing the action bar failed...");
                }
            } else {
                activity.RequestWindowFeature (WindowFeatures.CustomTitle);
            }
            
            Session.ConnectionStatusChanged += OnConnectionStatusChanged;
        }
        
        public static bool SupportsActionBar {
            // The native action bar exists from API level 11.
            get { return (int)Build.VERSION.SdkInt >= 11; }
        }

        public IHeaderView CurrentHeader {
            get { return current_header; }
            
            // Every assignment re-applies the mode, so a new header starts in the correct state.
            // Assigning null leaves nothing to update.
            private set {
                current_header = value;
                UpdateHeaderMode ();
            }
        }

        /// <summary>
        /// Player mode takes precedence over connectivity, and setting it re-applies the mode at
        /// once.
        /// </summary>
        public bool IsPlayerMode {
            get { return is_player_mode; } 
            
            set {
                is_player_mode = value;
                UpdateHeaderMode ();
            }
        }

        public void Dispose ()
        {
            Session.ConnectionStatusChanged -= OnConnectionStatusChanged;
            CurrentHeader = null;
        }

        public void SetCurrentMenu (IMenu menu)
        {
            // Only the action bar header uses a menu. Other headers ignore it.
            if (CurrentHeader is ActionBarProxy) {
                (CurrentHeader as ActionBarProxy).Menu = menu;
            }
        }

        public void InstallCustomTitleIfNeeded (Activity activity)
        {
            // Does nothing once a header exists, for example when the action bar proxy was created
            // in the constructor.
            if (CurrentHeader != null) {
                return;
            }
        
            // Setting the custom title feature to this layout inflates title_header_view into the
            // title area, after which the HeaderView can be found by its id.
            activity.Window.SetFeatureInt (WindowFeatures.CustomTitle,
                Resource.Layout.title_header_view);
            CurrentHeader = activity.FindViewById<HeaderView> (Resource.Id.header);
            UpdateHeaderMode();
        }

        #region Session event handlers

        private void OnConnectionStatusChanged (object sender, EventArgs args)
        {
            // In player mode, connectivity does not affect the header, so the change is ignored.
            if (IsPlayerMode) {
                return;
            }
        
            UpdateHeaderMode ();
        }

        #endregion

        #region Helpers

        private void UpdateHeaderMode ()
        {   
            // A null header, or one that does not implement IAndroidHeaderView, is left untouched.
            var header = CurrentHeader as IAndroidHeaderView;
            if (header == null) {
                return;
            }

            HeaderViewMode mode;
            if (IsPlayerMode) {
                mode = HeaderViewMode.Player;
            } else if (Session.IsSelbevioServiceAccessible && Session.IsAuthenticated) {
                mode = HeaderViewMode.Online;
            } else {
                mode = HeaderViewMode.Offline;
            }

            header.HeaderMode = mode;
        }

        public static string GetScopeTitle(ScopeAction action)
        {
            // Maps each scope to its localized label. Actions not listed here, including Unset,
            // return null.
            switch (action) {
                case ScopeAction.TopCharts:
                    return Vernacular.Catalog.GetString("Top Charts");
                case (ScopeAction.ByAll):
                    return Vernacular.Catalog.GetString("All Songs");
                case (ScopeAction.ByAllPlaylists):
                    return Vernacular.Catalog.GetString("All Playlists");
                case ScopeAction.ByUnion:
                    return Vernacular.Catalog.GetString("Synced Only");
                case ScopeAction.ByMe:
                    return Vernacular.Catalog.GetString("You");
                case ScopeAction.ByNetwork:
                    return Vernacular.Catalog.GetString("Your Network");
                case ScopeAction.ByEverybody:
                    return Vernacular.Catalog.GetString("Everyone");
                case ScopeAction.ByThisWeek:
                    return Vernacular.Catalog.GetString("This Week");
                case ScopeAction.ByLastWeek:
                    return Vernacular.Catalog.GetString("Last Week");
                case ScopeAction.By2WeeksAgo:
                    return Vernacular.Catalog.GetString("Two Weeks Ago");
                case (ScopeAction.ByAlbum):
                    return Vernacular.Catalog.GetString("Albums");
                case (ScopeAction.ByArtist):
                    return Vernacular.Catalog.GetString("Artists");
                case (ScopeAction.ByTrack):
                    return Vernacular.Catalog.GetString("Songs");
                case (ScopeAction.ByPlaylist):
                    return Vernacular.Catalog.GetString("Playlists");
            }

            return null;
        }
        
        #endregion
    }
}
