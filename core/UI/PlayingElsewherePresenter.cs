using System;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;

namespace Selbevio.UI
{
	public class PlayingElsewherePresenter : Presenter<IPlayingElsewhereView>
	{
		public PlayingElsewherePresenter (IPlayingElsewhereView view) : base (view)
		{
		}
	}
}
