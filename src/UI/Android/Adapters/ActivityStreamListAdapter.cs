/*
 * Feeds an Android list of activity-stream updates, holding them in its own List<Update> that is
 * copied from an UpdateSet and grown as pages are appended. Each update's UpdateType maps to an
 * UpdateViewTypes bucket. That bucket gives both Android's view-type id for recycling and the item
 * view class. CreateView instantiates that class with a layout chosen by bucket. PopulateView
 * fills it with a localized sentence, the owner, the elapsed time and type-specific content. The
 * two scrolling events are forwarded to every collection-update view so a host can react when a
 * row's sources scroll.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.Data.Updates;
using Vernacular;

namespace Selbevio.UI.Android.Adapters
{
	public class ActivityStreamListAdapter : BaseListAdapter<Update, UpdateItemViewBase>
	{
		/// <summary>
		/// Members double as Android view-type ids 0 to 5, which ViewTypeCount and GetItemViewType
		/// rely on, so reordering or adding a member changes both. UserJoined has no view class of
		/// its own and gets the base view.
		/// </summary>
		enum UpdateViewTypes
		{
			None,
			AddToCollection,
			AddToPlaylist,
			ReviewedItem,
			FollowedUser,
			UserJoined
		}

		List<Update> updates;

		public ActivityStreamListAdapter (Context context, UpdateSet updateSet) : base (context)
		{
			// Convert to List<Update> to make this adapter work in most cases
			// It will still crash when looking for index of model or items with beyond the list's Count
			updates = new List<Update> (updateSet.Updates);
		}

		#region New AddToCollectionUpdate Source Scrolling Events

		public event EventHandler SourcesBeganScrolling;
		public event EventHandler SourcesEndedScrolling;

		#endregion

		#region Public Methods

		public void SetUpdateSet (UpdateSet updateSet)
		{
			// Replaces the whole list with a copy, so later changes to the UpdateSet's collection
			// are not seen, then redraws.
			updates = new List<Update> (updateSet.Updates);
			NotifyDataSetChanged ();
		}

		public void AddRangeToUpdateSet (UpdateSet updateSet)
		{
			if (updateSet.Updates != null) {
				// updateSet.Updates are null at the end of a list (so that we're not asking for another fetch)
				updates.AddRange (updateSet.Updates);
				NotifyDataSetChanged ();
			}
		}

		#endregion

		#region IListAdapter Overrides

		public override Update this[int position] {
			get {
				// Positions at or past Count give null instead of throwing; a negative position
				// still reaches the list and throws.
				if (position < Count) {
					return updates [position];
				} else {
					return null;
				}
			}
		}

		public override int Count {
			get { return updates == null ? 0 : updates.Count; }
		}

		public override bool AreAllItemsEnabled ()
		{
			return false;
		}

		public override bool IsEnabled (int position)
		{
			return true;
		}

		#endregion

		#region IBaseAdapter Overrides

		public override int ViewTypeCount {
			get {
				// Six, one per enum member; Android requires every GetItemViewType result to be
				// below this.
				return Enum.GetValues (typeof (UpdateViewTypes)).Length;
			}
		}

		public override int GetItemViewType (int position)
		{
			var update = updates [position];
			// A null entry counts as None (0). Example: a ReviewedTrack update maps to
			// ReviewedItem and returns 3.
			UpdateViewTypes update_type = update != null ? (UpdateViewTypes) GetUpdateViewType (update.Type) : UpdateViewTypes.None;
			return (int) update_type;
		}

		#endregion

		#region BaseListAdapter overrides

		protected override UpdateItemViewBase CreateView (Update model, View.IOnClickListener activated_listener, View.IOnClickListener action_activated_listener)
		{
			// Only the model's type matters here. A recycled view with the same view-type id is
			// later reused for other models, which is why PopulateView begins by clearing.
			Type view_type = GetViewType (model);

			// Reviews get their own layout, and collection and playlist updates share one.
			// Followed-user, joined and unmatched updates use the simple layout.
			int layout_id = Resource.Layout.update_item_simple;
			if (view_type == typeof (ReviewUpdateItemView)) {
				layout_id = Resource.Layout.update_item_review;
			} else if (view_type == typeof (AddToCollectionUpdateItemView) || view_type == typeof (AddToPlaylistUpdateItemView)) {
				layout_id = Resource.Layout.update_item_add_to_collection;
			}

			// The chosen class needs a public (Context, int) constructor, or CreateInstance
			// throws.
			return (UpdateItemViewBase) Activator.CreateInstance (view_type, Context, layout_id);
		}

		protected override void PopulateView (Update model, UpdateItemViewBase view)
		{
			// Views are recycled, so text and sources left from the previous update are cleared
			// first.
			view.ClearUpdate ();

			User[] other_people = null;
			User user_subject = null;
			string update_string = null;
			string post_update_string = null;

			// Picks the sentence for the type, with GetGenderString choosing the his or her form
			// by the owner. Types not listed leave both strings null, so only the user, the time
			// and view-specific content are set.
			switch (model.Type) {
				case UpdateType.ReviewedAlbum:
					update_string = Vernacular.Catalog.GetString ("{0} reviewed an album.", "{0} is the name of a user");
					break;
				case UpdateType.ReviewedArtist:
					update_string = Vernacular.Catalog.GetString ("{0} reviewed an artist.", "{0} is the name of a user");
					break;
				case UpdateType.ReviewedPlaylist:
					update_string = Vernacular.Catalog.GetString ("{0} reviewed a playlist.", "{0} is the name of a user");
					break;
				case UpdateType.ReviewedTrack:
					update_string = Vernacular.Catalog.GetString ("{0} reviewed a song.", "{0} is the name of a user");
					break;
				case UpdateType.AddTrackToCollection:
					update_string = Vernacular.Catalog.GetGenderString (model.Owner, "{0} added some music to his collection.",
						"{0} added some music to her collection.", "{0} is the name of a user");
					break;
				case UpdateType.UserFollowed:
					// Setting other_people stops the generic append below;
					// FollowedUserUpdateItemView builds this two-name sentence itself.
					other_people = (model as UserFollowedUpdate).People;
					update_string = Vernacular.Catalog.GetString ("{0} started following {1}.", "{0} and {1} are the names of users");
					break;
				case UpdateType.UserJoined:
					update_string = Vernacular.Catalog.GetString ("{0} joined [product_name].", "{0} is the name of a user");
					break;
				case UpdateType.UserSubscribed:
					update_string = Vernacular.Catalog.GetString ("{0} subscribed to [product_name].", "{0} is the name of a user");
					break;
				case UpdateType.AddTrackToPlaylist:
					var playlist_update = model as AddTrackToPlaylistUpdate;
					// When the adder owns the playlist, a single sentence is used. Otherwise the
					// playlist owner is loaded as user_subject, and the text is built from the
					// adder, the owner's possessive and the post string, with update_string left
					// null.
					if (playlist_update.Owner.ObjectKey == playlist_update.Playlist.OwnerKey) {
						update_string = Vernacular.Catalog.GetGenderString (model.Owner, "{0} updated his playlist.",
							"{0} updated her playlist.", "{0} is the name of a user");
					} else {
						post_update_string = Vernacular.Catalog.GetGenderString (model.Owner, "updated {0}'s playlist.", "{0} is the name of a user");
						user_subject = ModelFactory.GetInstance<User> (playlist_update.Playlist.OwnerKey);
					}
					break;
				case UpdateType.OfflineSyncCompleted:
					update_string = Vernacular.Catalog.GetGenderString (model.Owner, "{0} synced some music to his [product_name] mobile app.",
						"{0} synced some music to her [product_name] mobile app.", "{0} is the name of a user");
					break;
			}

			view.SetUser (model.Owner);
			// Elapsed time is measured from UtcNow, so model.Date is treated as UTC.
			view.SetWhen (Localization.SelbevioCatalog.GetWhenString (DateTime.UtcNow - model.Date));

			if (update_string != null && other_people == null) {
				view.AppendStringToUpdateAndLinkifyUser (update_string, model.Owner);
			}

			if (user_subject != null) {
				view.AppendUserToUpdate (model.Owner);
				view.AppendPossessiveUserToUpdate (user_subject, " " + post_update_string);
			}

			// Set the actual update view stuff:
			if (view is ReviewUpdateItemView) {
				ReviewedItemUpdate item_update = model as ReviewedItemUpdate;
				var item_update_view = view as ReviewUpdateItemView;

				item_update_view.SetReview (item_update.Comment);
				item_update_view.AddSource (item_update.Item);
			} else if (view is AddToCollectionUpdateItemView) {
				var item_update = model as AddTrackToCollectionUpdate;
				var item_update_view = view as AddToCollectionUpdateItemView;

				// Every album in the update is added as a source of the row.
				foreach (var album in item_update.Albums) {
					item_update_view.AddSource (album);
				}

				// A recycled view already holds the handlers, so they are removed before being
				// added again.
				if (SourcesBeganScrolling != null) {
					item_update_view.SourcesBeganScrolling -= SourcesBeganScrolling;
					item_update_view.SourcesBeganScrolling += SourcesBeganScrolling;
				}
				if (SourcesEndedScrolling != null) {
					item_update_view.SourcesEndedScrolling -= SourcesEndedScrolling;
					item_update_view.SourcesEndedScrolling += SourcesEndedScrolling;
				}

			} else if (view is AddToPlaylistUpdateItemView) {
				var item_update_view = view as AddToPlaylistUpdateItemView;
				var playlist_update = model as AddTrackToPlaylistUpdate;
				item_update_view.AddSource (playlist_update.Playlist);
			} else if (view is FollowedUserUpdateItemView) {
				var item_update_view = view as FollowedUserUpdateItemView;
				// The update_string has {0} for the owner and {1} for the people followed.
				item_update_view.BuildUpdateText (update_string, model.Owner, other_people);
			}
		}

		#endregion

		#region Private Methods

		Type GetViewType (Update update)
		{
			// Goes through the same bucket as GetItemViewType, so a recycled view always has the
			// class CreateView would build for its id.
			return GetViewType (GetUpdateViewType (update.Type));
		}

		Type GetViewType (UpdateViewTypes update_view_type)
		{
			switch (update_view_type) {
				case UpdateViewTypes.AddToCollection:
					return typeof (AddToCollectionUpdateItemView);
				case UpdateViewTypes.AddToPlaylist:
					return typeof (AddToPlaylistUpdateItemView);
				case UpdateViewTypes.ReviewedItem:
					return typeof (ReviewUpdateItemView);
				case UpdateViewTypes.FollowedUser:
					return typeof (FollowedUserUpdateItemView);
				default:
					return typeof (UpdateItemViewBase);
			}
		}

		UpdateViewTypes GetUpdateViewType (UpdateType update_type)
		{
			// OfflineSyncCompleted and XappedSong share the collection view with
			// AddTrackToCollection. UserJoined and UserSubscribed share a bucket that gets only
			// the base view.
			switch (update_type) {
				case UpdateType.AddTrackToCollection:
				case UpdateType.OfflineSyncCompleted:
				case UpdateType.XappedSong:
					return UpdateViewTypes.AddToCollection;
				case UpdateType.AddTrackToPlaylist:
					return UpdateViewTypes.AddToPlaylist;
				case UpdateType.ReviewedAlbum:
				case UpdateType.ReviewedArtist:
				case UpdateType.ReviewedPlaylist:
				case UpdateType.ReviewedTrack:
					return UpdateViewTypes.ReviewedItem;
				case UpdateType.UserFollowed:
					return UpdateViewTypes.FollowedUser;
				case UpdateType.UserJoined:
				case UpdateType.UserSubscribed:
					return UpdateViewTypes.UserJoined;
				default:
					return UpdateViewTypes.None;
			}
		}

		#endregion
	}
}
