using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class ConnectionStatusPresenter : Presenter<IConnectionStatusView>
	{
		public ConnectionStatusPresenter (IConnectionStatusView view) : base (view)
		{
		}
	}
}
