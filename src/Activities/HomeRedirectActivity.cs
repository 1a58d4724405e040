/*
 * This activity is registered under an older activity name with a MAIN intent filter. It logs a
 * warning, starts the package's own launch intent and then finishes. ClearTop with SingleTop
 * reuses a running instance of the launch activity and clears the activities above it.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Selbevio.Activities
{
    [Activity (
        Label="Partner Selbevio",
        Icon = "@drawable/theme_oi_launcher_icon",
        Theme = "@style/Theme.SelbevioSplash.Oi",
        Name="com.selbevio.android.ui.HomeActivity")]
    [IntentFilter (new string [] {Intent.ActionMain}, 
                   Categories = new string[] { })]
    public class HomeRedirectActivity : Activity
    {
        private const string TAG = "HomeRedirectActivity";
        protected override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate (savedInstanceState);
            Hyena.Log.Warning (TAG, "Old home activity started. Redirecting to new main");

            Intent launchIntent = this.PackageManager.GetLaunchIntentForPackage (this.ApplicationInfo.PackageName);
            launchIntent.AddFlags(ActivityFlags.ClearTop);
            launchIntent.AddFlags(ActivityFlags.SingleTop);
            StartActivity(launchIntent);
            // Finishing removes this redirect from the back stack, so pressing back does not
            // return to it.
            Finish();
        }
    }
}
