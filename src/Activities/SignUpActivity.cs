/*
 * Hosts the sign-up fragment and opts out of the authentication requirement, so it can open before
 * anyone signs in. The listed configuration changes do not restart it.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Selbevio.Fragments;

namespace Selbevio.Activities {
	[Activity (Label = "@string/sign_up", ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize)]
	public class SignUpActivity : BaseFragmentActivity<SignUpFragment> {
		protected override bool AuthenticationRequired {
			get { return false; }
		}
	}
}
