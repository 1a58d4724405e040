/*
 * Handles an available update by opening a marketplace location. Each identifier from the update
 * event is parsed as a URI and sent in a VIEW intent, in order. It stops at the first one whose
 * activity starts without throwing.
 */
using System;
using Android.App;
using Android.Content;

using Hyena;
using Vernacular;
using Selbevio.Net;

namespace Selbevio.Net.Secret
{
    public class AndroidUpdateMonitor : UpdateMonitor
    {
        private const string TAG = "AndroidUpdateMonitor";

        /// <summary>
        /// The field is static, so every instance uses the context passed to the most recently
        /// constructed one.
        /// </summary>
        private static Context context;

        public AndroidUpdateMonitor(Context context) : base(context.ApplicationInfo.PackageName)
        {
            AndroidUpdateMonitor.context = context;
        }

        protected override void InstallLatestVersion(UpdateAvailableEventArgs args) 
        {
            string[] marketplace_identifiers = args.MarketplaceIdentifiers;
            Log.Info(TAG, "InstallLatestVersion: MarketplaceIdentifiers=[{0}], ", marketplace_identifiers);

            if(marketplace_identifiers == null || marketplace_identifiers.Length == 0) {
                Log.Warning(TAG, "InstallLatestVersion: marketplace_identifiers is null or empty");
                return;
            }

            foreach(var marketplace_identifier in marketplace_identifiers) {
                try {
                    Log.Info(TAG, "InstallLatestVersion: starting activity for intent: {0}", marketplace_identifier);
                    var install_intent = new Intent(Intent.ActionView);
                    // NewTask lets the intent start from the stored context even when that context
                    // is not an activity.
                    install_intent.SetFlags(ActivityFlags.NewTask);
                    install_intent.SetData(Android.Net.Uri.Parse(marketplace_identifier));
                    context.StartActivity(install_intent);
                } catch(Exception e) {
                    Log.Error(TAG, e, "Unable to start activity for intent: {0}", marketplace_identifier);
                    // A failure moves on to the next identifier. A success reaches the break, so
                    // at most one activity is started.
                    continue;
                }
                break;
            }
        }
    }
}
