/*
 * Shows recommended albums as list rows with artwork, album name, artist name and a subtitle
 * giving the reason for the recommendation. A second namespace block declares the activity that
 * hosts RecommendationFragment.
 */
using Android.Content;

using Selbevio.Data;
using Selbevio.Data.Models;

namespace Selbevio.UI.Android.Adapters
{
    public class RecommendationsListAdapter : BaseListModelAdapter<RecommendedAlbum, ListItemView>
    {
        public RecommendationsListAdapter (Context context, ListModel<RecommendedAlbum> list)
            : base (context, list)
        {
        }

        protected override ListItemView CreateView (RecommendedAlbum model, global::Android.Views.View.IOnClickListener activated_listener, global::Android.Views.View.IOnClickListener action_activated_listener)
        {
            return new ListItemView (Context, activated_listener, action_activated_listener);
        }


        protected override void PopulateView (RecommendedAlbum recommended_album, ListItemView view)
        {
            string subtitle;
            // A recommendation tied to an artist reads "Similar to" plus that artist's name; all
            // others fall back to the popularity text.
            if (recommended_album.SimilarToArtist != null) {
                subtitle = Vernacular.Catalog.Format (Vernacular.Catalog.GetString ("Similar to {0}", "{0} is an artist name"), recommended_album.SimilarToArtist.ArtistName);
            } else {
                subtitle = Vernacular.Catalog.GetString ("Popular on [product_name]");
            }

            var album = recommended_album.Album;

            view.SetImageUri (album.IconUri);
            view.SetText (album.Name, album.ArtistName, subtitle);
            // The row's source is the inner Album, not the RecommendedAlbum wrapper.
            view.SetSource (album);
        }
    }
}

namespace Selbevio.Activities
{
    using Android.App;
    using Android.Views;
    using Android.Content.PM;

    using Selbevio.Fragments;
    using Android.OS;
    using Android.Database;

    /// <summary>
    /// Activity hosting RecommendationFragment, with the same configuration-change and
    /// soft-keyboard settings as the other fragment activities.
    /// </summary>
    [Activity (Label = "@string/recommendations", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class RecommendationActivity : BaseFragmentActivity<RecommendationFragment>
    {
    }
}
