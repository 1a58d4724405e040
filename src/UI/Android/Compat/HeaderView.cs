/*
 * Provides two implementations of the header interface: ActionBarProxy drives the native action
 * bar, and HeaderView is a custom title layout. Both expose a title, a header mode drawn as
 * drawable levels on the logo and background, and a scope selector that raises ScopeChanged when
 * the selected ScopeAction changes. ActionBarProxy shows scopes through list navigation backed by
 * a ScopeAdapter and hears the user's choice through IOnNavigationListener. HeaderView instead
 * shows a button that opens a single-choice dialog. RegisterScopeButton installs the scope list
 * and an initial selection, and ResetScopeButton removes them and returns to Unset.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using Android.Util;
using Android.Views;

using System.Collections.Generic;

using Hyena;

using Selbevio.Localization;
using Selbevio.UI.Views;

namespace Selbevio.UI.Android.Compat
{
    /// <summary>
    /// Wraps an activity's native action bar. The activity must have one, since the constructor
    /// dereferences it at once.
    /// </summary>
    public class ActionBarProxy : Java.Lang.Object, IDisposable, IAndroidHeaderView,
            ActionBar.IOnNavigationListener
    {
        private Drawable logo;
        private Drawable background;
        private string title;

        private ScopeAdapter scope_adapter;
        private ScopeAction current_scope;
        private IMenu menu;
        
        public ActionBarProxy (Activity activity)
        {
            Activity = activity;
            // The logo and background drawables are kept so that HeaderMode can change their
            // levels later.
            logo = Activity.Resources.GetDrawable (Resource.Drawable.theme_oi_nav_bar_logo);
            background = Activity.Resources.GetDrawable (Resource.Drawable.theme_oi_nav_bar_background);
            
            Activity.ActionBar.SetBackgroundDrawable (background);
            // The title starts empty. UpdateTitle later fills it from Title or hands the space to
            // list navigation.
            Activity.ActionBar.Title = null;
            
            // The home button and logo are set only on API 14 and later. The home button is
            // enabled only if the user was signed in when the proxy was built.
            if ((int)Build.VERSION.SdkInt >= 14) {
                Activity.ActionBar.SetHomeButtonEnabled (Selbevio.Session.IsAuthenticated);
                Activity.ActionBar.SetLogo (logo);
            }
        }
        
        public Activity Activity { get; private set; }

        public string Title {
            get { return title; }
            
            set {
                title = value;
                UpdateTitle ();
            }
        }
        
        public IList<ScopeAction> Actions { get; private set; }

        public ScopeAction CurrentScope {
            get { return current_scope; }
            
            set {
                SetCurrentScope(value, true);
            }
        }
        
        public event Action<ScopeAction> ScopeChanged;
        
        /// <summary>
        /// updateActionBar is false when the change came from the action bar itself, which skips
        /// re-selecting the item and UpdateTitle. Setting the current scope again returns early
        /// without raising ScopeChanged.
        /// </summary>
        private void SetCurrentScope(ScopeAction action, bool updateActionBar)
        {
            if (current_scope == action) {
                return;
            }
            
            current_scope = action;
            if (updateActionBar && scope_adapter != null) {
                for (int i = 0; i < scope_adapter.Count; i++) {
                    var entry = scope_adapter.GetItem(i);
                    
                    if (entry.Action == action) {
                        // Yes, we change the navigation mode twice, 
                        // but that seems to be the only way it'll work...
                        Activity.ActionBar.NavigationMode = ActionBarNavigationMode.List;
                        // The selection uses the adapter index, not the action value. If no entry
                        // matches, nothing is selected, but the scope still changes and
                        // UpdateTitle still runs.
                        Activity.ActionBar.SetSelectedNavigationItem (i);
                        break;
                    }
                }
                
                UpdateTitle ();
            }
            
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            var handler = ScopeChanged;
            if (handler != null) {
                handler (action);
            }
        }

        public IMenu Menu {
            get { return menu; }
            set {
                menu = value;
                if (menu == null) {
                    return;
                }
                
                // Connects the search action view to this activity's searchable configuration, so
                // queries go through the system search manager.
                var item = menu.FindItem(Resource.Id.menuitem_search_view);
                if (item != null) {
                    var searchManager = (SearchManager) Activity.GetSystemService(Context.SearchService);
                    var searchView = (SearchView) item.ActionView;
                    searchView.SetSearchableInfo(searchManager.GetSearchableInfo(Activity.ComponentName));
                }
            }
        }
        
        public HeaderViewMode HeaderMode {
            // The mode is read back from the background's level, which the setter keeps equal to
            // the mode's integer value.
            get { return (HeaderViewMode)background.Level; }
            
            set {
                logo.SetLevel ((int)value);
                background.SetLevel ((int)value);
                // The background is set on the action bar again after its level changes, so the
                // bar shows the updated drawable.
                Activity.ActionBar.SetBackgroundDrawable (background);
            }
        }
        
        /// <summary>
        /// Pairs a scope with its label. ToString returns the label, so the entry displays as its
        /// title.
        /// </summary>
        private struct MenuEntry
        {
            public ScopeAction Action;
            public string Title;

            public MenuEntry (ScopeAction action, string title)
            {
                Action = action;
                Title = title;
            }
            
            public override string ToString()
            {
                return Title;
            }
        }

        private class ScopeAdapter : ArrayAdapter<MenuEntry>
        {
            private ActionBarProxy proxy;
            
            public ScopeAdapter (ActionBarProxy proxy)
                : base (proxy.Activity, global::Android.Resource.Layout.SimpleSpinnerDropDownItem)
            {
                this.proxy = proxy;
            }
        
            /// <summary>
            /// The item id is the ScopeAction's integer value. OnNavigationItemSelected casts it
            /// back to an action, so ids and actions map one to one.
            /// </summary>
            public override long GetItemId (int position)
            {
                return (int)GetItem (position).Action;
            }

            /// <summary>
            /// The collapsed navigation view shows two lines: the proxy's Title above the selected
            /// scope's label. convertView is reused when it is already a TwoLineListItem.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var view = convertView as TwoLineListItem;
                if (view == null) {
                    convertView = LayoutInflater.From (proxy.Activity)
                        .Inflate(Resource.Layout.action_bar_scope, null);
                    
                    view = convertView as TwoLineListItem;
                }

                view.Text1.Text = proxy.Title;
                view.Text2.Text = GetItem(position).Title;
                return view;
            }
        }
        
        private void UpdateTitle ()
        {
            // Once a scope is set, the bar switches to list navigation with no plain title,
            // because the adapter's view already shows the title. With Unset, Title is shown in
            // standard mode.
            if (CurrentScope != ScopeAction.Unset) {
                Activity.ActionBar.Title = null;
                Activity.ActionBar.NavigationMode = ActionBarNavigationMode.List;
            } else {
                Activity.ActionBar.Title = Title;
                Activity.ActionBar.NavigationMode = ActionBarNavigationMode.Standard;
            }
            
            // The logo is used only when there is no title.
            Activity.ActionBar.SetDisplayUseLogoEnabled (Title == null);
        }
        
        /// <summary>
        /// Each call builds a new adapter, labelling every action through GetScopeTitle, and keeps
        /// the caller's list as Actions. The selection then goes through CurrentScope, which
        /// selects the matching entry and raises ScopeChanged if the scope differs from the current
        /// one.
        /// </summary>
        public void RegisterScopeButton (IList<ScopeAction> actions, ScopeAction selected = ScopeAction.Unset)
        {
            scope_adapter = new ScopeAdapter (this);
            foreach (var action in actions) {
                scope_adapter.Add (new MenuEntry (action, ActionBarHelper.GetScopeTitle (action)));
            }
            Activity.ActionBar.SetListNavigationCallbacks (scope_adapter, this);
            
            Actions = actions;
            CurrentScope = selected;
        }
        
        public void ResetScopeButton ()
        {
            // The scope is reset while the adapter still exists, so the setter still runs
            // UpdateTitle and returns the bar to standard mode before the adapter and callbacks
            // are cleared.
            Actions = null;
            CurrentScope = ScopeAction.Unset;
            
            scope_adapter = null;            
            Activity.ActionBar.SetListNavigationCallbacks (null, null);
        }

        #region INavigationListener implementation
        
        /// <summary>
        /// The action bar calls this when the user picks an entry, and itemId comes from
        /// ScopeAdapter.GetItemId. Passing false avoids re-selecting the item the bar has just
        /// reported, and returning true marks the event as handled.
        /// </summary>
        public bool OnNavigationItemSelected (int itemPosition, long itemId)
        {
            SetCurrentScope ((ScopeAction)itemId, false);
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Custom title bar for activities without a native action bar. It inflates the header layout
    /// into itself.
    /// </summary>
    public class HeaderView : RelativeLayout, IAndroidHeaderView
    {
        private const string TAG = "HeaderView";
        private Context context;
        private TextView title;
        private ImageView logo;
        private Button scope_button;
        private ScopeAction current_scope;
       
        /// <summary>
        /// Each constructor calls LoadLayout, so the view works both when created in code and when
        /// inflated from XML.
        /// </summary>
        public HeaderView (Context context)
            : base (context)
        {
            LoadLayout (context, null);
        }

        public HeaderView (Context context, IAttributeSet attrs)
            : base (context, attrs)
        {
            LoadLayout (context, attrs);
        }

        public HeaderView (Context context, IAttributeSet attrs, int defStyle)
            : base (context, attrs, defStyle)
        {
            LoadLayout (context, attrs);
        }
        
        public event Action<ScopeAction> ScopeChanged;

        private void LoadLayout (Context context, IAttributeSet attrs)
        {
            this.context = context;
            // Inflating with attachToRoot set to true makes the header layout's views children of
            // this RelativeLayout, which lets the lookups below find them.
            LayoutInflater.From (context).Inflate (Resource.Layout.header, this, true);

            title = FindViewById<TextView> (Resource.Id.title);
            logo = FindViewById<ImageView> (Resource.Id.logo);
            scope_button = FindViewById<Button> (Resource.Id.header_scope_button);

            // Init the appropriate images and backgrounds given the default header state
            logo.SetImageResource (Resource.Drawable.theme_oi_nav_bar_logo);
            this.SetBackgroundResource (Resource.Drawable.theme_oi_nav_bar_background);
        }
        
        public HeaderViewMode HeaderMode {
            // As in the proxy, the mode is stored as the background drawable's level.
            get { return (HeaderViewMode)Background.Level; }
            set {
                // Player mode centres the title. Every other mode left-aligns it.
                if (value == HeaderViewMode.Player) {
                    title.Gravity = GravityFlags.Center;
                } else {
                    title.Gravity = GravityFlags.Left;
                }
                if (logo != null) {
                    logo.SetImageLevel ((int)value);
                }
                if (Background != null) {    
                    Background.SetLevel ((int)value);
                }
            }
        }

        public IList<ScopeAction> Actions { get; private set; }

        public ScopeAction CurrentScope {
            get { return current_scope; }
            
            set {
                // A repeated value is ignored, so ScopeChanged fires only on a real change.
                if (current_scope == value) {
                    return;
                }
                
                current_scope = value;
                if (value != ScopeAction.Unset) {
                    string title = ActionBarHelper.GetScopeTitle (value);
                    // The button text is a space, the scope label, another space and a down
                    // arrowhead.
                    scope_button.Text = Vernacular.Catalog.Format (" {0} {1}", title,
                        SelbevioCatalog.DownArrowHead);
                    scope_button.Visibility = ViewStates.Visible;
                } else {
                    scope_button.Visibility = ViewStates.Gone;
                }
                
                var handler = ScopeChanged;
                if (handler != null) {
                    handler (value);
                }
            }
        }
        
        public string Title {
            get { return title.Text; }
            
            set {
                title.Text = value;
                // A non-empty title replaces the logo. A null or empty title hides the title view
                // and shows the logo.
                if (!String.IsNullOrEmpty (value)) {
                    logo.Visibility = ViewStates.Gone;
                    this.title.Visibility = ViewStates.Visible;
                } else {
                    this.title.Visibility = ViewStates.Gone;
                    logo.Visibility = ViewStates.Visible;
                }
            }
        }
        
        public void RegisterScopeButton (IList<ScopeAction> actions, ScopeAction selected = ScopeAction.Unset)
        {
            // Subscribes the click handler, which ResetScopeButton removes again, so the two calls
            // are meant to be paired.
            scope_button.Click += OnScopeButtonClicked;
        
            Actions = actions;
            CurrentScope = selected;
        }
        
        public void ResetScopeButton ()
        {
            Actions = null;
            CurrentScope = ScopeAction.Unset;
            
            scope_button.Click -= OnScopeButtonClicked;
        }

        private void OnScopeButtonClicked (object sender, EventArgs args)
        {
            // With no scopes registered, a click does nothing.
            if (Actions == null || Actions.Count == 0) {
                return;
            }
        
            string [] names = new string [Actions.Count];
            // selected stays -1 when the current scope is not in Actions, so the dialog opens with
            // no item checked.
            int selected = -1;
            for (int i = 0; i < Actions.Count; i++) {
                if (Actions [i] == CurrentScope) {
                    selected = i;
                }
                names [i] = ActionBarHelper.GetScopeTitle (Actions [i]);
            }
            
            new AlertDialog.Builder (context)
                .SetCancelable (true)
                .SetSingleChoiceItems (names, selected, delegate (object o, DialogClickEventArgs e) {
                    // Actions is checked again because ResetScopeButton may clear it while the
                    // dialog is open. A valid pick sets CurrentScope, which raises ScopeChanged,
                    // and the dialog is dismissed either way.
                    if (Actions != null && e.Which < Actions.Count) {
                        CurrentScope = Actions [e.Which];
                    }
                    (o as AlertDialog).Dismiss ();
                }).Create().Show();
        }
    }
}
