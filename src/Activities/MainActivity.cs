/*
 * Entry activity with no content of its own: it sends the user to one of two screens, chosen by
 * whether the session is authenticated, and then closes itself.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Selbevio.UI;
using Selbevio.UI.Views;

namespace Selbevio.Activities
{
    // The launcher: a signed-in user goes to the springboard, anyone else to the intro screen.
    [Activity (Label = "@string/selbevio", Icon = PartnerTheme.App.Icon, Theme = PartnerTheme.App.Splash, MainLauncher = true, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class MainActivity : Activity
    {
        protected override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate (savedInstanceState);
            NavigationManager.Navigate (Session.IsAuthenticated ? typeof (ISpringboardView) : typeof (IIntroView));
            // Finishing right after navigating removes this launcher activity, so Back from the
            // chosen screen does not return to an empty window.
            Finish ();
        }
    }
}
