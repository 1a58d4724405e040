using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class SignUpPresenter : Presenter<ISignUpView>
	{
		public SignUpPresenter (ISignUpView view) : base (view)
		{
		}
	}
}
