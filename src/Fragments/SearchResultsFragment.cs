/*
 * Shows search results in a list and passes the search request from a bundle to a
 * SearchResultsPresenter. CreatePresenters reads the query and play flag from the fragment
 * arguments once; UpdateQuery reads them again from a new bundle and raises UpdatedQuery instead
 * of rebuilding the presenter. Results arrive through SetResults. The adapter's "more" action is
 * relayed as MoreActivated, and it is subscribed in OnCreateAdapter and removed in
 * OnDestroyAdapter.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.OS;
using Android.Widget;

using Selbevio.Data;
using Selbevio.UI.Android.Adapters;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;

namespace Selbevio.Fragments
{
    public class SearchResultsFragment : BaseListFragment<SearchResultsAdapter, ObjectModel, UI.Android.ListItemView>, ISearchResultsView
    {
        public const string PLAY_ON_LOAD_EXTRA = "play_on_load";
        public event Action<string, bool> UpdatedQuery;
        public event Action<object, Type> MoreActivated;

        protected override void CreatePresenters(Bundle savedInstanceState)
        {
            base.CreatePresenters(savedInstanceState);

            string query = null;
            bool play_from_search = false;
            // Null Arguments leave query null and play_from_search false, and the presenter is
            // still created with those values.
            FetchArguments(Arguments, out query, out play_from_search);

            AddPresenter<SearchResultsPresenter>(() =>
                new SearchResultsPresenter(query, play_from_search, this));
        }

        protected override void OnCreateAdapter(SearchResultsAdapter adapter)
        {
            base.OnCreateAdapter(adapter);
            adapter.MoreActionActivated += adapter_MoreActionActivated;
        }

        protected override void OnDestroyAdapter(SearchResultsAdapter adapter)
        {
            // Unsubscribing before the base teardown keeps a discarded adapter from still calling
            // into this fragment.
            adapter.MoreActionActivated -= adapter_MoreActionActivated;
            base.OnDestroyAdapter(adapter);
        }

        public void SetResults(IList<Type> types, SplitSearchResult result)
        {
            // Every call builds a whole new adapter from the given types and result, with no
            // merging into the previous one.
            Adapter = new SearchResultsAdapter(Activity, types, result);
        }

        void adapter_MoreActionActivated(object sender, Type type)
        {
            var ev = MoreActivated;
            if( ev != null )
            {
                // The adapter's sender is replaced by this fragment, so listeners always get the
                // fragment as the first argument.
                ev(this, type);
            }
        }

        public void UpdateQuery(Android.OS.Bundle arguments)
        {
            string query = null;
            bool play_from_search = false;

            FetchArguments(arguments, out query, out play_from_search);

            var ev = UpdatedQuery;
            if (ev != null)
                ev(query, play_from_search);
        }

        void FetchArguments(Android.OS.Bundle arguments, out string query, out bool playFromSearch)
        {
            playFromSearch = false;
            query = null;

            if (arguments != null)
            {
                playFromSearch = arguments.GetBoolean(PLAY_ON_LOAD_EXTRA, false);
				query = arguments.GetString("query");

				// This is a fallback key for when "query" is missing or empty. For example, a
				// bundle holding only intent_extra_data_key = "jazz" yields query "jazz".
				if (string.IsNullOrEmpty (query)) {
					query = arguments.GetString("intent_extra_data_key");
				}
            }
        }
    }
}
