/*
 * Declares the activity that shows the add-to-playlist fragment, using the generic
 * fragment-activity base with no code of its own.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.UI;


namespace Selbevio.Activities
{
    /// <summary>
    /// Because these configuration changes are listed, the activity is not recreated on rotation or
    /// keyboard changes, and the window pans instead of resizing for the soft keyboard.
    /// </summary>
    [Activity (Label = "@string/add_to_playlist",
               ConfigurationChanges = ConfigChanges.Orientation |
                                      ConfigChanges.KeyboardHidden |
                                      ConfigChanges.Keyboard |
                                      ConfigChanges.ScreenSize |
                                      ConfigChanges.SmallestScreenSize,
               WindowSoftInputMode = SoftInput.AdjustPan)]
    public class AddToPlaylistActivity : BaseFragmentActivity<Fragments.AddToPlaylistFragment>
    {
    }
}
