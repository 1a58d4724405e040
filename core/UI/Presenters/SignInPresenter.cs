/*
 * Signs in with the email and password typed into the view and reports missing fields and failures
 * in dialogs. On success it navigates on first, then tells the view the session is ready.
 */
using System;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	public class SignInPresenter : Presenter<ISignInView>
	{
		public SignInPresenter (ISignInView view) : base (view)
		{
			view.SignInActivated += OnSignInActivated;
			// Prefills the stored email only when the field is empty.
			if (String.IsNullOrEmpty (view.Email) && Session.Email != null)
				view.Email = Session.Email;
		}

		protected override void OnDispose ()
		{
			View.SignInActivated -= OnSignInActivated;
		}

		void OnSignInActivated (object sender, EventArgs args)
		{
			var email = (View.Email ?? "").Trim ();
			var password = View.Password;
			// The email is checked after trimming but the password as typed, so spaces count in
			// the password.
			if (email.Length == 0 || String.IsNullOrEmpty (password)) {
				DialogManager.Show (null, Catalog.GetString ("You must enter your email address and password."), true);
				return;
			}
			View.OnAuthenticationStarted ();
			Session.Authenticate (email, password, result => OnMain (() => {
				View.OnAuthenticationFinished (result.IsSuccess);
				if (!result.IsSuccess) {
					DialogManager.Show (Catalog.GetString ("Login failed"), result.Error.Message, true);
					return;
				}
				View.DoInitialNavigation ();
				View.OnSessionReady ();
			}));
		}
	}
}
