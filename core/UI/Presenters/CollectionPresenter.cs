/*
 * One collection request yields both the artists for the list and the collection's tracks. The
 * tracks are stored and the radio button is updated on the main thread, while the artists go to
 * the base list through loaded. A change of sources reloads everything. A tap opens the artist's
 * albums for this user, and the radio plays the stored tracks shuffled from the first.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// The artists of a user's collection (the signed-in user's by default); an artist opens its
	// albums in the collection, the radio header plays the whole collection shuffled.
	public class CollectionPresenter : ListModelPresenter<ICollectionView, Artist>
	{
		readonly string user_key;
		/// <summary>
		/// Set by the last successful fetch and null until then, so the radio does nothing before
		/// the first load.
		/// </summary>
		ListModel<Track> tracks;

		public CollectionPresenter (string userKey, ICollectionView view) : base (view, 0)
		{
			user_key = userKey;
			EmptyText = Catalog.GetString ("Your collection is empty");
			EmptySubtext = Catalog.GetString ("Add albums and songs to it from their menus.");
			view.CollectionRadioActivated += OnCollectionRadioActivated;
			SourceContextPresenter.SourcesChanged += OnSourcesChanged;
			view.SetCollectionRadioEnabled (false);
			Load (ListLoadType.Reload, 0);
		}

		protected override void OnDispose ()
		{
			base.OnDispose ();
			View.CollectionRadioActivated -= OnCollectionRadioActivated;
			SourceContextPresenter.SourcesChanged -= OnSourcesChanged;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<Artist>> loaded, Action<string> failed)
		{
			Session.WebService.GetCollection (user_key, null, result => {
				if (!result.IsSuccess) {
					failed (result.Error.Message);
					return;
				}
				OnMain (() => {
					tracks = result.Result.Tracks;
					View.SetCollectionRadioEnabled (tracks.Count > 0);
				});
				loaded (result.Result.Artists);
			});
		}

		void OnSourcesChanged ()
		{
			Load (ListLoadType.Reload, 0);
		}

		protected override void OnItemActivated (object sender, int index, Artist item)
		{
			// Without a user key, the signed-in user's key is passed on, or null when no one is
			// signed in.
			var user = user_key ?? (Session.CurrentUser == null ? null : (string)Session.CurrentUser.ObjectKey);
			// The synced-only extra carries Session.ManualOffline as "True" or "False", so offline
			// browsing asks the album page for synced albums.
			if (item != null)
				NavigationManager.Navigate (typeof (IAlbumListView), item, new Dictionary<string, string> { { NavigationManager.EXTRAS_USER_KEY, user }, { NavigationManager.EXTRAS_SYNCED_ONLY, Session.ManualOffline.ToString () } });
		}

		void OnCollectionRadioActivated (object sender, EventArgs args)
		{
			if (tracks != null)
				SourceContextPresenter.Play (null, tracks, 0, true);
		}
	}
}
