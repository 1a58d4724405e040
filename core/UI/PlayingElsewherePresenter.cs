using System;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI
{
	// Tells the user that the player stopped here because the same account started playing on
	// another client. Each open screen has one; the dialog manager shows one dialog at a time.
	public class PlayingElsewherePresenter : Presenter<IPlayingElsewhereView>
	{
		public PlayingElsewherePresenter (IPlayingElsewhereView view) : base (view)
		{
			view.PlayingElsewhere += OnPlayingElsewhere;
		}

		protected override void OnDispose ()
		{
			View.PlayingElsewhere -= OnPlayingElsewhere;
		}

		void OnPlayingElsewhere (object sender, EventArgs args)
		{
			OnMain (() => DialogManager.Show (Catalog.GetString ("[product_name] Playback Stopped!"),
				Catalog.GetString ("You started playing music elsewhere."), true));
		}
	}
}
