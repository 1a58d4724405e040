/*
 * Drives the home-screen player widget. Each update builds a RemoteViews from the backend's
 * current track and play state and wires its taps to pending intents for the main activity, the
 * player activity and player service commands. The view is then pushed to the given widget ids or,
 * by default, to every installed instance. Artwork is cached in two static fields shared across
 * calls. When the track's icon URI changes, the image is fetched asynchronously and the widget is
 * rebuilt with the bitmap once it arrives, but only if that URI is still current.
 */
using System;
using Android.App;
using Android.Content;
using Android.Appwidget;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;

using Hyena;

using Selbevio.Data;
using Selbevio.Local;
using Selbevio.Services;
using Selbevio.Player.Ipc;

namespace Selbevio.Player
{
    [BroadcastReceiver (Label = "Oi Selbevio")]
    [MetaData ("android.appwidget.provider", Resource = "@xml/theme_oi_player_widget_info")]
    [IntentFilter (new string[] { "android.appwidget.action.APPWIDGET_UPDATE" })]
    public class PlayerWidget : AppWidgetProvider
    {
        private const string TAG = "PlayerWidget";
        
        // These fields hold the URI of the most recently requested artwork and the bitmap loaded
        // for it. The image callback compares against artwork_uri to drop responses for older
        // tracks.
        private static Uri artwork_uri;
        private static Bitmap current_artwork;
        
        public override void OnUpdate(Context context, AppWidgetManager appWidgetManager,
            int[] widgetIds)
        {
            // With no backend here, current_track stays null, so the widget shows the info panel
            // rather than the controls.
            UpdatePlayerWidget(context, player: null, widgetIds);
            
            // Message the activities container to ask for a forced
            // track update (we might be playing different station)
            SelbevioPlayerFrontend.MessageBus.Send(new PlayerWidgetRefreshMessage());
        }
        
        // Always returns true, even when no widget instance exists, because the private overload's
        // result is discarded.
        public static bool UpdatePlayerWidget(Context context,
            SelbevioPlayerBackend player, int [] widgetIds = null)
        {
            var view = CreateWidgetView(context, player);
            UpdatePlayerWidget(context, view, widgetIds);
            return true;
        }
        
        private static bool UpdatePlayerWidget(Context context, RemoteViews view, int [] widgetIds = null)
        {
            var manager = AppWidgetManager.GetInstance(context);
            // When no ids are given, every installed instance of this provider is updated. If none
            // are installed, nothing is sent and the method returns false.
            if (widgetIds == null) {
                widgetIds = manager.GetAppWidgetIds(new ComponentName(context,
                    Java.Lang.Class.FromType(typeof(PlayerWidget))));
            }
            
            if (widgetIds.Length <= 0) {
                return false;
            }

            manager.UpdateAppWidget(widgetIds, view);
            
            return true;
        }
        
        private static RemoteViews CreateWidgetView (Context context, SelbevioPlayerBackend player, Bitmap artwork = null)
        {
            Track current_track = null;
            bool play_state = false;
            
            if (player != null) {
                current_track = player.CurrentTrack;
                play_state = player.IsPlaying;
            }
            
            var view = new RemoteViews(context.PackageName, Resource.Layout.theme_oi_player_widget);

            if (current_track != null) {
                view.SetViewVisibility(Resource.Id.Widget_Info, ViewStates.Gone);
                view.SetViewVisibility(Resource.Id.Widget_Controls, ViewStates.Visible);
                view.SetTextViewText(Resource.Id.TrackTitle, current_track.Name);
                view.SetTextViewText(Resource.Id.ArtistName, current_track.ArtistName);

                // When the URI matches the previous one, the cached bitmap is reused unless the
                // caller passed a new one. A track without an icon that follows a track with one
                // matches neither branch, so no artwork is set.
                if (artwork_uri == current_track.IconUri) {
                    if (artwork == null) {
                        artwork = current_artwork;
                    }
                } else if (current_track.IconUri != null) {
                    // The old bitmap is dropped and the new URI recorded before the request
                    // starts, so a late bitmap for an earlier URI fails the check in the callback.
                    current_artwork = null;
                    artwork_uri = current_track.IconUri;
                    
                    var image_dimension = context.Resources.GetDimensionPixelSize(Resource.Dimension.list_item_icon);
                    
                    Session.Images.Get(current_track.IconUri, image_dimension, image_dimension, (uri, bitmap) => {
                        if (bitmap != null && artwork_uri == uri) {
                            current_artwork = bitmap;
                            // Rebuilding with the bitmap passed in re-enters CreateWidgetView.
                            // Because artwork_uri now matches, no second fetch starts.
                            UpdatePlayerWidget(context, CreateWidgetView(context, player, bitmap));
                        }
                    });
                }
            } else {
                // With no track, the info panel is shown instead of the controls, and tapping it
                // opens the main activity.
                view.SetViewVisibility(Resource.Id.Widget_Info, ViewStates.Visible);
                view.SetViewVisibility(Resource.Id.Widget_Controls, ViewStates.Gone);
            }

            var start_activity_intent = new Intent(context, typeof(Activities.MainActivity));
            start_activity_intent.AddFlags (ActivityFlags.ClearTop | ActivityFlags.NewTask);
            // Both activity pending intents use request code 0, but they target different
            // components, so they do not replace each other.
            var start_activity_action = PendingIntent.GetActivity(context, 0, start_activity_intent, 0);

            view.SetOnClickPendingIntent(Resource.Id.Widget_Info, start_activity_action);

            start_activity_intent = new Intent(context, typeof(Activities.PlayerActivity));
            start_activity_intent.AddFlags (ActivityFlags.ClearTop | ActivityFlags.NewTask);
            start_activity_action = PendingIntent.GetActivity(context, 0, start_activity_intent, 0);
            view.SetOnClickPendingIntent(Resource.Id.WidgetContent, start_activity_action);

            var playPauseCommand = PlayerCommand.PlayPause;
            var imageResource = Resource.Drawable.player_play_button;
            // While playing, the button shows pause and sends Pause. Otherwise it shows play and
            // sends PlayPause.
            if (play_state) {
                playPauseCommand = PlayerCommand.Pause;
                imageResource = Resource.Drawable.player_pause_button;
            }
            
            view.SetImageViewResource(Resource.Id.Widget_PlayPauseButton, imageResource);
            view.SetOnClickPendingIntent(Resource.Id.Widget_PlayPauseButton, 
                PlayerService.CreatePlayerAction(context, playPauseCommand));
            view.SetOnClickPendingIntent(Resource.Id.Widget_SkipNextButton, 
                PlayerService.CreatePlayerAction(context, PlayerCommand.Next));

            // Without a bitmap, the artwork view keeps what the layout defines.
            if (artwork != null) {
                view.SetImageViewBitmap(Resource.Id.Widget_Artwork, artwork);
            }

            return view;
        }
    }
}
