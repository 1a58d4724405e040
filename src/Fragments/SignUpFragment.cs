/*
 * Runs the first two sign-up steps: the user enters an email, a SignUpPresenter validates and
 * verifies it, and a ViewFlipper then moves from the entry page to a confirmation page that names
 * the address. Every text change is forwarded through EmailTextFieldChanged. Both the Done key and
 * the verify button raise SignUpVerificationActivated. The presenter answers through
 * OnLocalEmailValidationFinished, which gates the verify button, and through OnVerificationStarted
 * and OnVerificationFinished, which toggle the busy state and perform the flip. The header title
 * follows the flipper's current child, counted from one out of three.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Text;
using Android.Util;

using Selbevio.UI.Presenters;
using Selbevio.UI.Views;
using Selbevio.UI.Android;
using Selbevio.UI;

namespace Selbevio.Fragments {
    public class SignUpFragment : BaseFragment, ISignUpView {
        const string TAG = "SignUpFragment";
        ViewFlipper view_flipper;
        EditText signup_email;
        Button verify_button;
        LinearLayout signup_progress;
        TextView email_descr;
        Button done_button;
        Button edit_button;

        public event EventHandler SignUpVerificationActivated;
        public event EventHandler EmailTextFieldChanged;

        public SignUpFragment () : base ()
        {
        }

        protected override void CreatePresenters(Bundle savedInstanceState)
        {
            base.CreatePresenters(savedInstanceState);
            AddPresenter<SignUpPresenter>(() => new SignUpPresenter(this));
        }

        protected override View CreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.sign_up, container, false);

            view_flipper = view.FindViewById<ViewFlipper>(Resource.Id.SignUp_Flipper);
            signup_email = view.FindViewById<EditText>(Resource.Id.SignUp_Email);
            verify_button = view.FindViewById<Button>(Resource.Id.SignUp_VerifyButton);
            signup_progress = view.FindViewById<LinearLayout>(Resource.Id.SignUp_ProgressIndicator);
            email_descr = view.FindViewById<TextView>(Resource.Id.SignUp_EmailDescr);
            done_button = view.FindViewById<Button>(Resource.Id.SignUp_DoneButton);
            edit_button = view.FindViewById<Button>(Resource.Id.SignUp_EditEmailButton);

            // Takes the step title from whichever child the flipper shows after inflation, so the
            // header agrees with the visible page.
            SetHeaderTitle(view_flipper.DisplayedChild);

            signup_email.TextChanged += Email_TextChanged;
            signup_email.EditorAction += Email_EditorAction;
            verify_button.Click += VerifyButton_Click;
            done_button.Click += DoneButton_Click;
            edit_button.Click += EditButton_Click;

            return view;
        }

        /// <summary>
        /// Unhooks the handlers attached in CreateView so the widgets no longer call back into this
        /// fragment, and releases the widget references used by the presenter callbacks.
        /// </summary>
        protected override void DestroyView()
        {
            signup_email.TextChanged -= Email_TextChanged;
            signup_email.EditorAction -= Email_EditorAction;
            verify_button.Click -= VerifyButton_Click;
            done_button.Click -= DoneButton_Click;
            edit_button.Click -= EditButton_Click;

            signup_email = null;
            verify_button = null;
            signup_progress = null;
            email_descr = null;
            done_button = null;
            edit_button = null;
        }

        /// <summary>
        /// Passes every keystroke straight to listeners. The verify button's enabled state comes
        /// back later through OnLocalEmailValidationFinished.
        /// </summary>
        void Email_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (EmailTextFieldChanged != null) {
                EmailTextFieldChanged (this, e);
            }
        }

        void Email_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            // Submits only on the IME Done action and only when a listener exists. Otherwise the
            // event is left unhandled for the keyboard's default behaviour.
            if (SignUpVerificationActivated != null && e.ActionId == ImeAction.Done) {
                SignUpVerificationActivated (this, e);
                e.Handled = true;
            } else {
                e.Handled = false;
            }
        }

        void VerifyButton_Click(object sender, EventArgs e)
        {
            if (SignUpVerificationActivated != null) {
                SignUpVerificationActivated (this, e);
            }
        }

        void DoneButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Goes back to the entry page (child 0) so the user can correct the address, and the title
        /// returns to step 1.
        /// </summary>
        void EditButton_Click(object sender, EventArgs e)
        {
            FlipToView(0);
        }

        void FlipToView(int viewId)
        {
            view_flipper.DisplayedChild = viewId;
            SetHeaderTitle (viewId);
        }

        /// <summary>
        /// Titles are one-based: child 0 reads "Step 1 of 3" and child 1 reads "Step 2 of 3". Step
        /// 3 is the title set by the registration screen.
        /// </summary>
        void SetHeaderTitle (int viewId)
        {
            HeaderView.Title = Vernacular.Catalog.Format (Vernacular.Catalog.GetString ("Sign Up (Step {0} of 3)", "{0} is the current step number"), viewId+1);
        }

        public string Email {
            get { return signup_email.Text; }
            set { signup_email.Text = value; }
        }

        public void OnVerificationStarted()
        {
            // Hides the keyboard, replaces the verify button with the progress row and locks the
            // email field until OnVerificationFinished restores them.
            var imm = (InputMethodManager) Activity.GetSystemService(Android.Content.Context.InputMethodService);
            imm.HideSoftInputFromWindow(verify_button.WindowToken, HideSoftInputFlags.ImplicitOnly);

            verify_button.Visibility = ViewStates.Gone;
            signup_progress.Visibility = ViewStates.Visible;
            signup_email.Enabled = false;
        }

        public void OnVerificationFinished(bool success)
        {
            // Does nothing once the view has been destroyed.
            if (signup_progress == null) {
                return;
            }
            if (success) {
                signup_progress.Visibility = ViewStates.Invisible;
                email_descr.Text = Vernacular.Catalog.Format (Vernacular.Catalog.GetString ("We just sent a message to {0} with a link to finish signing up.", "{0} is an email address"), Email);
                FlipToView(1);
            }

            // Whatever the result, the progress row is removed and the entry controls are
            // restored, so going back through the edit button finds a usable form.
            signup_progress.Visibility = ViewStates.Gone;
            verify_button.Visibility = ViewStates.Visible;
            signup_email.Enabled = true;
        }

        public void OnLocalEmailValidationFinished (bool success)
        {
            // Verify stays usable only while the presenter reports the current text as valid.
            verify_button.Enabled = success;
        }

        public void OnSessionReady()
        {
            Close();
        }
    }
}
