using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class PlayerPresenter : Presenter<IPlayerView>
	{
		public PlayerPresenter (IPlayerView view) : base (view)
		{
		}
	}
}
