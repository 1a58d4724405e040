/*
 * Activity hosting ArtistFragment; the listed configuration changes do not restart it, and the
 * soft keyboard pans the window instead of resizing it.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;

namespace Selbevio.Activities
{
    using Fragments;

    [Activity (Label = "@string/artist_details", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class ArtistActivity : BaseFragmentActivity<ArtistFragment>
    {
    }
}
