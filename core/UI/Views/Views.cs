/*
 * Contracts for the remaining screens. Presenters name destinations by these interface types, as
 * in SpringboardPresenter's typeof list.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.Data.Updates;

namespace Selbevio.UI.Views
{
	/// <summary>
	/// These interfaces have no members.
	/// </summary>
	public interface ISearchView { }
	public interface IInvalidRegionView { }

	public interface IIntroView
	{
		event EventHandler LaunchSignUp;
		event EventHandler SignInActivated;
		event EventHandler ChooseServerActivated;
		void OnSessionReady ();
		void SetDevServerText (string text);
		void ShowDevServerOptions (bool show);
		void SetSubscribeButtonText (string text);
		void SetSubscriptionExtraInfoText (string text);
	}

	public interface ISpringboardView
	{
		event Action<object, Type> DestinationActivated;
		/// <summary>
		/// SpringboardPresenter passes the same flag for active and enabled.
		/// </summary>
		void SetDestinationEnabled (Type destination, bool active, bool enabled);
	}

	public interface IActivityStreamView : IListView<Update>
	{
		void SetUpdateSet (UpdateSet updateSet);
		void AddRangeToUpdateSet (UpdateSet updateSet);
	}

	public interface IAddToPlaylistView : IListView<Playlist>
	{
		void SetPlaylists (IList<PlaylistGroup> groups);
		void Close ();
	}

	public interface IPlaylistsView : IListView<Playlist>
	{
		void SetPlaylists (IList<PlaylistGroup> groups, string owned_title);
	}

	public interface IAlbumListView : IListModelView<Album> { }

	public interface IAlbumsInCollectionListView : IAlbumListView
	{
		event EventHandler MoreFromArtistActivated;
		void SetMoreButton (bool visible, string title);
	}

	public interface IArtistView : IListView<ObjectModel>, IMultiTypeListView<Type>
	{
		event EventHandler ArtistRadioActivated;
		/// <summary>
		/// Albums and tracks come as separate models, with a total track count as a long.
		/// </summary>
		void SetResults (ListModel<Album> albums, ListModel<Track> tracks, long trackCount);
		void SetArtistRadioEnabled (bool enabled);
		void SetArtistRadioLoading (bool loading);
	}

	public interface ICollectionView : IListModelView<Artist>
	{
		event EventHandler CollectionRadioActivated;
		void SetCollectionRadioEnabled (bool enabled);
		void SetCollectionRadioLoading (bool loading);
	}

	public interface ISearchResultsView : IListView<ObjectModel>, IMultiTypeListView<Type>
	{
		event Action<string, bool> UpdatedQuery;
		void SetResults (IList<Type> types, SplitSearchResult result);
	}

	/// <summary>
	/// Used by SourceListPresenter. SourceActionActivated's second argument goes to ShowMenu as
	/// userData, and PlaySourceActivated carries the shuffle flag.
	/// </summary>
	public interface ISourceListView : IListModelView<Track>
	{
		event Action<object, object> SourceActionActivated;
		event Action<object, bool> PlaySourceActivated;
		event EventHandler MoreFromArtistActivated;
		void SetSourceImageUri (Uri uri);
		void SetSourceText (string primary, string secondary, string tertiary);
		void SetSource (Source source);
		void SetDisplayArtists (bool display_artists);
		void SetMoreButton (bool visible, string title);
	}

	/// <summary>
	/// The rows are destination types, set through SetNavigationList.
	/// </summary>
	public interface IUserView : IListView<Type>
	{
		event EventHandler FollowActivated;
		event EventHandler SongsActivated;
		event EventHandler PlaylistsActivated;
		event EventHandler FollowersActivated;
		event EventHandler FollowingActivated;
		void SetLoading (bool is_loading);
		void SetImageUri (Uri uri);
		void SetUser (string name, string location);
		void SetFollow (bool visible, string text);
		void SetFollows (bool visible, string text);
		void SetCollectionCount (long songs, long playlists);
		void SetFollowerCount (long followers, long following);
		/// <summary>
		/// UserPresenter passes four types for the user's own profile and three for others.
		/// </summary>
		void SetNavigationList (params Type[] destinations);
	}

	public interface IHeavyRotationView : IListModelView<ObjectModel> { }
	public interface IHistoryView : IListModelView<ObjectModel> { }
	public interface IQueueView : IListModelView<ObjectModel> { }
	public interface ISearchResultListView : IListModelView<ObjectModel> { }
	/// <summary>
	/// Also headered, so TopChartsPresenter can register its scope buttons.
	/// </summary>
	public interface ITopChartsView : IListModelView<ObjectModel>, IHeaderedView { }
	public interface IMoreSourcesView : IListModelView<Source> { }
	public interface INewReleasesView : IListModelView<Album> { }
	public interface IRecommendedView : IListModelView<RecommendedAlbum> { }
	public interface IUsersView : IListModelView<User> { }

	public interface ISyncManagerView : IListModelView<Source>
	{
		event EventHandler SyncButtonActivated;
		void SetPrimaryStatusText (string primary);
		void SetSecondaryStatusText (string secondary);
		/// <summary>
		/// SyncManagerPresenter passes the coordinator's progress even when visible is false.
		/// </summary>
		void SetProgress (bool visible, int progress);
		/// <summary>
		/// Set to true when no songs are waiting to sync.
		/// </summary>
		void SetFooterHidden (bool hidden);
		void SetSyncButtonEnabled (bool enabled);
		void SetSyncButtonText (string text);
	}
}
