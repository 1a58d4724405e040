/*
 * Declares an activity that shows a MoreSourcesFragment through the generic base. It handles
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
    [Activity(Label = "@string/artist_details", 
              ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | 
                                 ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize,
              WindowSoftInputMode = SoftInput.AdjustPan)]
    public class MoreSourcesActivity : BaseFragmentActivity<MoreSourcesFragment>
    {}
}
