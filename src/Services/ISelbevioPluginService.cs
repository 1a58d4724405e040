/*
 * Contract for a plugin hosted by a service: it receives each start command with its start id,
 * destruction, foreground changes and session status events.
 */
using Android.Content;
using Android.OS;

using com.selbevio.android.api.services;

using Selbevio.Net;
using Selbevio.Net.Secret;
using Selbevio.UI;

namespace Selbevio.Services
{
    public interface ISelbevioPluginService
    {
        void HandleCommand(Intent intent, int startId);
        void OnDestroy();
        void OnForegroundStateChanged(bool isForeground);
        void OnSessionStatusChanged(object sender, SessionStatusArgs eventArgs);
    }
}
