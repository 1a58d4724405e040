/*
 * Shows account, streaming, sync and connection state, and forwards user actions to the settings,
 * log-submit and connection-status presenters created in CreatePresenters. Most public events use
 * custom accessors that attach handlers straight to buttons in view_holder, so they can only be
 * added or removed while a view exists, between CreateView and DestroyView. The two option buttons
 * open context menus; the chosen item is mapped to a setting and raised through
 * HighQualityStreamSettingChosen and AutoSyncSettingChosen. Presenters push state back through the
 * Set* and On*Started/Finished methods, which swap buttons with progress indicators.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Graphics.Drawables;

using Selbevio.MobileCarrier;
using Selbevio.Player;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;
using Selbevio.UI;
using Selbevio.Local;
using Selbevio.Localization;

namespace Selbevio.Fragments
{
    public class SettingsFragment : BaseFragment, ISettingsView, ISubmitLogView, IConnectionStatusView
    {
        const string TAG = "SettingsFragment";

        public event EventHandler RefreshNeeded;
        public event Action<object, HighQualityStreamSetting> HighQualityStreamSettingChosen;
        public event Action<object, AutoSyncSetting> AutoSyncSettingChosen;

        /// <summary>
        /// Handlers are also kept in gift_card_activated, so OnResume can invoke them without a
        /// click when the arguments ask for the redeem dialog.
        /// </summary>
        public event EventHandler GiftCardButtonActivated
        {
            add 
            {
                view_holder.gift_card_button.Click += value;
                gift_card_activated += value;
            }
            remove 
            {
                view_holder.gift_card_button.Click -= value;
                gift_card_activated -= value;
            }
        }

        public event EventHandler SubscribeButtonActivated
        {
            add { view_holder.subscribe_button.Click += value; }
            remove { view_holder.subscribe_button.Click -= value; }
        }

        public event EventHandler TermsOfServiceActivated
        {
            add { view_holder.terms_of_service_view.Click += value; }
            remove { view_holder.terms_of_service_view.Click -= value; }
        }

        public event EventHandler PrivacyPolicyActivated
        {
            add { view_holder.privacy_policy_view.Click += value; }
            remove { view_holder.privacy_policy_view.Click -= value; }
        }

        public event EventHandler SubmitLogActivated
        {
            add { view_holder.submit_log_button.Click += value; }
            remove { view_holder.submit_log_button.Click -= value; }
        }

        public event EventHandler ConnectionStatusActivated
        {
            add { view_holder.toggle_connection_button.Click += value; }
            remove { view_holder.toggle_connection_button.Click -= value; }
        }

        /// <summary>
        /// Set from saved state in CreatePresenters. When true, OnResume skips the redeem dialog
        /// requested by the arguments.
        /// </summary>
        bool suppress_redeem_dialog = false;
        SettingsFragmentViewHolder view_holder;
        EventHandler gift_card_activated;

        protected override void CreatePresenters(Bundle savedInstanceState)
        {
            // A null bundle or a missing key gives false, so only a fresh creation can show the
            // redeem dialog.
            suppress_redeem_dialog = savedInstanceState != null ? savedInstanceState.GetBoolean("suppress_redeem_dialog") : false;
            AddPresenter<SettingsPresenter>(() =>
            {
                return new SettingsPresenter(this);
            });
            AddPresenter<SubmitLogPresenter>(() =>
            {
                return new SubmitLogPresenter(this);
            });
            AddPresenter<ConnectionStatusPresenter>(() =>
            {
                return new ConnectionStatusPresenter(this);
            });
        }

        protected override View CreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.settings, container, false);
            view_holder = new SettingsFragmentViewHolder(this, view);

            // Registering these buttons lets the click handlers below open their context menus
            // through Activity.OpenContextMenu.
            RegisterForContextMenu(view_holder.auto_sync_option_button);
            RegisterForContextMenu(view_holder.high_quality_option_button);

            view_holder.auto_sync_option_button.Click += OnAutoSyncButtonClick;
            view_holder.high_quality_option_button.Click += OnHighQualityButtonClick;
            view_holder.help_item_container.Click += OnHelpButtonClick;

            return view;
        }

        /// <summary>
        /// Removes only the three handlers CreateView added, then clears view_holder. After this,
        /// the event accessors and Set* methods need CreateView to run again before they can be
        /// used.
        /// </summary>
        protected override void DestroyView()
        {
            view_holder.auto_sync_option_button.Click -= OnAutoSyncButtonClick;
            view_holder.high_quality_option_button.Click -= OnHighQualityButtonClick;
            view_holder.help_item_container.Click -= OnHelpButtonClick;

            view_holder = null;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Always stores true, so any recreation from this bundle sets suppress_redeem_dialog
            // and does not show the redeem dialog again.
            outState.PutBoolean("suppress_redeem_dialog", true);
        }

        public override void OnResume()
        {
            base.OnResume();

            // Only the presence of the key matters; its stored value is never read.
            if (Arguments != null && Arguments.ContainsKey("show_redeem_dialog"))
            {
                // Nag events stay suppressed until OnStop clears the flag. The flag is set even
                // when the dialog itself is skipped.
                Session.SubscriptionMonitor.SuppressNagEvents = true;
                var ev = gift_card_activated;
                if (ev != null && !suppress_redeem_dialog)
                {
                    ev(this, EventArgs.Empty);
                }
            }

            // Every resume asks listeners to refresh, and this happens after any redeem dialog has
            // been triggered.
            var next = RefreshNeeded;
            if (next != null)
                next(this, EventArgs.Empty);
        }

        public override void OnStop()
        {
            base.OnStop();
            Session.SubscriptionMonitor.SuppressNagEvents = false;
        }

        /// <summary>
        /// Maps the current auto-sync setting to the menu item id that should show as checked.
        /// Values outside the three cases return -1, and the initial value is always overwritten by
        /// the switch.
        /// </summary>
        int MenuResourceForAutoSyncSetting(AutoSyncSetting setting)
        {
            int resource = Resource.Id.auto_sync_option_never;
            switch (setting)
            {
                case AutoSyncSetting.WiFiOrCellular:
                    resource = Resource.Id.auto_sync_option_always;
                    break;
                case AutoSyncSetting.WiFiOnly:
                    resource = Resource.Id.auto_sync_option_wifi_only;
                    break;
                case AutoSyncSetting.Off:
                    resource = Resource.Id.auto_sync_option_never;
                    break;
                default:
                    resource = -1;
                    break;
            }
            return resource;
        }

        /// <summary>
        /// Same mapping for the stream quality menu. An unknown setting returns -1, so
        /// OnCreateContextMenu finds no item to check.
        /// </summary>
        int MenuResourceForHighQualitySetting(HighQualityStreamSetting setting)
        {
            int resource = Resource.Id.high_quality_stream_option_always;
            switch(setting)
            {
                case HighQualityStreamSetting.Always:
                    resource = Resource.Id.high_quality_stream_option_always;
                    break;
                case HighQualityStreamSetting.WiFiOnly:
                    resource = Resource.Id.high_quality_stream_option_wifi_only;
                    break;
                case HighQualityStreamSetting.Never:
                    resource = Resource.Id.high_quality_stream_option_disabled;
                    break;
                default:
                    resource = -1;
                    break;
            }
            return resource;
        }

        public override void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
        {
            base.OnCreateContextMenu(menu, v, menuInfo);
            // Without an activity there is no MenuInflater, so the menu is left empty.
            if (Activity == null) return;

            int menuResource = 0;
            string title = null;
            int menuIdForCurrentSetting = 0;

            // Any other view is treated as the high-quality button, because these are the only two
            // views registered for context menus.
            if (v == view_holder.auto_sync_option_button)
            {
                title = Vernacular.Catalog.GetString("Sync Automatically", null);
                menuResource = Resource.Menu.auto_sync_options;
                menuIdForCurrentSetting = MenuResourceForAutoSyncSetting(Session.EnableAutoSyncing);
            }
            else
            {
                title = Vernacular.Catalog.GetString("Stream High-Quality Audio", null);
                menuResource = Resource.Menu.stream_quality_options;
                menuIdForCurrentSetting = MenuResourceForHighQualitySetting(Session.EnableHighQualityStreams);
            }

            Activity.MenuInflater.Inflate(menuResource, menu);
            menu.SetHeaderTitle(title);

            // For example, a session auto-sync value of WiFiOnly gives auto_sync_option_wifi_only,
            // and that item is shown checked.
            var item = menu.FindItem(menuIdForCurrentSetting);
            if (item != null)
            {
                item.SetChecked(true);
            }
        }

        /// <summary>
        /// Starts from the current session values and changes only the one that matches the chosen
        /// item, then raises both events. Listeners therefore get one new value and one unchanged
        /// value. For example, choosing auto_sync_option_never while high quality is Always raises
        /// Always and then Off.
        /// </summary>
        public override bool OnContextItemSelected(IMenuItem item)
        {
            var autoSyncSetting = Session.EnableAutoSyncing;
            var hqSetting = Session.EnableHighQualityStreams;
            var itemId = item.ItemId;
            switch (itemId)
            {
                case Resource.Id.high_quality_stream_option_always:
                    hqSetting = HighQualityStreamSetting.Always;
                    break;
                case Resource.Id.high_quality_stream_option_disabled:
                    hqSetting = HighQualityStreamSetting.Never;
                    break;
                case Resource.Id.high_quality_stream_option_wifi_only:
                    hqSetting = HighQualityStreamSetting.WiFiOnly;
                    break;
                case Resource.Id.auto_sync_option_always:
                    autoSyncSetting = AutoSyncSetting.WiFiOrCellular;
                    break;
                case Resource.Id.auto_sync_option_never:
                    autoSyncSetting = AutoSyncSetting.Off;
                    break;
                case Resource.Id.auto_sync_option_wifi_only:
                    autoSyncSetting = AutoSyncSetting.WiFiOnly;
                    break;
                default:
                    // Ids outside the two settings menus throw here instead of being passed to the
                    // base class.
                    throw new ArgumentOutOfRangeException("Context menu item id is not supported");
            }

            // Checks the chosen item. The session setting itself only changes if a listener of the
            // events below applies it.
            item.SetChecked(true);

            var hqStreamEvent = HighQualityStreamSettingChosen;
            if (hqStreamEvent != null)
            {
                hqStreamEvent(this, hqSetting);
            }

            var autoSyncEvent = AutoSyncSettingChosen;
            if (autoSyncEvent != null)
            {
                autoSyncEvent(this, autoSyncSetting);
            }

            return true;
        }

        /// <summary>
        /// Start and finish calls each flip the gift card button and its indicator, so they must
        /// come in pairs. The success flag does not affect the view.
        /// </summary>
        public void OnGiftCardApplyStarted()
        {
            ToggleGiftCardButtonProgress();
        }

        public void OnGiftCardApplyFinished(bool success)
        {
            ToggleGiftCardButtonProgress();
        }

        /// <summary>
        /// Subscribe and mobile-trial starts share the same toggle as their finish calls, so each
        /// start must be matched by one finish.
        /// </summary>
        public void OnSubscribeStarted()
        {
            ToggleSubscribeButtonProgress();
        }

        public void OnSubscribeFinished(bool success)
        {
            ToggleSubscribeButtonProgress();
        }

        public void OnStartMobileTrialStarted()
        {
            ToggleSubscribeButtonProgress();
        }

        /// <summary>
        /// When no message is given, a default is picked from success. After the toggle, the button
        /// and indicator are both hidden whatever the outcome, which removes the subscribe option
        /// from this view.
        /// </summary>
        public void OnStartMobileTrialFinished(bool success, string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                message = success ? Vernacular.Catalog.GetString("Your trial of [product_name] mobile access starts now. Enjoy unlimited music on your mobile devices.", null) : Vernacular.Catalog.GetString("An error occurred, please try again.", null);
            }

            // Mobile-trial results go through a four-argument DialogManager.Show overload, while
            // log submission uses a three-argument one.
            DialogManager.Show(null, message, null, true);

            ToggleSubscribeButtonProgress();
            view_holder.subscribe_button.Visibility = ViewStates.Gone;
            view_holder.subscribe_progress_indicator.Visibility = ViewStates.Gone;
        }

        void ToggleSubscribeButtonProgress()
        {
            ToggleButtonProgress(view_holder.subscribe_button, view_holder.subscribe_progress_indicator);
        }

        void ToggleGiftCardButtonProgress()
        {
            ToggleButtonProgress(view_holder.gift_card_button, view_holder.gift_card_progress_indicator);
        }

        /// <summary>
        /// The swap is decided only by the button's current visibility. A Gone or Invisible button
        /// is shown and the indicator hidden; a visible button is replaced by the indicator. Calls
        /// out of order therefore leave the states inverted.
        /// </summary>
        void ToggleButtonProgress(Button button, View progressView)
        {
            if (button.Visibility != ViewStates.Visible)
            {
                progressView.Visibility = ViewStates.Gone;
                button.Visibility = ViewStates.Visible;
            }
            else
            {
                progressView.Visibility = ViewStates.Visible;
                button.Visibility = ViewStates.Gone;
            }
        }

        public void SetEmail(string email)
        {
            view_holder.email_view.Text = email;
        }

        public void SetUserName(string name)
        {
        }

        public void SetUserIcon(Uri icon)
        {
        }

        /// <summary>
        /// The subtitle row is hidden when the subtitle is null or empty and shown with the text
        /// otherwise.
        /// </summary>
        public void SetAccountType(string account_type, string subtitle)
        {
            view_holder.account_type_view.Text = account_type;
            if (string.IsNullOrEmpty(subtitle))
            {
                view_holder.account_type_subtitle.Visibility = ViewStates.Gone;
            }
            else
            {
                view_holder.account_type_subtitle.Visibility = ViewStates.Visible;
                view_holder.account_type_subtitle.Text = subtitle;
            }
        }

        public void SetHighQualityStreamSetting(HighQualityStreamSetting setting)
        {
            view_holder.stream_quality_status_view.Text = SelbevioCatalog.GetHighQualityStreamSettingString(setting);
        }

        /// <summary>
        /// status_icon and toggle_icon decide whether the shared synced drawable appears. It sits
        /// at the right end of the status text and at the left of the toggle button, following the
        /// left, top, right, bottom argument order used below.
        /// </summary>
        public void SetConnectionStatus(bool status_icon, string status, bool toggle_visible, bool toggle_icon, string toggle_status)
        {
            view_holder.connection_status_view.Text = status;

            if (toggle_visible)
            {
                view_holder.toggle_connection_button.Visibility = ViewStates.Visible;
                view_holder.toggle_connection_button.Text = toggle_status;
            }
            else
            {
                // A hidden toggle button keeps its previous text, and the compound drawable is
                // still updated below.
                view_holder.toggle_connection_button.Visibility = ViewStates.Gone;
            }

            var leftDrawableStatus = !status_icon ? (Drawable)null : view_holder.synced_drawable;
            var leftDrawableToggle = !toggle_icon ? (Drawable)null : view_holder.synced_drawable;

            view_holder.connection_status_view.SetCompoundDrawablesWithIntrinsicBounds(null, null, leftDrawableStatus, null);
            view_holder.toggle_connection_button.SetCompoundDrawablesWithIntrinsicBounds(leftDrawableToggle, null, null, null);
        }

        public void SetAutoSyncStatus(AutoSyncSetting setting)
        {
            view_holder.auto_sync_status_view.Text = SelbevioCatalog.GetAutoSyncStatusString(setting);
        }

        /// <summary>
        /// The fine print follows the button's visibility. The progress indicator is always hidden,
        /// which ends any pending subscribe progress state.
        /// </summary>
        public void SetSubscribeButtonVisible(bool visible)
        {
            var subscribe_status = visible
                                 ? ViewStates.Visible
                                 : ViewStates.Gone;
            view_holder.subscribe_button.Visibility = subscribe_status;
            view_holder.subscription_fine_print.Visibility = subscribe_status;
            view_holder.subscribe_progress_indicator.Visibility = ViewStates.Gone;
        }

        public void SetSubscribeButtonEnabled(bool enabled)
        {
            view_holder.subscribe_button.Enabled = enabled;
        }

        public void SetGiftCardButtonEnabled(bool enabled)
        {
            view_holder.gift_card_button.Enabled = enabled;
        }

        public void SetSubscribeButtonTitle(string title)
        {
            view_holder.subscribe_button.Text = title;
        }

        public void OnSubmitLogStarted()
        {
            view_holder.submit_log_button.Visibility = ViewStates.Gone;
            view_holder.submit_log_progress_indicator.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Restores the button whatever the result, then shows a thank-you message on success or a
        /// generic error on failure.
        /// </summary>
        public void OnSubmitLogFinished(bool success)
        {
            view_holder.submit_log_button.Visibility = ViewStates.Visible;
            view_holder.submit_log_progress_indicator.Visibility = ViewStates.Gone;

            string message = Vernacular.Catalog.GetString("Thank you for helping us troubleshoot and improve [product_name].", null);
            if (!success)
            {
                message = Vernacular.Catalog.GetString("An error occurred, please try again.", null);
            }
            
            DialogManager.Show(null, message, true);
        }

        public void SetServiceAvailable(bool available)
        {
        }

        /// <summary>
        /// A normal click also opens the context menu registered in CreateView. Nothing happens
        /// while the fragment is detached from its activity.
        /// </summary>
        void OnAutoSyncButtonClick(object sender, EventArgs args)
        {
            if (Activity != null)
                Activity.OpenContextMenu(view_holder.auto_sync_option_button);
        }

        void OnHighQualityButtonClick(object sender, EventArgs args)
        {
            if (Activity != null)
                Activity.OpenContextMenu(view_holder.high_quality_option_button);
        }

        void OnHelpButtonClick(object sender, EventArgs args)
        {
            NavigationManager.NavigateToExternalUri(Partner.HelpUri);
        }

        /// <summary>
        /// Holds view references looked up once per CreateView, together with the synced icon. It
        /// lives until DestroyView drops it.
        /// </summary>
        class SettingsFragmentViewHolder
        {
            public Drawable synced_drawable;

            public TextView account_type_view;
            public TextView account_type_subtitle;
            public TextView email_view;
            public TextView stream_quality_status_view;
            public TextView connection_status_view;
            public Button toggle_connection_button;
            public TextView auto_sync_status_view;

            public ImageButton auto_sync_option_button;
            public ImageButton high_quality_option_button;
            public Button subscribe_button;
            public Button gift_card_button;
            public Button submit_log_button;

            public View subscribe_progress_indicator;
            public View gift_card_progress_indicator;
            public View submit_log_progress_indicator;

            public View terms_of_service_view;
            public View privacy_policy_view;

            public TextView subscription_fine_print;
            public TextView company_address;

            public View help_item_container;

            public SettingsFragmentViewHolder(SettingsFragment fragment, View view)
            {
                // Reads through the fragment's Resources, so the holder can only be built while
                // the fragment is attached.
                synced_drawable = fragment.Resources.GetDrawable(Resource.Drawable.synced_icon);

                account_type_view = view.FindViewById<TextView>(Resource.Id.account_type);
                account_type_subtitle = view.FindViewById<TextView>(Resource.Id.account_type_subtitle);
                email_view = view.FindViewById<TextView>(Resource.Id.account_email);
                stream_quality_status_view = view.FindViewById<TextView>(Resource.Id.stream_quality_status);
                connection_status_view = view.FindViewById<TextView>(Resource.Id.connection_status);
                toggle_connection_button = view.FindViewById<Button>(Resource.Id.toggle_connection_button);
                auto_sync_status_view = view.FindViewById<TextView>(Resource.Id.auto_sync_status);
                auto_sync_option_button = view.FindViewById<ImageButton>(Resource.Id.auto_sync_options_button);
                high_quality_option_button = view.FindViewById<ImageButton>(Resource.Id.streaming_options_button);
                subscribe_button = view.FindViewById<Button>(Resource.Id.subscribe_button);
                subscribe_progress_indicator = view.FindViewById<View>(Resource.Id.subscribe_progress_indicator);
                gift_card_progress_indicator = view.FindViewById<View>(Resource.Id.gift_card_progress_indicator);
                submit_log_progress_indicator = view.FindViewById<View>(Resource.Id.submit_log_progress_indicator);
                terms_of_service_view = view.FindViewById<View>(Resource.Id.terms_of_service_item_container);
                privacy_policy_view = view.FindViewById<View>(Resource.Id.privacy_policy_item_container);
                gift_card_button = view.FindViewById<Button>(Resource.Id.gift_card_button);
                subscription_fine_print = view.FindViewById<TextView>(Resource.Id.subscription_fine_print);
                company_address = view.FindViewById<TextView>(Resource.Id.company_address);
                submit_log_button = view.FindViewById<Button>(Resource.Id.submit_log_button);
                help_item_container = view.FindViewById<View>(Resource.Id.help_item_container);

                // Gives the status row a fixed height equal to the icon's intrinsic height.
                connection_status_view.SetHeight(synced_drawable.IntrinsicHeight);

                string copy_right = Vernacular.Catalog.Format(Vernacular.Catalog.GetString("Version {0}", "{0} is the version number"), Application.Instance.AppVersion) + " - " + Partner.CopyrightMessage;
                view.FindViewById<TextView>(Resource.Id.copyright_info).Text = copy_right;

                company_address.Text = "Example Media, Inc. P.O. Box 100, Anytown, ZZ 00000";

                // The fine print is formatted, and it and the company address made visible, only
                // for this one carrier type. Otherwise their visibility stays as the layout
                // defines it.
                if (MobileCarrierHelper.MobileCarrierType == MobileCarrierType.SYRAFEN)
                {
                    // Placeholder markers are turned into <b> tags before HTML parsing, so a
                    // translation must keep the markers to get bold text.
                    string subscription_finePrintStr = Vernacular.Catalog.GetString(@"%(strong)Try free for 30 days.%(endStrong) $9.99/month + sales tax billed to your SYRAFEN account when free trial ends. Cancel any time.", @"please be careful to preserve the %(strong) tags").Replace("%(strong)", "<b>").Replace("%(endStrong)", "</b>");
                    subscription_fine_print.SetText(Html.FromHtml(subscription_finePrintStr), TextView.BufferType.Spannable);

                    subscription_fine_print.Visibility = ViewStates.Visible;
                    company_address.Visibility = ViewStates.Visible;
                }
            }
        }
    }
}
