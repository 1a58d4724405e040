/*
 * Turns a requested view interface into an Android activity launch. Navigate looks the type up in
 * CLASS_MAP, builds an intent carrying the item's type and key plus any extras, starts it from the
 * stored context, optionally overrides the transition, then purges the dialog manager's record.
 * ISearchView is handled separately by starting the foreground activity's search, and external
 * URIs are opened with a view intent.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Selbevio.Activities;
using Selbevio.Data;
using Selbevio.UI.Android;
using Selbevio.UI.Views;
using Uri = Android.Net.Uri;

namespace Selbevio.UI.Android
{
    internal class AndroidNavigationManager : NavigationManagerImplementationBase
    {
        /// <summary>
        /// Activities are started from this context; every intent gets NewTask, which Android
        /// requires when the context is not an activity.
        /// </summary>
        private readonly Context context;

        public AndroidNavigationManager (Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// Several interfaces can share one activity, as ISignUpView and IInvalidRegionView both
        /// open SignUpActivity. A type missing from the map makes the indexer throw
        /// KeyNotFoundException, which Navigate logs as a warning.
        /// </summary>
        readonly Dictionary<Type, Type> CLASS_MAP = new Dictionary<Type,Type> ()
        {
            { typeof(IIntroView), typeof(IntroActivity) },
            { typeof(ISignUpView), typeof(SignUpActivity) },
            { typeof(IInvalidRegionView), typeof(SignUpActivity) },
            { typeof(ISignUpRegistrationView), typeof(SignUpRegistrationActivity) },
            { typeof(ISignInView), typeof(SignInActivity) },
            { typeof(ISearchResultsView), typeof(SearchResultsActivity) },
            { typeof(IHeavyRotationView), typeof(HeavyRotationActivity) },
            { typeof(ISourceListView), typeof(SourceActivity) },
            { typeof(IPlayerView), typeof(PlayerActivity) },
            { typeof(ISpringboardView), typeof(SpringboardActivity) },
            { typeof(ICollectionView), typeof (CollectionActivity) },
            { typeof(IPlaylistsView), typeof(PlaylistsActivity) },
            { typeof(IArtistView), typeof(ArtistActivity) },
            { typeof(IAlbumListView), typeof(AlbumListActivity) },
            { typeof(INewReleasesView), typeof(NewReleasesActivity) },
            { typeof(ITopChartsView), typeof(TopChartsActivity) },
            { typeof(IRecommendedView), typeof(RecommendationActivity) },
            { typeof(IHistoryView), typeof(HistoryActivity) },
            { typeof(ISyncManagerView), typeof(SyncManagerActivity) },
            { typeof(ISettingsView), typeof(SettingsActivity) },
            { typeof(IUserView), typeof(UserActivity) },
            { typeof(IUsersView), typeof(UsersActivity) },
            { typeof(IActivityStreamView), typeof(ActivityStreamActivity) },
            { typeof(IQueueView), typeof(QueueActivity) },
            { typeof(IAddToPlaylistView), typeof(AddToPlaylistActivity) },
            { typeof(IOAuthAuthorizationView), typeof(OAuthAuthorizationActivity) },
            { typeof(ISearchResultListView), typeof(SearchResultListActivity) },
            { typeof(IMoreSourcesView), typeof(MoreSourcesActivity) }
        };

        public override void Navigate (Type destination, Selbevio.Data.ObjectModel item, IDictionary<string, string> extras)
        {
            // Search returns early, skipping both the intent and the dialog purge at the end.
            if (destination == typeof(ISearchView)) {
                Application.Instance.ForegroundActivity.OnSearchRequested ();
                return;
            }

            try {
                var intent = new Intent ()
                    .SetClass (context, CLASS_MAP[destination])
                    .AddFlags (ActivityFlags.NewTask);

                var transition_type = TransitionType.None;

                // Only the item's type and key are passed, as strings, under the NavigationManager
                // extra names.
                if (item != null) {
                    intent.PutExtra (NavigationManager.EXTRAS_TYPE, item.Type.ToString ());
                    intent.PutExtra (NavigationManager.EXTRAS_KEY, item.ObjectKey.ToString ());
                }

                if (extras != null) {
                    foreach (var pair in extras) {
                        // A "clear_top" of "true" and a transition type of "slide_up" are consumed
                        // as instructions and not forwarded; every other pair becomes a string
                        // extra. For example, {"clear_top":"true","tab":"2"} adds ClearTop and one
                        // extra, "tab".
                        if (pair.Key == "clear_top" && pair.Value == "true") {
                            intent.AddFlags (ActivityFlags.ClearTop);
                        } else if (pair.Key == NavigationManager.EXTRAS_TRANSITION_TYPE && pair.Value == "slide_up") {
                            transition_type = TransitionType.SlideUp;
                        } else {
                            intent.PutExtra (pair.Key, pair.Value);
                        }
                    }
                }

                context.StartActivity (intent);

                // The override is applied to whatever activity is in the foreground right after
                // StartActivity returns, and skipped if there is none.
                if (transition_type == TransitionType.SlideUp) {
                    var act = Application.Instance.ForegroundActivity;
                    if (act != null) {
                        act.OverridePendingTransition (Selbevio.Resource.Animation.activity_slide_up, Selbevio.Resource.Animation.activity_slide_down);
                    }
                }

            } catch (Exception e) {
                // Failures, including an unmapped destination, are logged as warnings and not
                // rethrown.
                Hyena.Log.Warning ("NavigationManager", e, "Failed to navigate to destination: {0} ({1})", destination, item);
            }

            // Runs after a launch or a logged failure alike.
            DialogManager.Purge ();
        }

        /// <summary>
        /// The .NET Uri is converted through its string form and the system picks a handler; unlike
        /// Navigate, a failure to start is not caught here.
        /// </summary>
        public override void NavigateToExternalUri (System.Uri uri)
        {
            var intent = new Intent (Intent.ActionView, Uri.Parse (uri.ToString ()));
            intent.AddFlags (ActivityFlags.NewTask);
            context.StartActivity (intent);
        }
    }
}
