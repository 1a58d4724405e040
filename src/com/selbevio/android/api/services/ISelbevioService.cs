/*
 * Bound-service interface returning a playback token for an app key and secret, plus subscription
 * type and username.
 */
using System;

using Android.OS;
using Android.Runtime;

namespace com.selbevio.android.api.services
{
    public interface ISelbevioService : IDisposable, IJavaObject, IInterface
    {
        string GetPlaybackToken(string appKey, string appSecret);
        int GetUserSubscriptionType();
        string GetUsername();
    }
}
