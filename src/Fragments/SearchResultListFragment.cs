/*
 * Shows one kind of search result: the result type and query are read from the fragment arguments,
 * both null when there are none, and passed with the value 10 to the presenter. The type is also
 * kept in a field because CreateAdapter hands it to each SearchResultListAdapter it builds.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.Content;
using Android.OS;

using Hyena;

using Vernacular;

using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.Player;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;
using Selbevio.Util;

using Action = System.Action;
using List = System.Collections.IList;

namespace Selbevio.Fragments
{
    public class SearchResultListFragment: BaseListModelFragment<SearchResultListAdapter, ObjectModel, ListItemView>, ISearchResultListView
    {
        string type;
        
        protected override void CreatePresenters (Android.OS.Bundle savedInstanceState)
        {
            base.CreatePresenters (savedInstanceState);

            // The chained assignment resets both to null, so a type from an earlier call can't
            // carry over when Arguments is null.
            string query = type = null;
            if (Arguments != null) {
                type = Arguments.GetString (NavigationManager.EXTRAS_TYPE);
                query = Arguments.GetString (NavigationManager.EXTRAS_QUERY);
            }
            
            AddPresenter<SearchResultListPresenter> (() => new SearchResultListPresenter (this, type, query, 10));
        }

        protected override SearchResultListAdapter CreateAdapter (ListModel<ObjectModel> list)
        {
            return new SearchResultListAdapter(Activity, list, type);
        }
    }
}
