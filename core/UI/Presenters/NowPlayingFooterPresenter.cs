/*
 * The footer reads PlayerPresenter.CurrentTrack, so it also shows the queue's current track before
 * playback starts. Track changes and queue changes both redraw it on the main thread. OnDispose
 * removes the static player subscriptions, which would otherwise keep a closed footer referenced.
 */
using System;
using Selbevio.Player;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	// The footer shows the current track while the player has one loaded; a tap opens now playing.
	public class NowPlayingFooterPresenter : Presenter<INowPlayingFooterView>
	{
		public NowPlayingFooterPresenter (INowPlayingFooterView view) : base (view)
		{
			view.FooterActivated += OnFooterActivated;
			SelbevioPlayerFrontend.CurrentTrackChanged += OnTrackChanged;
			SelbevioPlayerFrontend.PlaySequenceChanged += OnTrackChanged;
			ShowTrack ();
		}

		protected override void OnDispose ()
		{
			View.FooterActivated -= OnFooterActivated;
			SelbevioPlayerFrontend.CurrentTrackChanged -= OnTrackChanged;
			SelbevioPlayerFrontend.PlaySequenceChanged -= OnTrackChanged;
		}

		void ShowTrack ()
		{
			var track = PlayerPresenter.CurrentTrack;
			// With no track the footer is hidden, and its texts and icon are left as they were.
			View.SetVisible (track != null);
			if (track == null)
				return;
			View.SetPrimaryText (track.Name);
			View.SetSecondaryText (track.ArtistName);
			View.SetIconUri (track.IconUri);
		}

		void OnTrackChanged (object sender, EventArgs args)
		{
			OnMain (ShowTrack);
		}

		void OnFooterActivated (object sender, EventArgs args)
		{
			NavigationManager.NavigateToNowPlaying ();
		}
	}
}
