/*
 * Shows a play sequence as a list: the presenter is built with a user key read from the fragment
 * arguments, null when none were given, and the base list fragment asks CreateAdapter for a
 * PlaySequenceListAdapter over its model.
 */
using Android.Content;
using Android.OS;

using Vernacular;

using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;

using ContextMenu = Android.Support.V4.View.ActionProvider;

namespace Selbevio.Fragments
{
    public class QueueFragment : BaseListModelFragment<PlaySequenceListAdapter, ObjectModel, ListItemView>, IQueueView
    {
        protected override void CreatePresenters(Android.OS.Bundle savedInstanceState)
        {
            base.CreatePresenters(savedInstanceState);

            // The lambda passed to AddPresenter captures this key.
            string user_key = Arguments != null
                                ? Arguments.GetString(NavigationManager.EXTRAS_KEY)
                                : null;
            
            AddPresenter<QueuePresenter> (() => new QueuePresenter(user_key, this));
        }
        
        protected override PlaySequenceListAdapter CreateAdapter(ListModel<ObjectModel> list)
        {
            return new PlaySequenceListAdapter (Activity, list);
        }
    }
}
