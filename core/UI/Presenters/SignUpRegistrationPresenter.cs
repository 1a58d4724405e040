/*
 * Creates an account from the registration form, then signs it in with the same password. For the
 * carrier subscribe option it starts a carrier trial before handing the view its first navigation.
 * The confirmation code is checked as soon as the presenter starts, and only an InvalidCode answer
 * is shown. Every failure path goes through Failed, which ends the view's busy state.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data.API;
using Selbevio.MobileCarrier;
using Selbevio.MobileCarrier.Subscription;
using Selbevio.Net;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	public class SignUpRegistrationPresenter : Presenter<ISignUpRegistrationView>
	{
		const string InvalidCode = "InvalidCode";

		readonly bool carrier_options;

		public SignUpRegistrationPresenter (ISignUpRegistrationView view) : base (view)
		{
			view.FieldEdited += OnFieldEdited;
			view.SignUpUserProfileActivated += OnSaveActivated;
			// Read once; both the options shown and the save flow follow this value.
			carrier_options = MobileCarrierHelper.MobileCarrierType == MobileCarrierType.SYRAFEN;
			view.SetSyrafenRegisterOptionsVisible (carrier_options);
			view.UpdateSaveButtonState (IsValid ());
			// A null code is sent as an empty string, and errors other than InvalidCode are
			// ignored.
			Session.WebService.CheckConfirmationCode (view.ConfirmationCode ?? "", result => OnMain (() => {
				if (!result.IsSuccess && result.Error.Code == InvalidCode)
					OnInvalidCode ();
			}));
		}

		protected override void OnDispose ()
		{
			View.FieldEdited -= OnFieldEdited;
			View.SignUpUserProfileActivated -= OnSaveActivated;
		}

		static bool Filled (string text)
		{
			return !String.IsNullOrWhiteSpace (text);
		}

		bool IsValid ()
		{
			var password = View.Password ?? "";
			// A password like abc12 fails at five characters. A user name needs three characters
			// after trimming, and the birthdate must be before today.
			return Filled (View.FirstName) && Filled (View.LastName) && password.Length >= 6 && password == View.Confirm
				&& (View.UserName ?? "").Trim ().Length >= 3 && View.Gender != null && View.Birthdate.Date < DateTime.Today;
		}

		void OnFieldEdited (object sender, EventArgs args)
		{
			View.UpdateSaveButtonState (IsValid ());
		}

		void OnInvalidCode ()
		{
			DialogManager.Show (null, Catalog.GetString ("Invalid confirmation code"), true);
			View.OnInvalidRegistrationCode ();
		}

		void Failed (SelbevioError error)
		{
			View.OnAuthenticationFinished (false);
			// An InvalidCode error, from either the registration or the sign-in, gets the
			// dedicated message.
			if (error.Code == InvalidCode)
				OnInvalidCode ();
			else
				DialogManager.Show (null, Catalog.Format (Catalog.GetString ("Failed to create account: {0}"), error.Message), true);
		}

		void OnSaveActivated (object sender, EventArgs args)
		{
			if (!IsValid ())
				return;
			// The password is kept untrimmed and reused for the sign-in after registration.
			var password = View.Password;
			// The extras travel to DoInitialNavigation; the gift card choice adds
			// show_gift_card_dialog.
			var extras = new Dictionary<string, string> ();
			if (carrier_options && View.SelectedSyrafenSignupOption == SyrafenSignupOptions.GiftCard)
				extras ["show_gift_card_dialog"] = "true";
			var registration = new Registration {
				Code = View.ConfirmationCode, FirstName = View.FirstName.Trim (), LastName = View.LastName.Trim (), Password = password,
				Location = View.Location, UserName = View.UserName.Trim (), Gender = View.Gender, Birthdate = View.Birthdate
			};
			View.OnAuthenticationStarted ();
			Session.WebService.Register (registration, result => OnMain (() => {
				if (!result.IsSuccess) {
					Failed (result.Error);
					return;
				}
				// Signs in with the email the service returns for the new account.
				Session.Authenticate (result.Result.Email, password, signin => OnMain (() => {
					if (!signin.IsSuccess) {
						Failed (signin.Error);
						return;
					}
					if (carrier_options && View.SelectedSyrafenSignupOption == SyrafenSignupOptions.Subscribe)
						StartCarrierTrial (extras);
					else
						Finished (extras);
				}));
			}));
		}

		void Finished (Dictionary<string, string> extras)
		{
			View.OnAuthenticationFinished (true);
			View.DoInitialNavigation (extras);
			View.OnSessionReady ();
		}

		// The new account's carrier trial; the springboard shows why it failed, and holds the
		// subscription nag back until that error is dismissed.
		void StartCarrierTrial (Dictionary<string, string> extras)
		{
			Session.WebService.StartCarrierTrial (MobileCarrierHelper.CarrierMccMnc, result => OnMain (() => {
				if (!result.IsSuccess) {
					Session.SubscriptionMonitor.SuppressNagEvents = true;
					// Finished runs whether or not the trial started, so the account is opened
					// either way.
					extras ["show_error_dialog"] = result.Error.Message;
				}
				Finished (extras);
			}));
		}
	}
}
