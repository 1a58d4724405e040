/*
 * Adds context menus for tracks and sources to fragments. ShowMenu records the target and its
 * track index, then opens the platform context menu on the view passed as userData;
 * OnCreateContextMenu builds the header and entries from that recorded source.
 * OnContextItemSelected reports the chosen action through the track and source events and handles
 * Share itself by launching a chooser. A SourceContextPresenter is registered with this fragment
 * as its view.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.OS;
using Android.App;
using Android.Widget;
using Android.Graphics;
using Android.Util;
using Selbevio.UI;
using Selbevio.UI.Android;
using Selbevio.Data;
using Selbevio.Util;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;
using Android.Support.V4.App;

namespace Selbevio.Fragments
{
  public abstract class BaseContextMenuFragment : BaseFragment, IContextMenuView
  {
    public event Action<Source, ContextMenuItemAction> SourceContextActionActivated;
    public event Action<Track, Source, int /* track index */, ContextMenuItemAction> TrackContextActionActivated;

    /// <summary>
    /// When set, a track selection also raises TrackContextActionActivated with this as the
    /// containing source, and it is passed to SourceContextMenuEntries.
    /// </summary>
    public Source SourceContextForTracks { get; set; }

    protected override void CreatePresenters (Bundle savedInstanceState)
    {
      base.CreatePresenters (savedInstanceState);

      AddPresenter (() => new SourceContextPresenter (this));
    }

    /// <summary>
    /// Fetches the icon at list-item size, then rescales it to the header size; a null bitmap
    /// leaves the header without an icon.
    /// </summary>
    private void SetIcon (IContextMenu menu)
    {
      var icon_size = (int)Resources.GetDimension (Resource.Dimension.list_item_icon);
      Session.Images.Get (context_source.IconUri, icon_size, icon_size, (uri, bitmap) => {
        if (bitmap != null) {
          var dim = (int)Resources.GetDimension (Resource.Dimension.context_menu_header_icon);
          bitmap = Bitmap.CreateScaledBitmap (bitmap, dim, dim, false);

          var drawable = new Android.Graphics.Drawables.BitmapDrawable (bitmap);

          drawable.Gravity = Android.Views.GravityFlags.Center;
          menu.SetHeaderIcon (drawable);
        }
      });
    }

    public override void OnCreateContextMenu (IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
    {
      base.OnCreateContextMenu (menu, v, menuInfo);

      // With no recorded target, the menu keeps only whatever the base added.
      if (context_source == null) {
        return;
      }

      menu.SetHeaderTitle (context_source.Name);
      SetIcon (menu);
      var context_menu_entries = new SourceContextMenuEntries (context_source, SourceContextForTracks);
      // Each entry key is the action enum value, which OnContextItemSelected casts back from the
      // item id.
      foreach (var entry in context_menu_entries) {
        menu.Add (0, (int)entry.Key, 0, entry.Value);
      }

      if (DeviceHelper.SupportsSharing) {
        menu.Add (0, (int)ContextMenuItemAction.Share, 0, Vernacular.Catalog.GetString ("Share"));
      }
    }

    public override bool OnContextItemSelected (IMenuItem item)
    {
      bool handled = false;

      var action = (ContextMenuItemAction)item.ItemId;
      var ss_activated = SourceContextActionActivated;
      var ts_activated = TrackContextActionActivated;

      // For a track with a containing source both events fire: the track event first, then the
      // source event below.
      if (context_source is Track && SourceContextForTracks != null && ts_activated != null) {
        ts_activated (context_source as Track, SourceContextForTracks, track_index, action);
        handled = true;
      }

      if (context_source != null && ss_activated != null) {
        ss_activated (context_source, action);
        handled = true;
      }

      // Share runs after the events, so subscribers still see the Share action before the chooser
      // opens.
      if (action == ContextMenuItemAction.Share) {
        var intent = global::Util.AndroidShareHelper.GetShareIntent (context_source);
        StartActivity (Intent.CreateChooser (intent, "Share with"));
        handled = true;
      }

      return handled;
    }

    /// <summary>
    /// Does nothing when the service is unreachable; index is kept for the track event.
    /// </summary>
    public void ShowMenu (Track track, int index, object userData)
    {
      if (!Session.IsSelbevioServiceAccessible) {
        return;
      }

      context_source = track;
      track_index = index;

      var view = userData as View;
      if (view != null && Activity != null) {
        RegisterForContextMenu (view);
        Activity.OpenContextMenu (view);
      }
    }

    public void ShowMenu (Source source, object userData)
    {
      // Null sources, radios and artists get no menu; track_index -1 marks a non-track target.
      if (source == null || source is Radio || source is Artist || !Session.IsSelbevioServiceAccessible) {
        return;
      }

      context_source = source;
      track_index = -1;
      var view = userData as View;
      if (view != null && Activity != null) {
        RegisterForContextMenu (view);
        Activity.OpenContextMenu (view);
      }
    }

    /// <summary>
    /// Set only by ShowMenu and read by the menu callbacks that follow it.
    /// </summary>
    private Source context_source;
    private int track_index;
  }
}
