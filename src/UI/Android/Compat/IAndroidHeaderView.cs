/*
 * Header view whose display can be switched between offline, online and player modes.
 */
using Selbevio.UI.Views;

namespace Selbevio.UI.Android.Compat
{
    public enum HeaderViewMode
    {
        Offline,
        Online,
        Player
    }

    public interface IAndroidHeaderView : IHeaderView
    {
        HeaderViewMode HeaderMode {
            get;
            set;
        }
    }
}
