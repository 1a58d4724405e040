using Android.App;
using Android.Content.PM;
using Android.Views;

namespace Selbevio.Activities
{
    using Fragments;

    // The launcher; reachable while signed out.
    [Activity (Label = "@string/selbevio", Icon = PartnerTheme.App.Icon, Theme = PartnerTheme.App.Splash, MainLauncher = true, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class MainActivity : BaseFragmentActivity<SpringboardFragment>
    {
        protected override bool AuthenticationRequired {
            get { return false; }
        }
    }
}
