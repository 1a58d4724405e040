/*
 * Shows Android alert, progress and web-page dialogs for the shared dialog manager, tracking one
 * live Dialog plus a DialogInfo record of what was last requested. Show and ShowWebAlert hold a
 * request while no activity is attached, and the CurrentActivity setter replays it once one is
 * assigned. Each show path records current_dialog_info, builds the dialog through CreateDialog,
 * then hands it to ShowDialog, which hides any existing dialog and runs the actual display on the
 * main thread. Redisplay rebuilds the last request from that record, while button presses and
 * Purge clear it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Webkit;
using Android.Widget;
using AndroidApp = Android.App;
using Hyena;
using Java.Lang;
using Selbevio.Net.Client;
using Selbevio.Localization;
using Selbevio.UI;
using Selbevio.UI.Android;
using Vernacular;
using ViewAnimator = Android.Widget.ViewAnimator;

namespace Selbevio.UI.Android
{
    internal class AndroidDialogManager : DialogManagerImplementationBase
    {
        /// <summary>
        /// The one dialog this manager treats as on screen; Hide dismisses and clears it, and
        /// ShowDialog replaces it.
        /// </summary>
        private Dialog dialog;
        /// <summary>
        /// Set before a dialog is built so Redisplay can rebuild it; cleared by Purge and whenever
        /// any dialog button is pressed.
        /// </summary>
        private DialogInfo current_dialog_info;
        /// <summary>
        /// A message or web dialog requested while no activity is attached; it is shown once an
        /// activity is assigned.
        /// </summary>
        private DialogInfo held_dialog;

        /// <summary>
        /// Written only under monitor, in the setter; Show and ShowWebAlert read it under the lock,
        /// while other members read it without locking.
        /// </summary>
        private Activity current_activity;

        /// <summary>
        /// Lock shared by CurrentActivity, Show and ShowWebAlert, so assigning an activity and
        /// holding a request cannot interleave.
        /// </summary>
        private readonly object monitor = new object ();

        public AndroidDialogManager ()
        {
        }

        public override DialogInfo CurrentDialogInfo {
            get { return current_dialog_info; }
        }

        public Activity CurrentActivity {
            get { return current_activity; }
            set {
                lock (monitor) {
                    if (current_activity != value) {
                        current_activity = value;
                    }

                    // This check sits outside the equality test, so a held dialog is replayed even
                    // when the same activity is assigned again.
                    if (held_dialog != null) {
                        // Show reenters the same lock, which C# monitors allow on the same thread.
                        // The held dialog is cleared first, so if the value is null, Show simply
                        // stores it as held again.
                        var held = held_dialog;
                        held_dialog = null;
                        // A held web dialog keeps its URL in Message, so it is passed back to
                        // ShowWebAlert as the url argument.
                        if (held.DialogType == DialogType.WebView) {
                            ShowWebAlert (held.Title, held.Message, held.Buttons, held.CanCancel);
                        } else {
                            Show (held.Title, held.Message, held.Buttons, held.InputFields, held.CanCancel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The activity is read under the lock and the builder uses that same activity, though the
        /// dialog is built outside the lock.
        /// </summary>
        public override void Show (string title, string message, IDictionary<DialogButtonType, DialogButtonAttributes> buttons,
                                   IList<DialogInputField> input_fields, bool canCancel)
        {
            Activity activity;
            lock (monitor) {
                activity = current_activity;
                // With no activity the request overwrites any earlier held one; only the latest is
                // kept.
                if (activity == null) {
                    held_dialog = new DialogInfo (DialogType.Message, title, message, buttons, input_fields, canCancel);
                    return;
                }
            }

            var builder = new AlertDialog.Builder (activity);
            builder.SetTitle (title);
            builder.SetMessage (message);
            builder.SetCancelable (canCancel);

            // Recorded before CreateAndShowDialog, so the record exists even if building the
            // dialog fails and is only logged.
            current_dialog_info = new DialogInfo (DialogType.Message, title, message, buttons, input_fields, canCancel);

            CreateAndShowDialog (builder, buttons, input_fields);
        }

        /// <summary>
        /// Unlike Show, a progress request made with no activity is dropped, not held.
        /// </summary>
        public override void ShowProgress (string title)
        {
            if (current_activity == null) {
                return;
            }

            // This local shadows the dialog field; ShowDialog is what stores it in the field.
            var dialog = new ProgressDialog (current_activity);
            dialog.SetProgressStyle (ProgressDialogStyle.Spinner);
            dialog.SetMessage (title);
            dialog.SetCancelable (false);

            // Only the title is kept, which is all Redisplay passes back to ShowProgress.
            current_dialog_info = new DialogInfo (DialogType.Progress, title, null, null, null, true);

            ShowDialog (dialog);
        }

        public override void ShowProgress (string title, int progress)
        {
        }

        /// <summary>
        /// Dismisses the dialog and forgets its record, so a later Redisplay shows nothing.
        /// </summary>
        public override void Cancel ()
        {
            Hide ();
            Purge ();
        }

        /// <summary>
        /// Dismisses without touching current_dialog_info, so Redisplay can bring the same dialog
        /// back.
        /// </summary>
        public override void Hide ()
        {
            if (dialog == null) {
                return;
            }

            dialog.Dismiss ();
            dialog = null;
        }

        public override void Purge ()
        {
            current_dialog_info = null;
        }

        /// <summary>
        /// Hides the current dialog and re-requests it from current_dialog_info through the
        /// matching show method, which builds it against whatever activity is current; with no
        /// record it does nothing.
        /// </summary>
        public override void Redisplay ()
        {
            if (current_dialog_info != null) {
                Hide ();

                if (current_dialog_info.DialogType == DialogType.Message) {
                    Show (current_dialog_info.Title, current_dialog_info.Message, current_dialog_info.Buttons, current_dialog_info.InputFields, current_dialog_info.CanCancel);
                } else if (current_dialog_info.DialogType == DialogType.Progress) {
                    ShowProgress (current_dialog_info.Title);
                } else if (current_dialog_info.DialogType == DialogType.WebView) {
                    ShowWebAlert (current_dialog_info.Title, current_dialog_info.Message, current_dialog_info.Buttons, current_dialog_info.CanCancel);
                }
            }
        }

        /// <summary>
        /// Any exception from building or showing is logged and swallowed and null is returned;
        /// Show ignores the return value.
        /// </summary>
        private AlertDialog CreateAndShowDialog (AlertDialog.Builder builder, IDictionary<DialogButtonType, DialogButtonAttributes> buttons, IList<DialogInputField> input_fields)
        {
            try {
                var dialog = CreateDialog (builder, buttons, input_fields);
                ShowDialog (dialog);

                return dialog;
            } catch (System.Exception e) {
                Hyena.Log.Error ("DialogManager", e, "Failed to create dialog!");
            }

            return null;
        }

        /// <summary>
        /// Builds but does not show the dialog: an EditText per input field inside one
        /// LinearLayout, and the requested buttons in Android's positive, neutral and negative
        /// slots. named_inputs stays null when there are no fields, and WrapButtonEventHandler then
        /// passes null field values.
        /// </summary>
        private AlertDialog CreateDialog (AlertDialog.Builder builder, IDictionary<DialogButtonType, DialogButtonAttributes> buttons, IList<DialogInputField> input_fields)
        {
            IDictionary<string, EditText> named_inputs = null;
            if (input_fields != null && input_fields.Count > 0) {
                named_inputs = new Dictionary<string, EditText> (input_fields.Count);

                if (input_fields != null && input_fields.Count > 0) {
                    // One parameter object, full width and content height, is shared by the layout
                    // and every field.
                    var layout_params = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent);

                    var layout = new LinearLayout (current_activity);
                    layout.LayoutParameters = layout_params;

                    foreach (var field in input_fields) {
                        var widget = new EditText (current_activity);
                        widget.LayoutParameters = layout_params;

                        // Hint and prefilled text are applied only when non-empty.
                        if (!string.IsNullOrEmpty (field.Hint)) {
                            widget.Hint = field.Hint;
                        }

                        if (!string.IsNullOrEmpty (field.Value)) {
                            widget.Text = field.Value;
                        }

                        layout.AddView (widget);

                        // Field names must be unique: Dictionary.Add throws on a duplicate, and on
                        // the Show path CreateAndShowDialog then logs it and shows nothing.
                        named_inputs.Add (field.Name, widget);
                    }

                    builder.SetView (layout);
                }
            }

            // A null button set gets a single localized OK confirm button; an empty but non-null
            // set gets no buttons at all.
            if (buttons == null) {
                buttons = new Dictionary<DialogButtonType, DialogButtonAttributes> ();
                buttons [DialogButtonType.Confirm] = new DialogButtonAttributes () { Title = Catalog.GetString ("OK") };
            }

            DialogButtonAttributes button;

            // Confirm, AlternateChoice and Cancel map to the positive, neutral and negative slots;
            // any other keys in the dictionary are ignored.
            if (buttons.TryGetValue (DialogButtonType.Confirm, out button)) {
                builder.SetPositiveButton (button.Title, WrapButtonEventHandler (button, named_inputs));
            }

            if (buttons.TryGetValue (DialogButtonType.AlternateChoice, out button)) {
                builder.SetNeutralButton (button.Title, WrapButtonEventHandler (button, named_inputs));
            }

            if (buttons.TryGetValue (DialogButtonType.Cancel, out button)) {
                builder.SetNegativeButton (button.Title, WrapButtonEventHandler (button, named_inputs));
            }

            // A user cancel, such as the back key on a cancelable dialog, goes through
            // AlertCancelListener rather than any button handler.
            builder.SetOnCancelListener (new AlertCancelListener ());

            return builder.Create ();
        }

        /// <summary>
        /// An existing dialog is hidden first; current_dialog_info, which Show and ShowProgress set
        /// before calling this, is kept so Redisplay can rebuild the new dialog.
        /// </summary>
        public void ShowDialog (Dialog dialog)
        {
            // With no activity the dialog is dropped, though the caller has already set
            // current_dialog_info.
            if (this.current_activity == null) {
                return;
            }

            if (this.dialog != null) {
                Hide ();
            }

            this.dialog = dialog;

            // The field is assigned on the calling thread, while Show and the soft-input mode run
            // later on the main thread through ThreadAssist.ProxyToMain.
            ThreadAssist.ProxyToMain (() => {
                dialog.Show ();
                // Asks for the soft keyboard with the window, whether or not the dialog has input
                // fields.
                dialog.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            });
        }

        /// <summary>
        /// At click time, reads each input's current text into a name-to-text dictionary (null with
        /// no inputs), then calls the button's Activated handler with Android's button id from
        /// args.Which and those values.
        /// </summary>
        private EventHandler<DialogClickEventArgs> WrapButtonEventHandler (DialogButtonAttributes button, IDictionary<string, EditText> inputFields)
        {
            return new EventHandler<DialogClickEventArgs> ((sender, args) => {
                                                               IDictionary<string, string> fields = null;
                                                               if (inputFields != null) {
                                                                   fields = new Dictionary<string, string> (inputFields.Count);
                                                                   foreach (var named_input in inputFields.Keys) {
                                                                       fields.Add (named_input, inputFields [named_input].Text);
                                                                   }
                                                               }

                                                               // Cleared before the handler runs, so a handler that
                                                               // shows a new dialog leaves a fresh record in place.
                                                               current_dialog_info = null;
                                                               var evt_args = new DialogButtonEventArgs (args.Which, fields);
                                                               if (button.Activated != null) {
                                                                   button.Activated (sender, evt_args);
                                                               }
                                                           });
        }

        /// <summary>
        /// Builds an alert whose view is a flipper around a WebView; the URL is stored as the
        /// record's Message, and the buttons stay disabled until the page has loaded and the
        /// flipper has switched to its second child.
        /// </summary>
        public override void ShowWebAlert (string title, string url, IDictionary<DialogButtonType, DialogButtonAttributes> buttons, bool canCancel)
        {
            // Like Show, a request made while no activity is attached is held until one is.
            lock (monitor) {
                if (current_activity == null) {
                    held_dialog = new DialogInfo (DialogType.WebView, title, url, buttons, null, canCancel);
                    return;
                }
            }

            // Inflated with no parent; the builder's SetView then makes it the dialog's content.
            var layout = CurrentActivity.LayoutInflater.Inflate (Resource.Layout.web_alert_view, null);
            var web_view = layout.FindViewById<WebView> (Resource.Id.WebAlertView_Webview);
            var flipper = layout.FindViewById<ViewFlipper> (Resource.Id.WebAlertView_Flipper);

            var builder = new AlertDialog.Builder (CurrentActivity);
            builder.SetView (layout);
            builder.SetTitle (title);
            builder.SetCancelable (canCancel);

            current_dialog_info = new DialogInfo (DialogType.WebView, title, url, buttons, null, canCancel);
            // No input fields are passed, so button handlers receive null field values.
            var dialog = CreateDialog (builder, buttons, null);

            // Toggles all three standard slots; GetButton returns null for a slot with no button,
            // which is skipped.
            var enable_buttons = new Action<bool> (enabled => {
                                                       foreach (var button_type in new int[] { (int)global::Android.Content.DialogButtonType.Positive, (int)global::Android.Content.DialogButtonType.Neutral, (int)global::Android.Content.DialogButtonType.Negative }) {
                                                           var button = dialog.GetButton (button_type);
                                                           if (button != null) {
                                                               button.Enabled = enabled;
                                                           }
                                                       }
                                                   });

            // The in animation ends after every flip; buttons are enabled only when child 1 is
            // displayed, which AlertWebViewClient selects once the page finishes.
            flipper.InAnimation.SetAnimationListener (new AlertWebViewFlipperAnimationListener (() => {
                if (flipper.DisplayedChild == 1) {
                    enable_buttons (true);
                }
            }));

            ShowDialog (dialog);
            enable_buttons (false);

            // The page loads only after the dialog has been handed to ShowDialog, so the
            // finished-page flip follows the buttons being disabled.
            web_view.SetWebViewClient (new AlertWebViewClient (flipper));
            web_view.LoadUrl (url);
        }

        /// <summary>
        /// The type argument is not used; every toast is short and uses CurrentActivity as its
        /// context.
        /// </summary>
        public override void ShowToast (ToastType type, string message)
        {
            var toast = Toast.MakeText (CurrentActivity, message, ToastLength.Short);
            toast.Show ();
        }

        /// <summary>
        /// Adapts a .NET Action to Android's animation listener, running it only when an animation
        /// ends.
        /// </summary>
        private class AlertWebViewFlipperAnimationListener : Java.Lang.Object, Animation.IAnimationListener
        {
            private Action animation_end_handler;

            public AlertWebViewFlipperAnimationListener (Action animationEndHandler)
            {
                animation_end_handler = animationEndHandler;
            }

            public void OnAnimationEnd (Animation animation)
            {
                animation_end_handler ();
            }

            public void OnAnimationRepeat (Animation animation)
            {
            }

            public void OnAnimationStart (Animation animation)
            {
            }
        }

        /// <summary>
        /// Switches the flipper to child 1 whenever a page load finishes, which starts the flip
        /// animation that enables the buttons.
        /// </summary>
        private class AlertWebViewClient : WebViewClient
        {
            private ViewFlipper flipper;
            public AlertWebViewClient (ViewFlipper flipper)
            {
                this.flipper = flipper;
            }

            public override void OnPageFinished (WebView view, string url)
            {
                base.OnPageFinished (view, url);
                flipper.DisplayedChild = 1;
            }
        }

        /// <summary>
        /// Forwards a user cancel to the static DialogManager.Cancel, not to this instance
        /// directly.
        /// </summary>
        private class AlertCancelListener : Java.Lang.Object, IDialogInterfaceOnCancelListener
        {
            public AlertCancelListener ()
            {
            }

            public void OnCancel (IDialogInterface dialog)
            {
                DialogManager.Cancel ();
            }
        }
    }
}
