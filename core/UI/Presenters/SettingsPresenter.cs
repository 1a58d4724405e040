using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class SettingsPresenter : Presenter<ISettingsView>
	{
		public SettingsPresenter (ISettingsView view) : base (view)
		{
		}
	}
}
