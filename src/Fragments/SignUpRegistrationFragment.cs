/*
 * Collects the profile for the final sign-up step: names, password and confirmation, location,
 * user name, gender and birthdate. Every change is reported through FieldEdited, so a
 * SignUpRegistrationPresenter can decide through UpdateSaveButtonState whether saving is allowed.
 * The confirmation code is read from the fragment arguments when the presenter is added, and the
 * save button's click is exposed directly as SignUpUserProfileActivated. All widgets live in a
 * private view holder built in CreateView and discarded in DestroyView, so properties and
 * callbacks that read through it work only while the view exists. A ViewFlipper switches between
 * the form and a busy page during authentication, and optional subscription choices can be shown
 * or hidden.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Webkit;

using Selbevio.UI.Android;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;
using Selbevio.UI;
using Selbevio.MobileCarrier.Subscription;

namespace Selbevio.Fragments {
    public class SignUpRegistrationFragment : BaseFragment, ISignUpRegistrationView {
        const string TAG = "SignUpRegistrationFragment";
        private SignUpRegistrationFragmentViewHolder view_holder;

        public event EventHandler FieldEdited;

        /// <summary>
        /// Forwards add and remove straight to the save button's Click. Subscribing or
        /// unsubscribing therefore needs view_holder to be set, between CreateView and DestroyView,
        /// and handlers receive the button as sender.
        /// </summary>
        public event EventHandler SignUpUserProfileActivated {
            add {
                view_holder.save_button.Click += value;
            }
            remove {
                view_holder.save_button.Click -= value;
            }
        }

        /// <summary>
        /// Set from the navigation extras in CreatePresenters; null when the fragment has no
        /// arguments.
        /// </summary>
        public string ConfirmationCode { get; set; }

        public string FirstName {
            get { return view_holder.first_name.Text; }
            set { view_holder.first_name.Text = value; }
        }

        public string LastName {
            get { return view_holder.last_name.Text; }
            set { view_holder.last_name.Text = value; }
        }

        public string Password {
            get { return view_holder.password.Text; }
            set { view_holder.password.Text = value; }
        }

        public string Confirm {
            get { return view_holder.confirm.Text; }
            set { view_holder.confirm.Text = value; }
        }

        public string Location {
            get { return view_holder.location.Text; }
            set { view_holder.location.Text = value; }
        }

        public string UserName {
            get { return view_holder.username.Text; }
            set { view_holder.username.Text = value; }
        }

        /// <summary>
        /// Gender holds only "m" or "f". Anything else, null included, throws before the field or
        /// the button changes. A valid set updates the caption and raises FieldEdited even when the
        /// value is unchanged.
        /// </summary>
        string gender;
        public string Gender {
            get { return gender; }
            set {
                if (value != "m" && value != "f") {
                    throw new ArgumentException("Only m and f are available", "Gender");
                }
                gender = value;
                if (value == "m") {
                    view_holder.gender_button.Text = Vernacular.Catalog.GetString("Male", null);
                }
                else {
                    view_holder.gender_button.Text = Vernacular.Catalog.GetString("Female", null);
                }
                OnFieldEdited();
            }
        }

        /// <summary>
        /// Starts at the current date and time, so an untouched birthdate picker opens on today.
        /// </summary>
        DateTime birthdate = DateTime.Now;
        public DateTime Birthdate {
            get { return birthdate; }
            set {
                birthdate = value;
                // The button shows the long date form for the current culture, and FieldEdited
                // fires on every set.
                view_holder.birthdate_button.Text = birthdate.ToLongDateString();
                OnFieldEdited();
            }
        }
        /// <summary>
        /// Raises FieldEdited with a null sender for text edits, gender and birthdate alike, so
        /// listeners cannot tell which field changed.
        /// </summary>
        void OnFieldEdited ()
        {
            if (FieldEdited != null) {
                FieldEdited (null, EventArgs.Empty);
            }
        }

        public SignUpRegistrationFragment() : base() {
        }

        protected override void CreatePresenters(Bundle savedInstanceState)
        {
            base.CreatePresenters(savedInstanceState);
            // Assigned before AddPresenter, so it is already set by the time the presenter factory
            // can run.
            ConfirmationCode = Arguments != null ? Arguments.GetString (NavigationManager.EXTRAS_SIGNUP_CONFIRMATION_CODE) : null;
            AddPresenter<SignUpRegistrationPresenter>(() => new SignUpRegistrationPresenter(this));
        }

        protected override View CreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate (Resource.Layout.sign_up_registration, container, false);
            view_holder = new SignUpRegistrationFragmentViewHolder (this, view);

            // This screen is always step 3 of 3, continuing the numbering used by the earlier
            // sign-up step.
            HeaderView.Title = Vernacular.Catalog.Format (Vernacular.Catalog.GetString ("Sign Up (Step {0} of 3)", "{0} is the current step number"), 3);

            view_holder.first_name.TextChanged += EditText_TextChanged;
            view_holder.last_name.TextChanged += EditText_TextChanged;
            view_holder.password.TextChanged += EditText_TextChanged;
            view_holder.confirm.TextChanged += EditText_TextChanged;
            view_holder.location.TextChanged += EditText_TextChanged;
            view_holder.username.TextChanged += EditText_TextChanged;

            view_holder.gender_button.Click += GenderButton_Click;
            view_holder.birthdate_button.Click += BirthdateButton_Click;
           
            // Raises FieldEdited once after wiring, so any listener already attached can evaluate
            // the empty form's initial state.
            EditText_TextChanged (this, null);
            return view;
        }

        protected override void DestroyView()
        {
            view_holder.first_name.TextChanged -= EditText_TextChanged;
            view_holder.last_name.TextChanged -= EditText_TextChanged;
            view_holder.password.TextChanged -= EditText_TextChanged;
            view_holder.confirm.TextChanged -= EditText_TextChanged;
            view_holder.location.TextChanged -= EditText_TextChanged;
            view_holder.username.TextChanged -= EditText_TextChanged;

            view_holder.gender_button.Click -= GenderButton_Click;
            view_holder.birthdate_button.Click -= BirthdateButton_Click;

            // Clearing the holder makes every property and callback that reads through it unusable
            // until CreateView runs again.
            view_holder = null;
        }

        void EditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            OnFieldEdited ();
        }

        void GenderButton_Click (object sender, EventArgs e)
        {
            // Offers two fixed choices. Each button's callback goes through the Gender setter,
            // which updates the caption and raises FieldEdited.
            var buttons = new Dictionary<DialogButtonType, DialogButtonAttributes>() {
                {
                    DialogButtonType.One,
                    new DialogButtonAttributes() {
                        Title = Vernacular.Catalog.GetString("Male", null),
                        Activated = delegate(object o, DialogButtonEventArgs args) {
                            Gender = "m";
                        }
                    }
                },
                {
                    DialogButtonType.Two,
                    new DialogButtonAttributes() {
                        Title = Vernacular.Catalog.GetString("Female", null),
                        Activated = delegate(object o, DialogButtonEventArgs args) {
                            Gender = "f";
                        }
                    }
                }
            };
            DialogManager.Show(Vernacular.Catalog.GetString("Select your Gender", null), null, buttons, true);
        }

        void BirthdateButton_Click (object sender, EventArgs e)
        {
            // DatePickerDialog uses zero-based months while DateTime uses one-based ones, hence
            // Month - 1. For example, 15 March opens as (year, 2, 15). The picked date comes back
            // through the Birthdate setter.
            var d = new DatePickerDialog(Activity, delegate(object o, DatePickerDialog.DateSetEventArgs args) {
                Birthdate = args.Date;
            }, Birthdate.Year, Birthdate.Month - 1, Birthdate.Day);
            d.Show();
        }

        public void UpdateSaveButtonState (bool enabled)
        {
            // The holder starts the button disabled, and only this call turns it on or off
            // afterwards.
            view_holder.save_button.Enabled = enabled;
        }

        public void OnInvalidRegistrationCode()
        {
            Close();
        }

        public void OnAuthenticationStarted ()
        {
            if (view_holder.view_flipper == null) {
                return;
            }
            // Shows the flipper's second child, the busy page, while authentication runs.
            view_holder.view_flipper.DisplayedChild = 1;
        }

        public void OnAuthenticationFinished (bool success)
        {
            // A successful attempt leaves the busy page in place; only a failure returns to the
            // form at child 0.
            if (success || view_holder.view_flipper == null) {
                return;
            }
            view_holder.view_flipper.DisplayedChild = 0;
        }

        public void OnSessionReady ()
        {
            Close ();
        }

        public void DoInitialNavigation (IDictionary<string, string> extras)
        {
            // Passes the extras on to the springboard navigation unchanged.
            NavigationManager.Navigate(typeof(ISpringboardView), extras);
        }

        public void SetSyrafenRegisterOptionsVisible (bool visible)
        {
            // One flag drives both the radio group and the fine print web view.
            var visibility = !visible ? ViewStates.Gone : ViewStates.Visible;
            view_holder.syrafen_radio_group.Visibility = visibility;
            view_holder.fine_print_webview.Visibility = visibility;

            if (visible) {
                // When the options are shown, the save button gets fresh LinearLayout parameters
                // that carry only its current width and height. Any other settings on its old
                // layout parameters, such as margins or weight, are not carried over.
                var layoutParams = new LinearLayout.LayoutParams(view_holder.save_button.LayoutParameters.Width, view_holder.save_button.LayoutParameters.Height);
                view_holder.save_button.LayoutParameters = layoutParams;
            }
        }

        public SyrafenSignupOptions SelectedSyrafenSignupOption {
            get {
                // Any state other than the subscribe option being checked counts as GiftCard,
                // including when neither button is checked.
                return view_holder.syrafen_subscribe_option.Checked ? SyrafenSignupOptions.Subscribe : SyrafenSignupOptions.GiftCard;
            }
        }

        /// <summary>
        /// Looks up every widget once per inflated view and sets its initial text and state. The
        /// fragment reaches the widgets through this one reference, which is dropped on destroy.
        /// </summary>
        private class SignUpRegistrationFragmentViewHolder {
            public ViewFlipper view_flipper;
            public EditText first_name, last_name, password, confirm, location, username;
            public Button gender_button, birthdate_button, save_button;
            public FinePrintWebView fine_print_webview;
            public RadioGroup syrafen_radio_group;
            public RadioButton syrafen_subscribe_option, syrafen_gift_card_option;

            public SignUpRegistrationFragmentViewHolder (SignUpRegistrationFragment fragment, View view) {
                view_flipper = view.FindViewById<ViewFlipper>(Resource.Id.SignUpRegistration_Flipper);
                first_name = view.FindViewById<EditText>(Resource.Id.SignUpRegistration_FirstName);
                last_name = view.FindViewById<EditText>(Resource.Id.SignUpRegistration_LastName);
                password = view.FindViewById<EditText>(Resource.Id.SignUpRegistration_Password);
                confirm = view.FindViewById<EditText>(Resource.Id.SignUpRegistration_Confirm);
                location = view.FindViewById<EditText>(Resource.Id.SignUpRegistration_Location);
                username = view.FindViewById<EditText>(Resource.Id.SignUpRegistration_Username);
                gender_button = view.FindViewById<Button>(Resource.Id.SignUpRegistration_GenderButton);
                birthdate_button = view.FindViewById<Button>(Resource.Id.SignUpRegistration_BirthdateButton);
                save_button = view.FindViewById<Button>(Resource.Id.SignUpRegistration_SaveButton);
                // Saving starts disabled until UpdateSaveButtonState enables it.
                save_button.Enabled = false;

                syrafen_radio_group = view.FindViewById<RadioGroup> (Resource.Id.SignUpRegistration_SyrafenRadioGroup);
                syrafen_subscribe_option = view.FindViewById<RadioButton> (Resource.Id.SignUpRegistration_TryFreeRadioButton);
                syrafen_gift_card_option = view.FindViewById<RadioButton> (Resource.Id.SignUpRegistration_GiftCardRadioButton);

                fine_print_webview = view.FindViewById<FinePrintWebView>(Resource.Id.SignUpRegistration_FinePrintWebView);

                // Translated strings carry %(strong) markers that are swapped for <b> tags and
                // rendered as HTML, so translators never edit raw tags. A marker lost in
                // translation loses its bold span.
                var subscribeHtml = Vernacular.Catalog.GetString ("%(strong)Try free for 30 days.%(endStrong) $9.99/month + sales tax billed to your SYRAFEN account when free trial ends. Cancel any time.",
                    "please be careful to preserve the %(strong) tags").Replace("%(strong)", "<b>").Replace("%(endStrong)", "</b>");
                syrafen_subscribe_option.SetText(Android.Text.Html.FromHtml(subscribeHtml), TextView.BufferType.Spannable);

                var giftCardHtml = Vernacular.Catalog.GetString ("%(strong)Use gift card.%(endStrong) Enter code on next screen.",
                    "please be careful to preserve the HTML %(strong) tags").Replace("%(strong)", "<b>").Replace("%(endStrong)", "</b>");
                syrafen_gift_card_option.SetText(Android.Text.Html.FromHtml(giftCardHtml), TextView.BufferType.Spannable);

                // force password mode font style
                password.SetTypeface(Android.Graphics.Typeface.Default, Android.Graphics.TypefaceStyle.Normal);
                confirm.SetTypeface(Android.Graphics.Typeface.Default, Android.Graphics.TypefaceStyle.Normal);
            }
        }
    }
}
