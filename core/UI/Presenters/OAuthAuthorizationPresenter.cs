using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class OAuthAuthorizationPresenter : Presenter<IOAuthAuthorizationView>
	{
		public OAuthAuthorizationPresenter (IOAuthAuthorizationView view) : base (view)
		{
		}
	}
}
