/*
 * Transition styles for screen changes: none, or sliding up.
 */
using Android.OS;

using Selbevio.UI.Presenters;

namespace Selbevio.UI.Android
{
    internal enum TransitionType
    {
        None,
        SlideUp
    }
}
