/*
 * Receives the system search action, with search settings from the named XML resource, and shows
 * results in SearchResultsFragment. Being single-top, a new search while it is already on top
 * arrives through OnNewIntent instead of creating a second instance, and is handed to the existing
 * fragment.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;

namespace Selbevio.Activities
{
    using Fragments;

    [Activity (Label = "@string/menuitem_search", Name = "selbevio.activities.SearchResultsActivity", LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize, WindowSoftInputMode = SoftInput.AdjustPan)]
    [IntentFilter (new [] { "android.intent.action.SEARCH" }, Categories = new [] { Intent.CategoryDefault })]
    [MetaData ("android.app.searchable", Resource = "@xml/theme_oi_search_info")]
    public class SearchResultsActivity : BaseFragmentActivity<SearchResultsFragment>
    {
        protected override void OnNewIntent (Intent intent)
        {
            base.OnNewIntent (intent);
            var fragment = SupportFragmentManager.FindFragmentById (Resource.Id.fragment_container) as SearchResultsFragment;
            // If the container is empty or holds a fragment of another type, the new query's
            // extras are dropped and the shown results stay as they were.
            if (fragment != null)
                fragment.UpdateQuery (intent.Extras);
        }
    }
}
