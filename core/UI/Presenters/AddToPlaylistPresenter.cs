/*
 * The playlist groups are loaded once through LoadWhole, filtered, and handed to the view. Picking
 * a playlist adds the track straight away. Picking the null row opens a name dialog whose OK
 * button calls OnNameEntered, which checks the name and creates a playlist holding the track. Both
 * requests report to Done, which on the main thread closes the view on success or shows the error
 * in a dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.Net;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// The signed-in user's editable playlists (owned and collaborating); the null row is "New
	// Playlist...", which asks for a name and creates the playlist with the track. The screen
	// closes once the track is in.
	public class AddToPlaylistPresenter : ListPresenter<IAddToPlaylistView, Playlist>
	{
		/// <summary>
		/// Key of the dialog's single input field; OnNameEntered reads the typed name back under
		/// the same key.
		/// </summary>
		const string NameField = "name";
		readonly string track_key;

		public AddToPlaylistPresenter (string trackKey, IAddToPlaylistView view) : base (view)
		{
			track_key = trackKey;
			Load (ListLoadType.Reload, 0);
		}

		protected override void Load (ListLoadType type, int index)
		{
			LoadWhole<(User Owner, List<PlaylistGroup> Groups)> (type, done => Session.WebService.GetPlaylistGroups (null, done), answer => {
				// Groups the user only subscribes to and groups without playlists are dropped, so
				// only playlists the track can go into are offered.
				View.SetPlaylists (answer.Groups.Where (g => g.Involvement != PlaylistInvolvement.Subscribed && g.Playlists.Count > 0).ToList ());
				ShowList ();
			});
		}

		protected override void OnItemActivated (object sender, int index, Playlist item)
		{
			if (item != null) {
				Session.WebService.AddTrackToPlaylist (item.ObjectKey, track_key, Done);
				return;
			}
			DialogManager.Show (Catalog.GetString ("New Playlist"), null, new Dictionary<DialogButtonType, DialogButtonAttributes> {
				{ DialogButtonType.Confirm, new DialogButtonAttributes { Title = Catalog.GetString ("OK"), Activated = OnNameEntered } },
				{ DialogButtonType.Cancel, new DialogButtonAttributes { Title = Catalog.GetString ("Cancel") } }
			}, new List<DialogInputField> { new DialogInputField { Name = NameField } }, true);
		}

		void OnNameEntered (object sender, DialogButtonEventArgs args)
		{
			string name;
			// The dialog can answer after the screen is gone; a disposed presenter or an answer
			// without the field does nothing.
			if (IsDisposed || args.Fields == null || !args.Fields.TryGetValue (NameField, out name))
				return;
			// A null value counts as empty, and surrounding whitespace is dropped, so "  Mix "
			// becomes "Mix".
			name = (name ?? "").Trim ();
			// Empty names and the names "." and ".." are refused, and only the latter two get an
			// explanation line.
			if (name.Length == 0 || name == "." || name == "..") {
				DialogManager.Show (Catalog.GetString ("Invalid playlist name"),
					name.Length == 0 ? null : Catalog.GetString ("Your playlist name cannot be \".\" or \"..\""), true);
				return;
			}
			Session.WebService.CreatePlaylist (name, track_key, Done);
		}

		void Done (SelbevioResult<Playlist> result)
		{
			OnMain (() => {
				if (result.IsSuccess)
					View.Close ();
				else
					DialogManager.Show (Catalog.GetString ("Error"), result.Error.Message, true);
			});
		}
	}
}
