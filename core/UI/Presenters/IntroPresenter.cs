/*
 * The sign-up and sign-in buttons are wired to navigation, and the session is watched so the view
 * hears on the main thread once a session is attached. The server row shows the web service's
 * address. Choosing it opens a dialog prefilled with the current address. OnServerChosen accepts
 * only absolute http or https addresses, stores the address on the web service and refreshes the
 * row. OnDispose removes the constructor's event handlers.
 */
using System;
using System.Collections.Generic;
using Selbevio.Net.Secret;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	public class IntroPresenter : Presenter<IIntroView>
	{
		/// <summary>
		/// Field name used both to build the dialog and to read its answer.
		/// </summary>
		const string AddressField = "address";

		public IntroPresenter (IIntroView view) : base (view)
		{
			view.LaunchSignUp += OnLaunchSignUp;
			view.SignInActivated += OnSignInActivated;
			view.ChooseServerActivated += OnChooseServerActivated;
			Session.SessionStatusChanged += OnSessionStatusChanged;
			view.SetSubscriptionExtraInfoText (Catalog.GetString ("A subscription is required after the free trial."));
			// The server option is shown every time this screen is built.
			view.ShowDevServerOptions (true);
			ShowServer ();
		}

		protected override void OnDispose ()
		{
			View.LaunchSignUp -= OnLaunchSignUp;
			View.SignInActivated -= OnSignInActivated;
			View.ChooseServerActivated -= OnChooseServerActivated;
			Session.SessionStatusChanged -= OnSessionStatusChanged;
		}

		void ShowServer ()
		{
			var address = Session.WebService.ServiceAddress;
			View.SetDevServerText (address == null ? Catalog.GetString ("Server: not set") : Catalog.Format (Catalog.GetString ("Server: {0}"), address));
		}

		void OnLaunchSignUp (object sender, EventArgs args)
		{
			NavigationManager.Navigate (typeof (ISignUpView));
		}

		void OnSignInActivated (object sender, EventArgs args)
		{
			NavigationManager.Navigate (typeof (ISignInView));
		}

		void OnSessionStatusChanged (object sender, SessionStatusArgs args)
		{
			if (args.NewStatus == SessionStatus.SessionAttached)
				OnMain (View.OnSessionReady);
		}

		// Asks for the service address in a dialog with one text field.
		void OnChooseServerActivated (object sender, EventArgs args)
		{
			// Without a registered dialog implementation the tap does nothing.
			var dialogs = ImplementationContainer<DialogManagerImplementationBase>.Implementation;
			if (dialogs == null)
				return;
			// The field starts with the current address when one is set, otherwise empty.
			var address = Session.WebService.ServiceAddress;
			var fields = new List<DialogInputField> {
				new DialogInputField { Name = AddressField, Hint = "http://127.0.0.1:8080/", Value = address == null ? null : address.ToString () }
			};
			var buttons = new Dictionary<DialogButtonType, DialogButtonAttributes> {
				{ DialogButtonType.Confirm, new DialogButtonAttributes { Title = Catalog.GetString ("OK"), Activated = OnServerChosen } },
				{ DialogButtonType.Cancel, new DialogButtonAttributes { Title = Catalog.GetString ("Cancel") } }
			};
			dialogs.Show (Catalog.GetString ("Service address"), null, buttons, fields, true);
		}

		void OnServerChosen (object sender, DialogButtonEventArgs args)
		{
			Uri uri;
			string text;
			// Answers that arrive after disposal or lack the field are ignored.
			if (IsDisposed || args.Fields == null || !args.Fields.TryGetValue (AddressField, out text))
				return;
			// Relative text and schemes other than http and https are refused with a toast. A bare
			// host name with no scheme fails as not absolute, and an ftp address parses but fails
			// the scheme check.
			if (!Uri.TryCreate ((text ?? "").Trim (), UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) {
				DialogManager.ShowToast (ToastType.Error, Catalog.GetString ("Not a valid address"));
				return;
			}
			// The new address takes effect on the web service at once, and the row is then redrawn
			// from it.
			Session.WebService.ServiceAddress = uri;
			ShowServer ();
		}
	}
}
