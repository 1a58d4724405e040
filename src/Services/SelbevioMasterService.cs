/*
 * Exposes an exported, bindable service that third-party apps reach through an AIDL-style stub,
 * and hosts internal plugin services. OnCreate sets a static instance, creates the binder and the
 * plugin list, and subscribes to session status changes. Start commands, session changes,
 * foreground changes and destruction are each forwarded to every registered plugin. The binder
 * answers queries about the signed-in user, broadcasts when a session attaches, and can obtain a
 * playback token through OAuth 1.0a.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;

using Selbevio.Net;
using Selbevio.Net.Secret;
using com.selbevio.android.api.services;

namespace Selbevio.Services
{
    [Service (Exported=true)]
    [IntentFilter (new String [] {"com.selbevio.android.api.services.ISelbevioService"})]
    public class SelbevioMasterService : Service
    {
        private const string TAG = "SelbevioMasterService";
        private const string USER_SIGNED_IN_BROADCAST = "com.selbevio.android.intent.broadcast.UserSignedIn";
        // Set in OnCreate and cleared in OnDestroy, so Instance is null whenever the service is
        // not running.
        static SelbevioMasterService instance;
        SelbevioApiBinder api_binder;
        List<ISelbevioPluginService> plugins;

        public static SelbevioMasterService Instance {
            get { return instance; }
        }

        // Duplicate registrations are ignored, so each plugin receives each callback once.
        public void RegisterPluginService (ISelbevioPluginService plugin) {
            if (!plugins.Contains (plugin)) {
                plugins.Add (plugin);
            }
        }

        public void UnregisterPluginService (ISelbevioPluginService plugin) {
            if (plugins.Contains (plugin)) {
                plugins.Remove (plugin);
            }
        }

        private void OnSessionStatusChanged (object sender, SessionStatusArgs args) {
            foreach (var plugin in plugins) {
                plugin.OnSessionStatusChanged (sender, args);
            }
        }

        public override void OnCreate ()
        {
            base.OnCreate ();
            instance = this;
            api_binder = new SelbevioApiBinder (this);
            // A new delegate instance is created here and again in OnDestroy; delegates with the
            // same target and method are equal, so the removal works.
            Session.SessionStatusChanged += new EventHandler<SessionStatusArgs>(OnSessionStatusChanged);

            // Initialize plugins
            plugins = new List<ISelbevioPluginService> {
                new SyncService (this)
            };
        }

        public override IBinder OnBind (Intent intent)
        {
            return api_binder;
        }

        // Every start intent, including a null intent after a sticky restart, goes to each plugin
        // together with its startId.
        public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
        {
            foreach (var plugin in plugins) {
                plugin.HandleCommand (intent, startId);
            }

            return StartCommandResult.StickyCompatibility;
        }

        public override void OnDestroy ()
        {
            instance = null;
            Session.SessionStatusChanged -= new EventHandler<SessionStatusArgs>(OnSessionStatusChanged);
            api_binder.Dispose ();

            foreach (var plugin in plugins) {
                plugin.OnDestroy ();
            }
        }

        public void EnableForeground (int notificationId, Notification notification)
        {
            StartForeground (notificationId, notification);
        }

        // The notification id is not used; StopForeground removes whichever foreground
        // notification is current.
        public void DisableForeground (int notificationId)
        {
            StopForeground (true);
        }

        public void OnForegroundStateChanged (bool foreground)
        {
            foreach (var plugin in plugins) {
                plugin.OnForegroundStateChanged (foreground);
            }
        }

        // Implements the exported API. It has its own session subscription, separate from the
        // service's, and removes it in Dispose.
        class SelbevioApiBinder : ISelbevioServiceStub {
            private Context context;

            public SelbevioApiBinder (Context context) {
                this.context = context;
                Session.SessionStatusChanged += new EventHandler<SessionStatusArgs>(OnSessionStatusChanged);
            }

            protected override void Dispose (bool disposing) {
                Session.SessionStatusChanged -= new EventHandler<SessionStatusArgs>(OnSessionStatusChanged);
                base.Dispose (disposing);
            }

            private void OnSessionStatusChanged (object sender, SessionStatusArgs args) {
                if (args.NewStatus == SessionStatus.SessionAttached) {
                    context.SendBroadcast (new Intent(USER_SIGNED_IN_BROADCAST));
                }
            }

            /// <summary>
            /// Blocks the calling thread through two asynchronous steps: signing in with the stored
            /// session credentials under the given app key and secret, then requesting the token.
            /// The success flag of the first step is ignored; IsAuthorized decides whether to
            /// continue. It returns null when authorization fails or any exception is thrown.
            /// </summary>
            public override string GetPlaybackToken (string appKey, string appSecret) {
                string playbackToken = null;
                try {
                    Hyena.Net.OAuth.OAuth1aCredentials creds = new Hyena.Net.OAuth.OAuth1aCredentials
                        {
                            ClientId = appKey,
                            ClientSecret = appSecret
                        };

                    SelbevioOAuth1Service service = new SelbevioOAuth1Service
                        {
                            Credentials = creds
                        };

                    var signal = new ManualResetEvent (false);
                    service.Authenticate (Session.Email, Session.Password, delegate (bool success) {
                        signal.Set();
                    });
                    signal.WaitOne ();

                    if (service.Credentials.IsAuthorized) {
                        // The event is reset so that the second WaitOne waits for the token
                        // callback rather than returning at once.
                        signal.Reset ();
                        service.GetPlaybackToken (delegate(SelbevioResult<string> response){
                            playbackToken = response.Result;
                            signal.Set ();
                        });
                        signal.WaitOne ();
                    }
                } catch (Exception e) {
                    Hyena.Log.Error (TAG, e, "Exception when trying to do OAuth1");
                }

                return playbackToken;
            }

            public override string GetUsername () {
                string username = null;
                if (Session.CurrentUser != null) {
                    username = Session.CurrentUser.Username;
                }
                return username;
            }

            /// <summary>
            /// Maps the user's subscription to an integer: -1 means no user, 0 None, 2 Uds, and 3
            /// either tier. A trial overrides this with 1; for example, a Tier20 user in trial gets
            /// 1. Any other subscription type stays -1.
            /// </summary>
            public override int GetUserSubscriptionType () {
                int subscriptionType = -1;
                if (Session.CurrentUser != null) {

                    switch (Session.CurrentUser.SubscriptionType) {
                        case Selbevio.Data.SubscriptionType.None:
                            subscriptionType = 0;
                            break;
                        case Selbevio.Data.SubscriptionType.Uds:
                            subscriptionType = 2;
                            break;
                        case Selbevio.Data.SubscriptionType.Tier10:
                        case Selbevio.Data.SubscriptionType.Tier20:
                            subscriptionType = 3;
                            break;
                    }
                    if (Session.CurrentUser.IsInTrial) {
                        subscriptionType = 1;
                    }
                }
                return subscriptionType;
            }
        }
    }
}
