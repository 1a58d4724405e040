// Replacement for the Hyena library's delayed-call helper, with the members the app and core call only.
using System;
using System.Threading.Tasks;

namespace Hyena
{
    public static class Future
    {
        // Runs the action once after the delay, on a pool thread or through the dispatcher given.
        public static void ScheduleOnce (TimeSpan delay, Action action, Action<Action> dispatcher = null)
        {
            Task.Delay (delay).ContinueWith (t => {
                try {
                    if (dispatcher == null) {
                        action ();
                    } else {
                        dispatcher (action);
                    }
                } catch (Exception e) {
                    Log.Error ("Future", e, "Scheduled action failed");
                }
            });
        }
    }
}
