using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class SpringboardPresenter : Presenter<ISpringboardView>
	{
		public SpringboardPresenter (ISpringboardView view) : base (view)
		{
		}
	}
}
