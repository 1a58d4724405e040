/*
 * Declares an activity that hosts SyncManagerFragment through BaseFragmentActivity; the listed
 * configuration changes don't recreate it and the soft keyboard pans the window.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;

namespace Selbevio.Activities
{
    using Fragments;

    [Activity (Label = "@string/sync", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class SyncManagerActivity : BaseFragmentActivity<SyncManagerFragment>
    {
    }
}
