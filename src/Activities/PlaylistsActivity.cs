/*
 * Declares an activity that hosts PlaylistsFragment through BaseFragmentActivity; its title comes
 * from a string resource and the listed configuration changes don't restart it.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;

namespace Selbevio.Activities
{
    using Fragments;

    [Activity (Label = "@string/playlists", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class PlaylistsActivity : BaseFragmentActivity<PlaylistsFragment>
    {
    }
}
