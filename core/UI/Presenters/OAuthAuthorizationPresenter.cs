/*
 * On creation it asks the service for the app's name, using the view's key and secret, and tells
 * the view when that request starts and ends. Allowing access requests a token for the same app.
 * On success it stores the token and its secret on the view, then reports the outcome.
 */
using System;
using Selbevio.UI.Views;

namespace Selbevio.UI.Presenters
{
	public class OAuthAuthorizationPresenter : Presenter<IOAuthAuthorizationView>
	{
		public OAuthAuthorizationPresenter (IOAuthAuthorizationView view) : base (view)
		{
			view.AllowOAuthActivated += OnAllowOAuthActivated;
			view.OnRequestingAppMetadataStarted ();
			Session.WebService.GetOAuthAppName (view.AppKey, view.AppSecret, result => OnMain (() => {
				if (result.IsSuccess)
					View.AppName = result.Result;
				// Reported whether or not the name arrived, so the view can leave its waiting
				// state either way.
				View.OnRequestingAppMetadataFinished (result.IsSuccess);
			}));
		}

		protected override void OnDispose ()
		{
			View.AllowOAuthActivated -= OnAllowOAuthActivated;
		}

		void OnAllowOAuthActivated (object sender, EventArgs args)
		{
			View.OnOAuthStarted ();
			Session.WebService.GetOAuthToken (View.AppKey, View.AppSecret, null, null, result => OnMain (() => {
				if (result.IsSuccess) {
					View.TokenKey = result.Result.Token;
					View.TokenSecret = result.Result.TokenSecret;
				}
				View.OnOAuthFinished (result.IsSuccess);
			}));
		}
	}
}
