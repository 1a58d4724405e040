/*
 * Declares an activity that shows a SearchResultListFragment through the generic base. It handles
 * keyboard, orientation and screen-size changes itself instead of being recreated, and pans the
 * window for the soft keyboard.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;

using Selbevio.Fragments;
using Selbevio.UI.Android;

namespace Selbevio.Activities
{
    [Activity(Label = "@string/search_result_list", 
              ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | 
                                 ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize,
              WindowSoftInputMode = SoftInput.AdjustPan)]
    public class SearchResultListActivity : BaseFragmentActivity<SearchResultListFragment>
    {}
}
