using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class SubmitLogPresenter : Presenter<ISubmitLogView>
	{
		public SubmitLogPresenter (ISubmitLogView view) : base (view)
		{
		}
	}
}
