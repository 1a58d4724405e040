/*
 * Activity hosting OAuthAuthorizationFragment. It is started through either of two implicit intent
 * actions that differ only in spelling, and NoHistory keeps it off the back stack once the user
 * leaves it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Selbevio.Activities
{
    using Fragments;

    [Activity (
        Label = "@string/authorize_app",
        ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize,
        WindowSoftInputMode = SoftInput.AdjustPan,
        NoHistory = true
    )]
    [IntentFilter (new [] {"com.selbevio.android.ui.AUTHORIZE_THIRD_PARTY_APP"}, Categories=new [] {Android.Content.Intent.CategoryDefault})]
    [IntentFilter (new [] {"com.selbevio.android.ui.AUTHORISE_THIRD_PARTY_APP"}, Categories=new [] {Android.Content.Intent.CategoryDefault})]
    public class OAuthAuthorizationActivity : BaseFragmentActivity<OAuthAuthorizationFragment>
    {
        protected override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate (savedInstanceState);
            // This screen runs without the footer that IsFooterEnabled controls in
            // BaseFragmentActivity.
            IsFooterEnabled = false;
        }
    }
}
