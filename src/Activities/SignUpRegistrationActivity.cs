/*
 * Hosts the registration fragment without requiring sign-in. It is also registered to open
 * browsable http links whose path starts with /signup, carrying the link's confirmation code to
 * the fragment.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Selbevio.Fragments;
using Selbevio.UI;

namespace Selbevio.Activities {
	[Activity (Label = "@string/registration", ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize)]
	[IntentFilter (new [] { Intent.ActionView }, Categories = new [] { Intent.CategoryDefault, "android.intent.category.BROWSABLE" }, DataScheme = "http", DataPathPrefix = "/signup")]
	public class SignUpRegistrationActivity : BaseFragmentActivity<SignUpRegistrationFragment> {
		protected override void OnCreate (Bundle savedInstanceState)
		{
			// When the activity is started from such a link, the link's code query parameter is
			// copied into the intent extras before base.OnCreate runs, so the fragment created
			// there can read it. A link without a code parameter stores null.
			if (Intent.Data != null)
				Intent.PutExtra (NavigationManager.EXTRAS_SIGNUP_CONFIRMATION_CODE, Intent.Data.GetQueryParameter ("code"));
			base.OnCreate (savedInstanceState);
		}

		protected override bool AuthenticationRequired {
			get { return false; }
		}
	}
}
