// Replacement for the Hyena library's main-thread helpers, with the members the app and core call only.
using System;
using System.Threading;

namespace Hyena
{
    public static class ThreadAssist
    {
        static Thread main_thread;
        static Action<Action> dispatcher;

        // Called on the main thread with a way to post work to it (the main looper's handler).
        public static void InitializeMainThread (Action<Action> mainThreadDispatcher)
        {
            main_thread = Thread.CurrentThread;
            dispatcher = mainThreadDispatcher;
        }

        // Runs the action at once on the main thread, else posts it there. Before initialisation
        // (no main thread known) it runs at once.
        public static void ProxyToMain (Action action)
        {
            if (dispatcher == null || main_thread == Thread.CurrentThread) {
                action ();
            } else {
                dispatcher (action);
            }
        }
    }
}
