using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class SourceContextPresenter : Presenter<IContextMenuView>
	{
		public SourceContextPresenter (IContextMenuView view) : base (view)
		{
		}
	}
}
