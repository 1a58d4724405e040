using Android.App;
using Android.Content.PM;
using Android.Views;

namespace Selbevio.Activities
{
    using Fragments;

    [Activity (Label = "@string/now_playing", Theme = PartnerTheme.App.PlayerTheme, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class PlayerActivity : BaseFragmentActivity<PlayerFragment>
    {
    }
}
