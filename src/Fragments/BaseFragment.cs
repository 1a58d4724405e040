/*
 * Base for fragments that create presenters after their view and dispose them when the view or the
 * fragment is destroyed. Subclasses supply CreateView, DestroyView and optionally
 * CreatePresenters, while the lifecycle overrides are sealed to keep that order. Presenters are
 * kept one per type, and header access and menu invalidation go through a hosting
 * BaseFragmentActivity.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;
using Android.Util;
using Selbevio.Util;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.Data;
using Selbevio.Activities;
using Android.Support.V4.App;

namespace Selbevio.Fragments
{
  public abstract class BaseFragment : Fragment, UI.Views.IHeaderedView
  {
    /// <summary>
    /// Keyed by presenter type, so a fragment holds at most one presenter of each type.
    /// </summary>
    private readonly IDictionary<Type, IDisposable> presenters = new Dictionary<Type, IDisposable> ();

    protected BaseFragment()
    {
    }

    #region Header View

    /// <summary>
    /// Null when the host is not a BaseFragmentActivity or has no header yet.
    /// </summary>
    public Selbevio.UI.Views.IHeaderView HeaderView { get { return (Activity as BaseFragmentActivity)?.HeaderView; } }

    #endregion

    #region Presenter management

    protected virtual void CreatePresenters (Bundle savedInstanceState)
    {
    }

    /// <summary>
    /// Called from both OnDestroyView and OnDestroy; the second call finds an empty dictionary.
    /// </summary>
    private void DestroyPresenters ()
    {
      foreach (var presenter in presenters.Values) {
        presenter.Dispose ();
      }

      presenters.Clear ();
    }

    /// <summary>
    /// A type already present is skipped, so repeated CreatePresenters calls do not duplicate
    /// presenters until DestroyPresenters clears them.
    /// </summary>
    protected void AddPresenter<T> (Func<T> create) where T : IDisposable
    {
      var type = typeof (T);
      if (presenters.ContainsKey (type)) {
        return;
      }

      // poof around it to prevent the creation from potentially seeing fully-constructed presenters
      // in case it uses injection by type.
      presenters [type] = null;
      presenters [type] = create ();
    }

    #endregion

    #region Fragment lifecycle, as exposed to our child pages

    public sealed override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      // The view is built first so presenters created next can work with it.
      var view = CreateView (inflater, container, savedInstanceState);

      CreatePresenters (savedInstanceState);

      return view;
    }

    protected abstract View CreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState);

    public sealed override void OnDestroyView ()
    {
      // Presenters are disposed before DestroyView so none of them outlives the view it uses.
      DestroyPresenters ();
      DestroyView ();
      base.OnDestroyView ();
    }

    protected abstract void DestroyView ();

    public sealed override void OnDestroy ()
    {
      DestroyPresenters ();
      base.OnDestroy ();
    }

    #endregion

    #region Set up ActionBar

    protected bool ShowReloadMenuItem
    {
      get { return show_reload; }
      // Invalidating the host menu makes OnPrepareOptionsMenu run again with the new visibility.
      set {
        show_reload = value;

        (Activity as BaseFragmentActivity)?.SupportInvalidateOptionsMenu ();
      }
    }

    private bool show_reload;

    public override void OnPrepareOptionsMenu (IMenu menu)
    {
      base.OnPrepareOptionsMenu (menu);

      // The reload item may be absent from the current menu, in which case nothing changes.
      var reloadL = menu.FindItem (Resource.Id.menuitem_reload);
      if (reloadL != null) {
        reloadL.SetVisible (ShowReloadMenuItem);
      }
    }

    public sealed override bool OnOptionsItemSelected (IMenuItem item)
    {
      // Only reload is handled here; every other id returns false.
      switch (item.ItemId) {
        case Resource.Id.menuitem_reload:
          OnReload ();
          break;
        default:
          return false;
      }

      return true;
    }

    protected virtual void OnReload () { }
    #endregion

    /// <summary>
    /// Pops the fragment back stack when it has entries, otherwise finishes the hosting activity.
    /// </summary>
    public void Close()
    {
      if (FragmentManager.BackStackEntryCount > 0) {
        FragmentManager.PopBackStack ();
      } else {
        Activity.Finish();
      }
    }
  }
}
