/*
 * Shared contracts for list screens: load types, view states, header scopes, item and load events,
 * model-backed lists and context menus.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.Data.Models;

namespace Selbevio.UI.Views
{
	/// <summary>
	/// The presenters here call Load with Reload and index 0 to start over; UserPresenter ignores
	/// Append.
	/// </summary>
	public enum ListLoadType { Reload, Append }

	// The values are the child indexes of the list layout's flipper.
	public enum ListViewState { Loading, List, Empty, Error }

	public delegate void ListLoadHandler (object sender, ListLoadType type, int index);

	/// <summary>
	/// Unset means no choice, and TopChartsPresenter ignores it.
	/// </summary>
	public enum ScopeAction
	{
		Unset, TopCharts, ByAll, ByAllPlaylists, ByUnion, ByMe, ByNetwork, ByEverybody,
		ByThisWeek, ByLastWeek, By2WeeksAgo, ByAlbum, ByArtist, ByTrack, ByPlaylist
	}

	public interface IHeaderView
	{
		string Title { get; set; }
		IList<ScopeAction> Actions { get; }
		ScopeAction CurrentScope { get; set; }
		event Action<ScopeAction> ScopeChanged;
		/// <summary>
		/// selected defaults to Unset.
		/// </summary>
		void RegisterScopeButton (IList<ScopeAction> actions, ScopeAction selected = ScopeAction.Unset);
		void ResetScopeButton ();
	}

	public interface IHeaderedView
	{
		IHeaderView HeaderView { get; }
	}

	public interface IPlayingElsewhereView
	{
		event EventHandler PlayingElsewhere;
	}

	public interface IListViewEvents<T>
	{
		/// <summary>
		/// Carries sender, row index and item, matching the presenters' OnItemActivated.
		/// </summary>
		event Action<object, int, T> ItemActivated;
		event Action<object, int, T, object> ItemActionActivated;
	}

	public interface IListView<T> : IListViewEvents<T>
	{
		event ListLoadHandler LoadActivated;
		event EventHandler GoOnlineActivated;
		ListViewState State { get; set; }
		bool ShowDragLoadingIndicator { get; set; }
		bool ShowScrollLoadingIndicator { get; set; }
		void SetEmptyText (string primary, string secondary);
		void SetErrorText (string primary, bool can_retry, bool can_go_online);
		void EnableDragRefresh ();
		void DisableDragRefresh ();
		void SetDragRefreshUpdateTime (DateTime dateTime);
	}

	public interface IListModelView<T> : IListView<T>
	{
		event Action<object, ListModel<T>> CollectionChanged;
		void SetList (ListModel<T> list);
		void AddRangeToList (ListModel<T> list);
	}

	public interface IMultiTypeListView<T>
	{
		event Action<object, T> MoreActivated;
	}

	public interface IContextMenuView
	{
		event Action<Source, ContextMenuItemAction> SourceContextActionActivated;
		/// <summary>
		/// Carries the track, its source, its index and the chosen action.
		/// </summary>
		event Action<Track, Source, int, ContextMenuItemAction> TrackContextActionActivated;
		/// <summary>
		/// SourceListPresenter sets this from each loaded source.
		/// </summary>
		Source SourceContextForTracks { get; set; }
		void ShowMenu (Track track, int index, object userData);
		void ShowMenu (Source source, object userData);
	}
}
