/*
 * Hosts PlayerFragment under its own player theme and, unlike the plain fragment activities,
 * changes two base-class flags once it has been created.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Selbevio.Activities
{
    using Fragments;

    [Activity (Label = "@string/now_playing", Theme = PartnerTheme.App.PlayerTheme, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class PlayerActivity : BaseFragmentActivity<PlayerFragment>
    {
        protected override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate (savedInstanceState);
            // Both flags are set only after base.OnCreate has returned, and apply to this activity
            // instance alone.
            IsPlayerMode = true;
            IsFooterEnabled = false;
        }
    }
}
