using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class SignUpRegistrationPresenter : Presenter<ISignUpRegistrationView>
	{
		public SignUpRegistrationPresenter (ISignUpRegistrationView view) : base (view)
		{
		}
	}
}
