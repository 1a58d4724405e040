/*
 * Checks the email as it is typed and sends a verification request for it; the view learns it can
 * go on once the session attaches.
 */
using System;
using System.Text.RegularExpressions;
using Selbevio.Net.Secret;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	public class SignUpPresenter : Presenter<ISignUpView>
	{
		public SignUpPresenter (ISignUpView view) : base (view)
		{
			view.SignUpVerificationActivated += OnVerificationActivated;
			view.EmailTextFieldChanged += OnEmailChanged;
			Session.SessionStatusChanged += OnSessionStatusChanged;
			// Reports the prefilled email's validity at once, before any edit.
			view.OnLocalEmailValidationFinished (IsValidEmail (view.Email));
		}

		protected override void OnDispose ()
		{
			View.SignUpVerificationActivated -= OnVerificationActivated;
			View.EmailTextFieldChanged -= OnEmailChanged;
			Session.SessionStatusChanged -= OnSessionStatusChanged;
		}

		internal static bool IsValidEmail (string email)
		{
			return email != null && Regex.IsMatch (email.Trim (), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
		}

		void OnEmailChanged (object sender, EventArgs args)
		{
			View.OnLocalEmailValidationFinished (IsValidEmail (View.Email));
		}

		void OnSessionStatusChanged (object sender, SessionStatusArgs args)
		{
			if (args.NewStatus == SessionStatus.SessionAttached)
				OnMain (View.OnSessionReady);
		}

		void OnVerificationActivated (object sender, EventArgs args)
		{
			if (!IsValidEmail (View.Email)) {
				DialogManager.Show (null, Catalog.GetString ("Please enter your email address."), true);
				return;
			}
			View.OnVerificationStarted ();
			// IsValidEmail passed, so Email is not null here; it is sent trimmed.
			Session.WebService.VerifyEmail (View.Email.Trim (), result => OnMain (() => {
				View.OnVerificationFinished (result.IsSuccess);
				if (!result.IsSuccess)
					DialogManager.Show (Catalog.GetString ("An error occurred while registering. Please re-enter your email address"), result.Error.Message, true);
			}));
		}
	}
}
