/*
 * Shows one row of a list: an optional image, up to three text lines, an explicit marker, a sync
 * progress bar and an action button. The sub-views are looked up once by resource id, and any view
 * a layout lacks stays null and is skipped by every setter. SetText chooses which lines are
 * visible, and SetSource then sets progress, action icon, explicit marker and availability from a
 * Source. SetProgress reads the visibility of the secondary line, so SetText should run before
 * SetSource on each bind. Subclasses change only the header layout and background drawable through
 * the two virtual ids.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Selbevio.Data;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;

namespace Selbevio.UI.Android {
    public class ListItemView : LayoutView {
        protected AsyncImageView image_view;
        protected LinearLayout primary_container;
        protected TextView primary_textview;
        protected TextView explicit_textview;
        protected TextView secondary_textview;
        protected TextView tertiary_textview;

        ProgressBar progress_bar;
        ImageButton action_button;

        /// <summary>
        /// Click and focus are enabled only when a row listener is given. The action listener
        /// serves both the action button and a long press on the row.
        /// </summary>
        public ListItemView(Context context, int resource, IOnClickListener activated_listener = null, IOnClickListener action_activated_listener = null, bool setBackgroundResource = true) : base(context, resource) {
            SetupResources();
            if (setBackgroundResource) {
                SetBackgroundResource(BackgroundResourceId);
            }
            if (activated_listener != null) {
                SetOnClickListener(activated_listener);
                Clickable = true;
                Focusable = true;
            }
            if (action_activated_listener != null) {
                if (action_button != null) {
                    action_button.Focusable = false;
                    action_button.SetOnClickListener(action_activated_listener);
                }
                // A long press calls the action listener with the row itself rather than the
                // button. Marking the event handled keeps the press from also counting as a normal
                // click.
                LongClick += (o, args) => {
                    action_activated_listener.OnClick(this);
                    args.Handled = true;
                };
            }
        }

        /// <summary>
        /// Uses the default list_item layout and keeps the default row background.
        /// </summary>
        public ListItemView(Context context, IOnClickListener activated_listener = null, IOnClickListener action_activated_listener = null) : this(context, Resource.Layout.list_item, activated_listener, action_activated_listener) {}
        /// <summary>
        /// When built from XML, the view inflates HeaderLayoutId into itself instead of a row
        /// layout. It sets no background and no listeners.
        /// </summary>
        public ListItemView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
            LayoutInflater.From(context).Inflate(HeaderLayoutId, this, true);
            SetupResources();
        }
        public ListItemView(Context context, IAttributeSet attrs) : this(context, attrs, 0) {}

        /// <summary>
        /// Adding a handler also gives the image the selector background and 10 px padding on each
        /// side, so it looks tappable. If the layout has no image view, handlers are silently
        /// dropped.
        /// </summary>
        public event EventHandler ImageClick {
            add {
                if (image_view == null) return;
                image_view.SetBackgroundResource(BackgroundResourceId);
                image_view.SetPadding(10, 10, 10, 10);
                image_view.Click += value;
            }
            remove {
                if (image_view == null) return;
                image_view.Click -= value;
            }
        }

        public event EventHandler ActionButtonClick {
            add {
                if (action_button == null) return;
                action_button.Click += value;
            }
            remove {
                if (action_button == null) return;
                action_button.Click -= value;
            }
        }

        protected virtual int HeaderLayoutId {
            get { return Resource.Layout.source_list_header; }
        }

        protected virtual int BackgroundResourceId {
            get { return Resource.Drawable.list_selector; }
        }

        /// <summary>
        /// The tag is copied onto the action button, so a listener that receives the button sees
        /// the same row tag as one that receives the row.
        /// </summary>
        public override Java.Lang.Object Tag {
            get {
                return base.Tag;
            }
            set {
                base.Tag = value;
                if (action_button != null) {
                    action_button.Tag = value;
                }
            }
        }

        public ViewStates ImageVisibility {
            set { SetVisibility(value, image_view); }
        }

        /// <summary>
        /// SetupResources sets this to true and SetSource recomputes it. SetActionButton reads it
        /// to pick between the full icon set and the save-only icon.
        /// </summary>
        public bool IsActionButtonClickable { get; set; }

        public bool UnloadImageOnWindowVisibilityChange {
            set {
                if (image_view == null) return;
                image_view.UnloadOnWindowVisibilityChanged = value;
            }
        }

        /// <summary>
        /// Only true has an effect: the primary container (or the primary line when there is none)
        /// and the progress bar are re-laid out centered. Setting false does not undo this.
        /// </summary>
        public bool IsSingleLine {
            set {
                if (value == true) {
                    if (primary_container != null) {
                        SetCenterVertical(primary_container);
                    } else {
                        SetCenterVertical(primary_textview);
                    }
                    SetCenterVertical(progress_bar);
                }
            }
        }

        void SetupResources() {
            IsActionButtonClickable = true;
            image_view = FindViewById<AsyncImageView>(Resource.Id.image);
            primary_container = FindViewById<LinearLayout>(Resource.Id.primary_container);
            primary_textview = FindViewById<TextView>(Resource.Id.primary);
            explicit_textview = FindViewById<TextView>(Resource.Id.explicitmarker);
            secondary_textview = FindViewById<TextView>(Resource.Id.secondary);
            tertiary_textview = FindViewById<TextView>(Resource.Id.tertiary);
            progress_bar = FindViewById<ProgressBar>(Resource.Id.progress_bar);
            action_button = FindViewById<ImageButton>(Resource.Id.action_button);
        }

        /// <summary>
        /// A null uri hides the image. A uri equal to the current one is not reloaded, so rebinding
        /// the same row does not flash the placeholder. Otherwise the placeholder is shown until
        /// the image store delivers the image at the view's layout size.
        /// </summary>
        public void SetImageUri(Uri uri) {
            if (image_view == null) return;
            image_view.Visibility = uri == null ? ViewStates.Gone : ViewStates.Visible;
            if (uri != null && image_view.Uri != uri) { // we do double load, so don't just always load up
                image_view.SetImageResource(Resource.Drawable.placeholder);
                image_view.LoadUriFromImageStore(uri, image_view.LayoutParameters.Width, image_view.LayoutParameters.Height);
            }
        }

        /// <summary>
        /// Hides the secondary and tertiary lines but leaves the progress bar as it is.
        /// </summary>
        public void SetText(string primary) {
            SetTextViewState(primary_textview, primary);
            SetVisibility(ViewStates.Gone, secondary_textview, tertiary_textview);
        }

        /// <summary>
        /// An empty secondary string hides that line, as with any line set through
        /// SetTextViewState.
        /// </summary>
        public void SetText(string primary, string secondary) {
            SetTextViewState(primary_textview, primary);
            SetTextViewState(secondary_textview, secondary);
            SetVisibility(ViewStates.Gone, tertiary_textview, progress_bar);
        }

        public void SetText(string primary, string secondary, string tertiary) {
            SetTextViewState(primary_textview, primary);
            SetTextViewState(secondary_textview, secondary);
            SetTextViewState(tertiary_textview, tertiary);
            SetVisibility(ViewStates.Gone, progress_bar);
        }

        /// <summary>
        /// A null source resets the row to no progress, no action button, no marker and enabled
        /// text. Artists and radios get an action button that shows only the save icon or nothing.
        /// Only tracks and albums are greyed out according to CanStream.
        /// </summary>
        public void SetSource (Source source, Source context_source = null) {
            if (source == null) {
                SetProgress(false, 0);
                SetActionButton(null);
                SetExplicit(false);
                SetAvailable(true);
            } else {
                // The as-casts act as type tests: the flag is true unless the source is an Artist
                // or a Radio.
                IsActionButtonClickable = (source as Artist == null && source as Radio == null);
                SetProgress(source.IsSyncing, source.SyncProgress);
                SetActionButton(source.GetCollectionState(context_source));
                SetExplicit(source.IsExplicit);
                if (source as Track != null || source as Album != null) {
                    SetAvailable(source.CanStream);
                } else {
                    SetAvailable(true);
                }
            }
        }

        /// <summary>
        /// The view is removed from its parent and added back with new RelativeLayout parameters.
        /// These center it vertically and keep it between the image and the action button when
        /// those exist. This assumes the parent accepts RelativeLayout parameters.
        /// </summary>
        void SetCenterVertical (View view) {
            if (view == null) return;
            var parent = (IViewManager) view.Parent;
            parent.RemoveView(view);
            RelativeLayout.LayoutParams new_params = new RelativeLayout.LayoutParams(view.LayoutParameters);
            new_params.AddRule(LayoutRules.CenterVertical);
            if (image_view != null) {
                new_params.AddRule(LayoutRules.RightOf, Resource.Id.image);
            }
            if (action_button != null) {
                new_params.AddRule(LayoutRules.LeftOf, Resource.Id.action_button);
            }
            parent.AddView(view, new_params);
        }

        /// <summary>
        /// Enables or disables each text line and the explicit marker that the layout has.
        /// </summary>
        public void SetAvailable(bool isEnabled) {
            if (primary_textview != null) {
                primary_textview.Enabled = isEnabled;
            }

            if (secondary_textview != null) {
                secondary_textview.Enabled = isEnabled;
            }

            if (tertiary_textview != null) {
                tertiary_textview.Enabled = isEnabled;
            }

            if (explicit_textview != null) {
                explicit_textview.Enabled = isEnabled;
            }
        }

        /// <summary>
        /// false maps to Gone, not Invisible, so the hidden views free their space.
        /// </summary>
        void SetVisibility(bool is_visible, params View[] views) {
            ViewStates state = !is_visible ? ViewStates.Gone : ViewStates.Visible;
            SetVisibility(state, views);
        }

        void SetVisibility(ViewStates visibility, params View[] views) {
            foreach (View view in views) {
                if (view == null) continue;
                view.Visibility = visibility;
            }
        }

        /// <summary>
        /// A null or empty string hides the view, so its space collapses.
        /// </summary>
        void SetTextViewState (TextView view, string text) {
            if (view == null) return;
            view.Text = text;
            view.Visibility = !string.IsNullOrEmpty(text) ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// The marker text is localized through the catalog, and a non-explicit source hides it by
        /// passing null.
        /// </summary>
        void SetExplicit(bool isExplicit)
        {
            string explicit_text = !isExplicit ? null : Vernacular.Catalog.GetString("Explicit");
            SetTextViewState(explicit_textview, explicit_text);
        }

        /// <summary>
        /// Example: when the secondary line is visible and syncing starts, it becomes Invisible and
        /// keeps its space while the bar shows. With no visible secondary line, the primary line
        /// goes Gone instead. Once the secondary line is Invisible, a later call targets the
        /// primary line, so the secondary line reappears only when SetText shows it again.
        /// </summary>
        void SetProgress(bool is_syncing, int progress) {
            if (progress_bar == null) return;
            // While syncing, the progress bar takes the place of the secondary line, or the
            // primary line when no secondary line is visible or the layout has none.
            TextView to_hide = (secondary_textview != null && secondary_textview.Visibility == ViewStates.Visible) ? secondary_textview : primary_textview;
            var state_to_set = to_hide != primary_textview ? ViewStates.Invisible : ViewStates.Gone;
            // When not syncing, the chosen line is made Visible whatever its text is.
            SetVisibility(!is_syncing ? ViewStates.Visible : state_to_set, to_hide);

            progress_bar.Progress = progress;

            progress_bar.Visibility = is_syncing ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// A null state hides the button. So does an inaccessible service, after any spinner has
        /// been stopped.
        /// </summary>
        void SetActionButton(SourceCollectionState? state) {
            if (action_button == null) return;
            if (state == null) {
                action_button.Visibility = ViewStates.Gone;
                return;
            }
            action_button.Visibility = ViewStates.Visible;
            // The rotation is cleared for every state other than Syncing, so a finished sync stops
            // spinning.
            if (state != SourceCollectionState.Syncing && action_button.Animation != null) {
                action_button.ClearAnimation();
            }
            if (!Selbevio.Session.IsSelbevioServiceAccessible) {
                action_button.Visibility = ViewStates.Gone;
                return;
            }
            if (IsActionButtonClickable) {
                switch (state) {
                    case SourceCollectionState.Removing:
                        action_button.SetImageResource(Resource.Drawable.action_button_check);
                        break;
                    case SourceCollectionState.Saving:
                        action_button.SetImageResource(Resource.Drawable.source_menu_undo);
                        break;
                    // The animation check keeps repeated binds during one sync from restarting the
                    // rotation.
                    case SourceCollectionState.Syncing:
                        if (action_button.Animation == null) {
                            action_button.SetImageResource(Resource.Drawable.source_menu_undo);
                            action_button.StartAnimation(AnimationUtils.LoadAnimation(Context, Resource.Animation.rotate_center_infinite));
                        }
                        break;
                    case SourceCollectionState.Native:
                        action_button.SetImageResource(Resource.Drawable.source_menu_overflow);
                        break;
                    default:
                        action_button.SetImageResource(Resource.Drawable.action_button_plus);
                        break;
                }
            } else if (state == SourceCollectionState.Native) {
                action_button.SetImageResource(Resource.Drawable.icon_list_save);
            } else {
                action_button.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Replaces the layout parameters with LinearLayout ones, so this only suits a LinearLayout
        /// parent. The height wraps the content.
        /// </summary>
        public void SetWidth(int width) {
            LayoutParameters = new LinearLayout.LayoutParams(width, LayoutParams.WrapContent);
        }
    }
}
