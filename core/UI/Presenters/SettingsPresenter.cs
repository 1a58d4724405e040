/*
 * Fills the settings screen from the session and the web service, keeps the view in step with the
 * stored stream and sync choices, and runs the billing flows. Every refresh shows the cached user
 * at once, then replaces it with the service's copy when that arrives. Each billing action ends in
 * a refresh, so the account type and buttons follow what the service now reports. Results go
 * through OnMain before they touch the view.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.Localization;
using Selbevio.MobileCarrier;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// The account (from the service, as billing left it), the two stored choices, the billing
	// actions (subscribe, gift card, carrier trial) and the legal pages.
	public class SettingsPresenter : Presenter<ISettingsView>
	{
		public SettingsPresenter (ISettingsView view) : base (view)
		{
			view.RefreshNeeded += OnRefreshNeeded;
			view.HighQualityStreamSettingChosen += OnHighQualityStreamSettingChosen;
			view.AutoSyncSettingChosen += OnAutoSyncSettingChosen;
			view.GiftCardButtonActivated += OnGiftCardActivated;
			view.SubscribeButtonActivated += OnSubscribeActivated;
			view.TermsOfServiceActivated += OnTermsOfServiceActivated;
			view.PrivacyPolicyActivated += OnPrivacyPolicyActivated;
			Session.ConnectionStatusChanged += OnConnectionStatusChanged;
		}

		protected override void OnDispose ()
		{
			View.RefreshNeeded -= OnRefreshNeeded;
			View.HighQualityStreamSettingChosen -= OnHighQualityStreamSettingChosen;
			View.AutoSyncSettingChosen -= OnAutoSyncSettingChosen;
			View.GiftCardButtonActivated -= OnGiftCardActivated;
			View.SubscribeButtonActivated -= OnSubscribeActivated;
			View.TermsOfServiceActivated -= OnTermsOfServiceActivated;
			View.PrivacyPolicyActivated -= OnPrivacyPolicyActivated;
			Session.ConnectionStatusChanged -= OnConnectionStatusChanged;
		}

		/// <summary>
		/// True only for the SYRAFEN carrier type, which turns Subscribe into a carrier trial.
		/// </summary>
		static bool IsCarrier {
			get { return MobileCarrierHelper.MobileCarrierType == MobileCarrierType.SYRAFEN; }
		}

		void OnRefreshNeeded (object sender, EventArgs args)
		{
			View.SetEmail (Session.Email);
			View.SetHighQualityStreamSetting (Session.EnableHighQualityStreams);
			View.SetAutoSyncStatus (Session.EnableAutoSyncing);
			ShowAccount (Session.CurrentUser);
			// A failed fetch leaves the cached account on screen.
			Session.WebService.GetCurrentUser (result => {
				if (result.IsSuccess)
					OnMain (() => ShowAccount (result.Result));
			});
		}

		void OnConnectionStatusChanged (object sender, EventArgs args)
		{
			// Runs the refresh through OnMain, so it reaches the view on the main thread and never
			// after disposal.
			OnMain (() => OnRefreshNeeded (this, EventArgs.Empty));
		}

		void ShowAccount (User user)
		{
			var type = user == null ? SubscriptionType.None : user.SubscriptionType;
			// Tier10 and Tier20 both count as Unlimited; Uds shows as Web, and any other type, or
			// no user at all, shows the trial state.
			var unlimited = type == SubscriptionType.Tier10 || type == SubscriptionType.Tier20;
			if (unlimited)
				View.SetAccountType (Catalog.GetString ("[product_name] Unlimited"), Catalog.GetString ("Subscribed"));
			else if (type == SubscriptionType.Uds)
				View.SetAccountType (Catalog.GetString ("[product_name] Web"), null);
			else
				View.SetAccountType (user != null && user.IsInTrial ? Catalog.GetString ("Free Trial") : Catalog.GetString ("Account / Trial Expired"), null);
			var online = Session.IsSelbevioServiceAccessible;
			View.SetServiceAvailable (online);
			// Unlimited accounts get no Subscribe button; for other accounts it is enabled only
			// while the service is reachable, like the gift card button.
			View.SetSubscribeButtonVisible (!unlimited);
			View.SetSubscribeButtonEnabled (online);
			View.SetSubscribeButtonTitle (IsCarrier ? Catalog.GetString ("Start Trial")
				: type == SubscriptionType.Uds ? Catalog.GetString ("Upgrade Now") : Catalog.GetString ("Subscribe Now"));
			View.SetGiftCardButtonEnabled (online);
		}

		void OnHighQualityStreamSettingChosen (object sender, HighQualityStreamSetting setting)
		{
			// Writes the session only when the value changes, then echoes the choice back to the
			// view.
			if (Session.EnableHighQualityStreams != setting)
				Session.EnableHighQualityStreams = setting;
			View.SetHighQualityStreamSetting (setting);
		}

		void OnAutoSyncSettingChosen (object sender, AutoSyncSetting setting)
		{
			if (Session.EnableAutoSyncing != setting)
				Session.EnableAutoSyncing = setting;
			View.SetAutoSyncStatus (setting);
		}

		void OnSubscribeActivated (object sender, EventArgs args)
		{
			if (IsCarrier) {
				View.OnStartMobileTrialStarted ();
				Session.WebService.StartCarrierTrial (MobileCarrierHelper.CarrierMccMnc, result => OnMain (() => {
					View.OnStartMobileTrialFinished (result.IsSuccess, result.IsSuccess ? null : result.Error.Message);
					// Only a successful trial refreshes; the regular subscription below refreshes
					// either way.
					if (result.IsSuccess)
						OnRefreshNeeded (this, EventArgs.Empty);
				}));
				return;
			}
			View.OnSubscribeStarted ();
			Session.WebService.Subscribe (result => OnMain (() => {
				View.OnSubscribeFinished (result.IsSuccess);
				// The dialog shows the success text or the service's error message.
				DialogManager.Show (null, result.IsSuccess
					? Catalog.GetString ("You are now subscribed to [product_name] Unlimited! Enjoy the music!") : result.Error.Message, true);
				OnRefreshNeeded (this, EventArgs.Empty);
			}));
		}

		void OnGiftCardActivated (object sender, EventArgs args)
		{
			// The field name "code" is the key OnRedeem uses to read the entered text back.
			var field = new DialogInputField { Name = "code", Hint = Catalog.GetString ("Code") };
			DialogManager.Show (Catalog.GetString ("Redeem Gift Card"), Catalog.GetString ("You can redeem your gift card now."),
				new Dictionary<DialogButtonType, DialogButtonAttributes> {
					{ DialogButtonType.Confirm, new DialogButtonAttributes { Title = Catalog.GetString ("Redeem"), Activated = OnRedeem } },
					{ DialogButtonType.Cancel, new DialogButtonAttributes { Title = Catalog.GetString ("Cancel") } }
				}, new[] { field }, true);
		}

		void OnRedeem (object sender, DialogButtonEventArgs args)
		{
			string code;
			// No fields, no code entry or a blank code closes the dialog without sending a
			// request.
			if (args.Fields == null || !args.Fields.TryGetValue ("code", out code) || String.IsNullOrWhiteSpace (code))
				return;
			View.OnGiftCardApplyStarted ();
			// The code is sent trimmed, and the account refreshes whether or not the redemption
			// succeeded.
			Session.WebService.RedeemGiftCard (code.Trim (), result => OnMain (() => {
				View.OnGiftCardApplyFinished (result.IsSuccess);
				if (!result.IsSuccess)
					DialogManager.Show (Catalog.GetString ("Redeem Gift Card"), result.Error.Message, true);
				OnRefreshNeeded (this, EventArgs.Empty);
			}));
		}

		void OnTermsOfServiceActivated (object sender, EventArgs args)
		{
			DialogManager.ShowWebAlert (Catalog.GetString ("Terms of Service"), SelbevioCatalog.TermsOfServiceUrl, true);
		}

		void OnPrivacyPolicyActivated (object sender, EventArgs args)
		{
			// The privacy page is the partner website URL with "privacy" appended directly, so
			// that URL must end in a slash to form a separate path.
			DialogManager.ShowWebAlert (Catalog.GetString ("Privacy Policy"), Partner.WebsiteUrl + "privacy", true);
		}
	}
}
