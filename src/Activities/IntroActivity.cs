/*
 * Hosts the intro fragment on a screen without a title bar that opens without sign-in. It handles
 * the listed configuration changes without being recreated, and pans the window to keep the
 * focused input visible.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Selbevio.Fragments;

namespace Selbevio.Activities {
	[Activity (Label = "@string/introduction", Theme = "@style/Theme.NoTitle.Oi", ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize, WindowSoftInputMode = SoftInput.AdjustPan)]
	public class IntroActivity : BaseFragmentActivity<IntroFragment> {
		protected override bool AuthenticationRequired {
			get { return false; }
		}

		protected override bool ShowsTitleBar {
			get { return false; }
		}
	}
}
