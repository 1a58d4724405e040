/*
 * Lists recommended albums: a RecommendationsPresenter is created with a user key from the
 * fragment arguments, null when there are none, and the fixed value 10.
 */
using Android.Content;
using Android.OS;

using Vernacular;

using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.Player;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;

namespace Selbevio.Fragments
{
    public class RecommendationFragment : BaseListModelFragment<RecommendationsListAdapter, RecommendedAlbum, ListItemView>,
        IRecommendedView
    {
        protected override void CreatePresenters(Android.OS.Bundle savedInstanceState)
        {
            base.CreatePresenters (savedInstanceState);

            string user_key = Arguments != null
                                ? Arguments.GetString(NavigationManager.EXTRAS_KEY)
                                : null;
            AddPresenter<RecommendationsPresenter> (() => new RecommendationsPresenter (user_key, this, 10));
        }

        /// <summary>
        /// Called by the base fragment with each list model it supplies, and wraps it for display.
        /// </summary>
        protected override RecommendationsListAdapter CreateAdapter (ListModel<RecommendedAlbum> list)
        {
            return new RecommendationsListAdapter (Activity, list);
        }
    }
}
