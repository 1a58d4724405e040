using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class SignInPresenter : Presenter<ISignInView>
	{
		public SignInPresenter (ISignInView view) : base (view)
		{
		}
	}
}
