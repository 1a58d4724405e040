/*
 * Supplies the shared activity base that builds the action bar helper, media-button helper,
 * fragments_layout content and now-playing footer in OnCreate, and releases them in OnDestroy. Two
 * broadcast receivers tie the activity to session broadcasts: one finishes it on deauthorization,
 * the other raises PlayingElsewhere, and a PlayingElsewherePresenter is created with the activity
 * itself. OnResume and OnPause keep the application's foreground flag and ForegroundActivity
 * pointing at the visible activity and show or hide the current dialog. The options menu is
 * inflated only for authenticated sessions, and selected items route to navigation, session kill
 * actions, diagnostic tools or loading a source into the player.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Graphics;
using Android.Content;
using Android.Content.PM;
using Android.Util;
using Selbevio.Player;
using Selbevio.Net;
using Selbevio.Util;
using Selbevio.UI;
using Selbevio.UI.Android;
using Android.Support.V4.App;
using System.Runtime.CompilerServices;

namespace Selbevio.Activities
{
  public class BaseFragmentActivity : FragmentActivity, Selbevio.UI.Views.IPlayingElsewhereView, Selbevio.UI.Views.IHeaderedView
  {
    /// <summary>
    /// Protected so derived activities can declare it as their handled configuration changes;
    /// Android then delivers keyboard, orientation and screen-size changes to the running activity
    /// instead of recreating it.
    /// </summary>
    protected const ConfigChanges ScreenConfigChanges = ConfigChanges.Keyboard |
                                                        ConfigChanges.KeyboardHidden |
                                                        ConfigChanges.Orientation |
                                                        ConfigChanges.ScreenSize |
                                                        ConfigChanges.SmallestScreenSize;

    private const string TAG = "BaseFragmentActivity";

    /// <summary>
    /// When true, the default, OnCreate also listens for partial deauthorization, so the activity
    /// finishes on either full or partial deauth; a subclass returning false closes only on full
    /// deauth.
    /// </summary>
    protected virtual bool AuthenticationRequired { get { return true; } }
    /// <summary>
    /// Passed to ActionBarHelper and checked again in OnCreate before the custom title is
    /// installed.
    /// </summary>
    protected virtual bool ShowsTitleBar { get { return true; } }

    #region Header View

    private ActionBarHelper ab_helper;
    public Selbevio.UI.Views.IHeaderView HeaderView 
    { 
      // Null before OnCreate and after OnDestroy, because ab_helper only exists between them.
      get { return ab_helper == null ? null : ab_helper.CurrentHeader; } 
    }
    #endregion

    #region Footer View

    private View footer_wrapper;
    private NowPlayingFooterView footer_view;

    /// <summary>
    /// Usable only after OnCreate has found footer_parent; false sets Gone, so the footer takes no
    /// layout space rather than just being invisible.
    /// </summary>
    public bool IsFooterEnabled
    {
      get { return footer_wrapper.Visibility == ViewStates.Visible; }
      set { footer_wrapper.Visibility = value ? ViewStates.Visible : ViewStates.Gone; }
    }

    #endregion

    #region Header-to-player transitions

    /// <summary>
    /// Forwards straight to ab_helper, so it is valid only between OnCreate and OnDestroy.
    /// </summary>
    public bool IsPlayerMode
    {
      get { return ab_helper.IsPlayerMode; }
      set { ab_helper.IsPlayerMode = value; }
    }

    #endregion

    #region Activity-level Event Handling

    // this is the master list of receivers/presenters set up by the activity
    // and should be the one who disposes them when action ends
    private readonly IList<IDisposable> presenters = new List<IDisposable>();

    /// <summary>
    /// Both receivers are created and registered in OnCreate and unregistered, disposed and nulled
    /// in OnDestroy.
    /// </summary>
    private BroadcastReceiver finish_receiver;
    private BroadcastReceiver playing_elsewhere_receiver;

    /// <summary>
    /// Finishes the owning activity on any broadcast its filter matches. The IntPtr constructor is
    /// the runtime's path for wrapping an existing Java instance; such a wrapper has no activity
    /// and ignores broadcasts.
    /// </summary>
    private class FinishActivityReceiver : BroadcastReceiver
    {
      private BaseFragmentActivity activity;

      public FinishActivityReceiver (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
      {
      }

      public FinishActivityReceiver (BaseFragmentActivity activity)
      {
        this.activity = activity;
      }

      public override void OnReceive (Context context, Intent intent)
      {
        if (activity == null) {
          return;
        }

        activity.Finish ();
      }

      /// <summary>
      /// Clearing the back-reference makes any late broadcast a no-op and stops the receiver from
      /// holding the activity.
      /// </summary>
      protected override void Dispose (bool disposing)
      {
        activity = null;
        base.Dispose (disposing);
      }
    }

    /// <summary>
    /// Turns the playing-elsewhere broadcast into the activity's PlayingElsewhere event, with the
    /// activity as sender.
    /// </summary>
    private class PlayingElsewhereReceiver : BroadcastReceiver
    {
      private BaseFragmentActivity activity;

      public PlayingElsewhereReceiver (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
      {
      }

      public PlayingElsewhereReceiver (BaseFragmentActivity activity)
      {
        this.activity = activity;
      }

      public override void OnReceive (Context context, Intent intent)
      {
        if (activity == null) {
          return;
        }

        // Copying the delegate first means a handler unsubscribing between the null check and the
        // call cannot cause a null invocation.
        var e = activity.PlayingElsewhere;
        if (e != null) {
          e (activity, EventArgs.Empty);
        }
      }
    }

    public event EventHandler PlayingElsewhere;

    #endregion

    #region Activity-level Constructs

    protected override void OnCreate (Bundle savedInstanceState)
    {
      base.OnCreate (savedInstanceState);

      // Both helpers exist before SetContentView and the rest of the activity treats them as
      // non-null until OnDestroy.
      ab_helper = new ActionBarHelper (this, ShowsTitleBar);
      rc_helper = new RemoteControlHelper (this, new ComponentName (this, Java.Lang.Class.FromType (typeof (RemoteControlReceiver))));

      SetContentView (Resource.Layout.fragments_layout);

      if (ShowsTitleBar) {
        ab_helper.InstallCustomTitleIfNeeded (this);
      }

      // Both ids must exist in fragments_layout; a missing footer_parent leaves footer_wrapper
      // null and IsFooterEnabled would then fail.
      footer_wrapper = FindViewById<View> (Resource.Id.footer_parent);
      footer_view = FindViewById<NowPlayingFooterView> (Resource.Id.footer);

      Application.Instance.ForegroundActivity = this;
      finish_receiver = new FinishActivityReceiver (this);

      // With AuthenticationRequired true the filter holds both ActionFullDeauth and
      // ActionPartialDeauth; with false, only ActionFullDeauth.
      var finish_filter = new IntentFilter (AndroidSession.ActionFullDeauth);
      if (AuthenticationRequired) {
        finish_filter.AddAction (AndroidSession.ActionPartialDeauth);
      }

      RegisterReceiver (finish_receiver, finish_filter);

      playing_elsewhere_receiver = new PlayingElsewhereReceiver (this);
      RegisterReceiver (playing_elsewhere_receiver, new IntentFilter (AndroidSession.ActionPlayingElsewhere));

      // Owned by the presenters list, which OnDestroy disposes and empties.
      presenters.Add (new PlayingElsewherePresenter (this));
    }

    /// <summary>
    /// Each released field is null-checked and then nulled, so nothing here is disposed twice.
    /// </summary>
    protected override void OnDestroy ()
    {
      foreach (var presenter in presenters) {
        presenter.Dispose ();
      }

      presenters.Clear ();

      base.OnDestroy ();

      if (finish_receiver != null) {
        UnregisterReceiver (finish_receiver);
        finish_receiver.Dispose ();
        finish_receiver = null;
      }


      if (playing_elsewhere_receiver != null) {
        UnregisterReceiver (playing_elsewhere_receiver);
        playing_elsewhere_receiver.Dispose ();
        playing_elsewhere_receiver = null;
      }

      if (rc_helper != null) {
        rc_helper.Dispose ();
        rc_helper = null;
      }

      if (ab_helper != null) {
        ab_helper.Dispose ();
        ab_helper = null;
      }

      if (footer_view != null) {
        footer_view.DisposePresenter ();
        footer_view = null;
      }
    }

    /// <summary>
    /// Replacing Intent makes later reads of Intent see the newest launch intent instead of the one
    /// the activity was first created with.
    /// </summary>
    protected override void OnNewIntent (Intent intent)
    {
      base.OnNewIntent (intent);
      Intent = intent;
    }

    /// <summary>
    /// Returning false tells Android that no search was started, so search is unavailable until the
    /// session is authenticated.
    /// </summary>
    public override bool OnSearchRequested ()
    {
      if (!Session.IsAuthenticated) {
        return false;
      }

      return base.OnSearchRequested ();
    }

    protected override void OnResume ()
    {
      base.OnResume ();

      Hyena.Log.Info (TAG, "OnResume: {0}", GetType ().Name);

      Application.Instance.SetForeground (true);

      // Media buttons are claimed only for an authenticated session.
      if (Session.IsAuthenticated)
        rc_helper.RegisterMediaButtons (false);

      // Set again here because OnPause clears it while the activity is in the background.
      Application.Instance.ForegroundActivity = this;

      // If we're being returned to the foreground, a dialog might need to be redisplayed.
      DialogManager.Redisplay ();
      // The update monitor may be absent, in which case no update check runs.
      if (Session.UpdateMonitor != null) {
        Session.UpdateMonitor.CheckCachedVersionInfoForUpdate ();
      }

      // Force a gen2 GC just as we're about to start eating more memory
      GC.Collect ();
    }

    /// <summary>
    /// Mirrors OnResume: the dialog is hidden so DialogManager.Redisplay can restore it on the next
    /// resume, and the activity stops being the foreground one.
    /// </summary>
    protected override void OnPause ()
    {
      base.OnPause ();

      DialogManager.Hide ();
      Application.Instance.ForegroundActivity = null;
      Application.Instance.SetForeground (false);
    }

    /// <summary>
    /// Created in OnCreate and disposed in OnDestroy.
    /// </summary>
    private RemoteControlHelper rc_helper;

    #endregion

    #region ActionBar Integration

    // Inflate the menu; this adds items to the action bar if it is present.
    public override bool OnCreateOptionsMenu (IMenu menu)
    {
      base.OnCreateOptionsMenu (menu);

      // Unauthenticated sessions get no main menu items, yet ab_helper still receives the menu and
      // true keeps it displayable.
      if (Session.IsAuthenticated) {
        MenuInflater.Inflate (Resource.Menu.main, menu);
      }

      ab_helper.SetCurrentMenu (menu);

      return true;
    }

    /// <summary>
    /// Builds a plain-text device summary and shows it in a dialog.
    /// </summary>
    private void DisplayDeviceInfo ()
    {
      // The idea is to show as much as possible, but continue rendering regardless of what doesn't work
      Func<Func<string>, string> Try = (x) => {
        try {
          return x ();
        } catch (Exception e) {
          return e.Message;
        }
      };

      string title = "Android Device Info";
      var sb = new StringBuilder ();
      sb.AppendLine ("OS Version: " + Try (() => Build.VERSION.Release));
      sb.AppendLine ();
      sb.AppendLine ("Manufacturer: " + Try (() => Build.Manufacturer));
      sb.AppendLine ("Display: " + Try (() => Build.Display));
      sb.AppendLine ("Model: " + Try (() => Build.Model));
      sb.AppendLine ("Product: " + Try (() => Build.Product));
      sb.AppendLine ("Device: " + Try (() => Build.Device));
      sb.AppendLine ("User Agent: " + Session.Settings.Get<string>("background.useragent"));
      DialogManager.Show (title, sb.ToString (), true);
    }

    // Handle menu item selection
    public override bool OnOptionsItemSelected (IMenuItem item)
    {
      // Base handling gets first chance; anything it consumes is not processed again below.
      bool handled = base.OnOptionsItemSelected (item);
      if (handled) {
        return handled;
      }

      switch (item.ItemId) {
        case Resource.Id.elite_tools_device_info:
          DisplayDeviceInfo ();
          break;

        case Resource.Id.elite_tools_add_gorilla:
          SelbevioPlayerFrontend.AddGorilla ();
          break;

        case Resource.Id.elite_tools_play_13_gross_farts:
          // The lookup is asynchronous; once the result arrives the source is loaded into the
          // player and the app navigates to now-playing.
          Session.WebService.GetSource ("a320309", result => {
            var source = result.Result;
            SelbevioPlayerFrontend.Load (source);
            NavigationManager.NavigateToNowPlaying ();
          });
          break;

        case Resource.Id.elite_tools_play_billy_madison:
          Session.WebService.GetSource ("p54900", result => {
            var source = result.Result;
            SelbevioPlayerFrontend.Load (source);
            NavigationManager.NavigateToNowPlaying ();
          });
          break;
        // Quit needs to kill the whole process, because the ActivityStack is still running otherwise
        case Resource.Id.elite_tools_kill_all:
          AndroidSession.Kill (false, true);
          break;

        case Resource.Id.deauthL:
          AndroidSession.Kill (true, false);
          break;

        case Resource.Id.quit_deauthL:
          AndroidSession.Kill (true, true);
          break;

        // Both home ids go to the springboard with clear_top set; without authentication the item
        // is left unhandled.
        case Android.Resource.Id.Home:
        case Resource.Id.menuitem_home:
          if (!Session.IsAuthenticated) {
            return false;
          }
          NavigationManager.Navigate (typeof (Selbevio.UI.Views.ISpringboardView), new Dictionary<string, string> { { "clear_top", "true" } });
          break;

        case Resource.Id.menuitem_search:
          NavigationManager.Navigate (typeof (Selbevio.UI.Views.ISearchView));
          break;

        case Resource.Id.menuitem_settings:
          NavigationManager.Navigate (typeof (Selbevio.UI.Views.ISettingsView));
          break;

        case Resource.Id.menuitem_sync:
          NavigationManager.Navigate (typeof (Selbevio.UI.Views.ISyncManagerView));
          break;

        // Unrecognized ids return false so the item counts as unhandled by the activity.
        default:
          return false;
      }

      // Reached by every handled case, including the asynchronous source loads before their
      // callbacks have run.
      return true;
    }
    #endregion
  }
}
