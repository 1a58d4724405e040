using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class IntroPresenter : Presenter<IIntroView>
	{
		public IntroPresenter (IIntroView view) : base (view)
		{
		}
	}
}
