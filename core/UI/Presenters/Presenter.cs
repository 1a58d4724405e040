using System;
using System.Collections.Generic;
using Hyena;
using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.Net;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	// A presenter lives as long as its view: it keeps the view, and Dispose (which may run more than
	// once) ends every use of it.
	public abstract class Presenter<TView> : IDisposable where TView : class
	{
		protected Presenter (TView view)
		{
			View = view;
		}

		protected TView View { get; private set; }
		protected bool IsDisposed { get; private set; }

		public void Dispose ()
		{
			if (IsDisposed)
				return;
			IsDisposed = true;
			OnDispose ();
		}

		protected virtual void OnDispose ()
		{
		}

		// Runs the action on the main thread, unless the presenter is disposed by then.
		protected void OnMain (Action action)
		{
			ThreadAssist.ProxyToMain (() => {
				if (!IsDisposed)
					action ();
			});
		}
	}

	// Follows the list view's events: loads, going online, and row taps; a row's action button opens
	// the context menu for its track or source.
	public abstract class ListPresenter<TView, T> : Presenter<TView> where TView : class, IListView<T>
	{
		protected ListPresenter (TView view) : base (view)
		{
			view.ItemActivated += OnItemActivated;
			view.ItemActionActivated += OnItemActionActivated;
			view.LoadActivated += OnLoadActivated;
			view.GoOnlineActivated += OnGoOnlineActivated;
		}

		protected bool IsLoading { get; set; }
		protected bool HasMore { get; set; }

		protected override void OnDispose ()
		{
			View.ItemActivated -= OnItemActivated;
			View.ItemActionActivated -= OnItemActionActivated;
			View.LoadActivated -= OnLoadActivated;
			View.GoOnlineActivated -= OnGoOnlineActivated;
		}

		protected abstract void Load (ListLoadType type, int index);

		void OnLoadActivated (object sender, ListLoadType type, int index)
		{
			Load (type, index);
		}

		void OnGoOnlineActivated (object sender, EventArgs args)
		{
			Session.ManualOffline = false;
			Load (ListLoadType.Reload, 0);
		}

		protected virtual void OnItemActivated (object sender, int index, T item)
		{
		}

		protected virtual void OnItemActionActivated (object sender, int index, T item, object userData)
		{
			var menu = View as IContextMenuView;
			var track = (object)item as Track;
			var source = (object)item as Source;
			if (menu == null)
				return;
			if (track != null)
				menu.ShowMenu (track, index, userData);
			else if (source != null)
				menu.ShowMenu (source, userData);
		}

		// A list loaded whole (no paging): the loading pane, then the answer handed to shown on the main
		// thread, or the error pane.
		protected void LoadWhole<TResult> (ListLoadType type, Action<Action<SelbevioResult<TResult>>> call, Action<TResult> shown)
		{
			if (IsLoading || type == ListLoadType.Append)
				return;
			IsLoading = true;
			ShowLoading ();
			call (result => OnMain (() => {
				IsLoading = false;
				if (result.IsSuccess)
					shown (result.Result);
				else
					ShowError (result.Error.Message, true, Session.ManualOffline);
			}));
		}

		protected void ShowLoading ()
		{
			View.State = ListViewState.Loading;
		}

		protected void ShowList ()
		{
			View.State = ListViewState.List;
		}

		protected void ShowEmpty (string primary, string secondary)
		{
			View.SetEmptyText (primary, secondary);
			View.State = ListViewState.Empty;
		}

		protected void ShowError (string message, bool canRetry, bool canGoOnline)
		{
			View.SetErrorText (message, canRetry, canGoOnline);
			View.State = ListViewState.Error;
		}
	}

	// Keeps the ListModel last shown and pages it: a reload replaces the list, an append fetches the
	// next page from the list's own count and hands it to the view, which adds it to that list.
	public abstract class ListModelPresenter<TView, T> : ListPresenter<TView, T> where TView : class, IListModelView<T>
	{
		protected ListModelPresenter (TView view, int pageSize) : base (view)
		{
			PageSize = pageSize;
		}

		protected ListModel<T> List { get; private set; }
		// 0 means the whole list comes in one load.
		protected int PageSize { get; private set; }
		protected string EmptyText { get; set; }
		protected string EmptySubtext { get; set; }

		protected abstract void Fetch (int offset, int count, Action<IEnumerable<T>> loaded, Action<string> failed);

		protected override void Load (ListLoadType type, int index)
		{
			bool append = type == ListLoadType.Append;
			if (IsLoading || (append && (List == null || !HasMore)))
				return;

			IsLoading = true;
			if (append)
				View.ShowScrollLoadingIndicator = true;
			else if (List == null || List.Count == 0)
				ShowLoading ();

			Fetch (append ? List.Count : 0, PageSize,
				items => OnMain (() => Loaded (append, items)),
				message => OnMain (() => Failed (append, message)));
		}

		void Loaded (bool append, IEnumerable<T> items)
		{
			IsLoading = false;
			var page = new ListModel<T> (items ?? new T [0]);
			HasMore = PageSize > 0 && page.Count == PageSize;
			if (append) {
				View.ShowScrollLoadingIndicator = false;
				if (page.Count > 0)
					View.AddRangeToList (page);
				return;
			}

			List = page;
			View.SetList (page);
			if (page.Count > 0)
				ShowList ();
			else
				ShowEmpty (EmptyText, EmptySubtext);
		}

		void Failed (bool append, string message)
		{
			IsLoading = false;
			if (append) {
				View.ShowScrollLoadingIndicator = false;
				HasMore = false;
				return;
			}
			ShowError (message, true, Session.ManualOffline);
		}
	}
}
