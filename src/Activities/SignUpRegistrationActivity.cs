using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Selbevio.Fragments;

namespace Selbevio.Activities {
	[Activity (Label = "@string/registration", ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize)]
	public class SignUpRegistrationActivity : BaseFragmentActivity<SignUpRegistrationFragment> {
		protected override bool AuthenticationRequired {
			get { return false; }
		}
	}
}
