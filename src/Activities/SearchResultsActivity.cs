using Android.App;
using Android.Content.PM;
using Android.Views;

namespace Selbevio.Activities
{
    using Fragments;

    [Activity (Label = "@string/menuitem_search", Name = "selbevio.activities.SearchResultsActivity", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class SearchResultsActivity : BaseFragmentActivity<SearchResultsFragment>
    {
    }
}
