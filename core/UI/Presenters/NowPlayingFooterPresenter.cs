using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class NowPlayingFooterPresenter : Presenter<INowPlayingFooterView>
	{
		public NowPlayingFooterPresenter (INowPlayingFooterView view) : base (view)
		{
		}
	}
}
