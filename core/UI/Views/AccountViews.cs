/*
 * Contracts between the account screens (sign-in, sign-up, registration, OAuth authorization,
 * settings, log submission, connection status) and their presenters. Views raise the events and
 * presenters call the methods.
 */
using System;
using System.Collections.Generic;
using Selbevio.MobileCarrier.Subscription;

namespace Selbevio.UI.Views
{
	public interface ISignInView
	{
		event EventHandler SignInActivated;
		string Email { get; set; }
		string Password { get; set; }
		void DoInitialNavigation ();
		void OnAuthenticationStarted ();
		void OnAuthenticationFinished (bool success);
		void OnSessionReady ();
	}

	public interface ISignUpView
	{
		event EventHandler SignUpVerificationActivated;
		event EventHandler EmailTextFieldChanged;
		string Email { get; set; }
		void OnVerificationStarted ();
		void OnVerificationFinished (bool success);
		void OnLocalEmailValidationFinished (bool success);
		void OnSessionReady ();
	}

	public interface ISignUpRegistrationView
	{
		event EventHandler FieldEdited;
		event EventHandler SignUpUserProfileActivated;
		string ConfirmationCode { get; set; }
		string FirstName { get; set; }
		string LastName { get; set; }
		string Password { get; set; }
		string Confirm { get; set; }
		string Location { get; set; }
		string UserName { get; set; }
		string Gender { get; set; }
		DateTime Birthdate { get; set; }
		/// <summary>
		/// Read-only: the view reports the chosen option, and presenters cannot set it.
		/// </summary>
		SyrafenSignupOptions SelectedSyrafenSignupOption { get; }
		void UpdateSaveButtonState (bool enabled);
		void OnInvalidRegistrationCode ();
		void OnAuthenticationStarted ();
		void OnAuthenticationFinished (bool success);
		void OnSessionReady ();
		/// <summary>
		/// Navigation after registration receives an extras dictionary.
		/// </summary>
		void DoInitialNavigation (IDictionary<string, string> extras);
		void SetSyrafenRegisterOptionsVisible (bool visible);
	}

	public interface IOAuthAuthorizationView
	{
		event EventHandler AllowOAuthActivated;
		string AppName { get; set; }
		string AppKey { get; set; }
		string AppSecret { get; set; }
		string TokenKey { get; set; }
		string TokenSecret { get; set; }
		void OnRequestingAppMetadataStarted ();
		void OnRequestingAppMetadataFinished (bool success);
		void OnOAuthStarted ();
		void OnOAuthFinished (bool success);
	}

	public interface ISettingsView
	{
		event EventHandler RefreshNeeded;
		/// <summary>
		/// These events carry the chosen setting instead of EventArgs.
		/// </summary>
		event Action<object, HighQualityStreamSetting> HighQualityStreamSettingChosen;
		event Action<object, AutoSyncSetting> AutoSyncSettingChosen;
		event EventHandler GiftCardButtonActivated;
		event EventHandler SubscribeButtonActivated;
		event EventHandler TermsOfServiceActivated;
		event EventHandler PrivacyPolicyActivated;
		void OnGiftCardApplyStarted ();
		void OnGiftCardApplyFinished (bool success);
		void OnSubscribeStarted ();
		void OnSubscribeFinished (bool success);
		void OnStartMobileTrialStarted ();
		/// <summary>
		/// The trial result carries a message along with the success flag.
		/// </summary>
		void OnStartMobileTrialFinished (bool success, string message);
		void SetEmail (string email);
		void SetUserName (string name);
		void SetUserIcon (Uri icon);
		void SetAccountType (string account_type, string subtitle);
		void SetHighQualityStreamSetting (HighQualityStreamSetting setting);
		void SetAutoSyncStatus (AutoSyncSetting setting);
		void SetSubscribeButtonVisible (bool visible);
		void SetSubscribeButtonEnabled (bool enabled);
		void SetGiftCardButtonEnabled (bool enabled);
		void SetSubscribeButtonTitle (string title);
		void SetServiceAvailable (bool available);
	}

	public interface ISubmitLogView
	{
		/// <summary>
		/// SubmitLogPresenter answers this event by opening a dialog that asks for a description.
		/// </summary>
		event EventHandler SubmitLogActivated;
		void OnSubmitLogStarted ();
		/// <summary>
		/// SubmitLogPresenter calls OnSubmitLogStarted before sending and calls OnSubmitLogFinished
		/// on the main thread with the result.
		/// </summary>
		void OnSubmitLogFinished (bool success);
	}

	public interface IConnectionStatusView
	{
		event EventHandler ConnectionStatusActivated;
		/// <summary>
		/// Two status flags and texts: one for the status itself and one for its toggle, which can
		/// be hidden.
		/// </summary>
		void SetConnectionStatus (bool status_icon, string status, bool toggle_visible, bool toggle_icon, string toggle_status);
	}
}
