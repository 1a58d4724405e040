/*
 * Shows an email and password sign-in form and turns both the password field's Done key and the
 * sign-in button into one SignInActivated event for a SignInPresenter. The ISignInView members
 * expose the field text as Email and Password. Other members let a caller move the screen between
 * idle, busy and finished states: OnAuthenticationStarted, OnAuthenticationFinished,
 * OnSessionReady and DoInitialNavigation. Widget references are looked up in CreateView and
 * released in DestroyView, so any callback that touches them depends on running between those two.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Android.Graphics;

using Selbevio.UI;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;

namespace Selbevio.Fragments {
    public class SignInFragment : BaseFragment, ISignInView {
        private Button signin_button;
        private EditText signin_email;
        private EditText signin_password;
        private LinearLayout signin_progress;

        public event EventHandler SignInActivated;

        public SignInFragment() : base()
        {
        }

        protected override void CreatePresenters(Bundle savedInstanceState)
        {
            base.CreatePresenters(savedInstanceState);
            AddPresenter<SignInPresenter>(() => new SignInPresenter(this));

            // An optional showDeauthedMessage argument is shown once as a dialog when the
            // presenters are created. A missing bundle, a missing key or an empty string shows
            // nothing.
            var showDeauthedMessage = Arguments != null ? Arguments.GetString("showDeauthedMessage") : null;
            if (!string.IsNullOrEmpty (showDeauthedMessage)) {
                DialogManager.Show (null, showDeauthedMessage, true);
            }
        }

        protected override View CreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.sign_in, container, false);

            signin_button = view.FindViewById<Button>(Resource.Id.SignIn_Button);
            signin_email = view.FindViewById<EditText>(Resource.Id.SignIn_Email);
            signin_password = view.FindViewById<EditText>(Resource.Id.SignIn_Password);
            signin_progress = view.FindViewById<LinearLayout>(Resource.Id.SignIn_ProgressIndicator);

            // Puts the password field back on the default typeface so it matches the email field
            // instead of the font a password input type would pick.
            signin_password.SetTypeface(Typeface.Default, TypefaceStyle.Normal);

            signin_email.TextChanged += EditText_TextChanged;
            signin_password.TextChanged += EditText_TextChanged;
            signin_password.EditorAction += Password_EditorAction;
            signin_button.Click += SignInButton_Click;

            // Runs the enable check once by hand so the button starts disabled for an empty form,
            // before any text change has fired.
            EditText_TextChanged(this, null);

            return view;
        }

        /// <summary>
        /// Unhooks every handler attached in CreateView and drops the widget references, which is
        /// why OnAuthenticationFinished checks for null before touching them.
        /// </summary>
        protected override void DestroyView()
        {
            signin_email.TextChanged -= EditText_TextChanged;
            signin_password.TextChanged -= EditText_TextChanged;
            signin_password.EditorAction -= Password_EditorAction;
            signin_button.Click -= SignInButton_Click;

            signin_button = null;
            signin_email = null;
            signin_password = null;
            signin_progress = null;
        }

        void EditText_TextChanged(object sender, EventArgs e)
        {
            // The button is enabled only when both fields hold at least one character. For
            // example, "a@b" with an empty password keeps it disabled.
            signin_button.Enabled = Email.Length > 0 && Password.Length > 0;
        }

        void Password_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            // Only the IME Done action submits, and only when a listener exists. Otherwise Handled
            // stays false so the keyboard's default behaviour runs.
            if (SignInActivated != null && e.ActionId == ImeAction.Done) {
                var imm = (InputMethodManager) Activity.GetSystemService(Android.Content.Context.InputMethodService);
                imm.HideSoftInputFromWindow(signin_button.WindowToken, HideSoftInputFlags.ImplicitOnly);

                SignInActivated (this, e);
                e.Handled = true;
            } else {
                e.Handled = false;
            }
        }

        void SignInButton_Click(object sender, EventArgs e)
        {
            var imm = (InputMethodManager) Activity.GetSystemService(Android.Content.Context.InputMethodService);
            imm.HideSoftInputFromWindow(signin_button.WindowToken, HideSoftInputFlags.ImplicitOnly);

            // The keyboard is hidden even when nothing listens to SignInActivated.
            if (SignInActivated != null) {
                SignInActivated (this, e);
            }
        }

        public string Email {
            get { return signin_email.Text; }
            set { signin_email.Text = value; }
        }

        public string Password {
            get { return signin_password.Text; }
            set { signin_password.Text = value; }
        }

        public void DoInitialNavigation ()
        {
            NavigationManager.Navigate(typeof(ISpringboardView));
        }

        public void OnAuthenticationStarted ()
        {
            var imm = (InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService);
            imm.HideSoftInputFromWindow(signin_button.WindowToken, HideSoftInputFlags.ImplicitOnly);

            // Swaps the button for the progress row and locks both fields, so the credentials
            // cannot change or be resubmitted while authentication runs.
            signin_button.Visibility = ViewStates.Gone;
            signin_progress.Visibility = ViewStates.Visible;
            signin_email.Enabled = false;
            signin_password.Enabled = false;
        }

        public void OnAuthenticationFinished(bool success)
        {
            // Returns quietly if the view was already destroyed. On success the fields stay locked
            // and the button stays hidden; only a failure restores the form for another try.
            if (signin_progress == null) {
                return;
            }
            signin_progress.Visibility = ViewStates.Invisible;
            if (!success) {
                signin_email.Enabled = true;
                signin_password.Enabled = true;
                signin_button.Visibility = ViewStates.Visible;
            }
        }

        public void OnSessionReady ()
        {
            Close ();
        }
    }
}
