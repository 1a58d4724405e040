/*
 * Asks a signed-in user whether a third-party application may access their account and returns the
 * answer to the hosting activity. CreatePresenters reads the app key and secret from the arguments
 * and ends at once with the rejected result if the session is not authenticated or either value is
 * empty; otherwise it adds an OAuthAuthorizationPresenter. The presenter's callbacks switch the
 * flipper between child 0 and child 1. Deny, an early check failure or a metadata failure ends as
 * rejected, while a successful OAuth returns the token pair in an intent.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Content;
using System.Diagnostics;
using Selbevio.Data.API;
using Selbevio.Data;
using Vernacular;
using Selbevio.UI;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;

namespace Selbevio.Fragments
{
  public class OAuthAuthorizationFragment : BaseFragment, IOAuthAuthorizationView
  {
    #region IOAuthAuthorizationView

    /// <summary>
    /// AppKey and AppSecret are set from the arguments here. AppName and the token values are not
    /// assigned in this class; they are read when building the title and the result intent.
    /// </summary>
    public string AppName { get; set; }
    public string AppKey { get; set; }
    public string AppSecret { get; set; }
    public string TokenKey { get; set; }
    public string TokenSecret { get; set; }
    
    #endregion

    #region BaseFragment [..& IOAuthAuthorizationView]

    private const string TAG = "OAuthAuthorizationFragment";

    // Used to get authorization intent extras
    private const string AUTHORIZATION_EXTRA_KEY = "extra.appkey";
    /// <summary>
    /// Both extra names are used twice: to read the app credentials from the arguments and to
    /// return the token pair in the result intent.
    /// </summary>
    private const string AUTHORIZATION_EXTRA_SECRET = "extra.appsecret";

    /// <summary>
    /// These codes are passed to Activity.SetResult in place of the standard OK and Canceled
    /// results.
    /// </summary>
    private const int RESULT_AUTHORIZATION_REJECTED = 101;
    private const int RESULT_AUTHORIZATION_ACCEPTED = 100;

    private ViewFlipper view_flipper;
    private Button allow_button;
    private Button deny_button;
    private TextView title_text;

    public OAuthAuthorizationFragment()
    {
    }

    protected override void CreatePresenters(Bundle savedInstanceState)
    {
      base.CreatePresenters(savedInstanceState);

      AppKey = Arguments != null ? Arguments.GetString(AUTHORIZATION_EXTRA_KEY) : null;
      AppSecret = Arguments != null ? Arguments.GetString(AUTHORIZATION_EXTRA_SECRET) : null;

      // The check runs before any presenter exists. Only a presence flag is logged for the secret,
      // not its value.
      if (!Session.IsAuthenticated || string.IsNullOrEmpty(AppKey) || string.IsNullOrEmpty(AppSecret))
      {
        Hyena.Log.Warning(TAG, "Attempting to authorize with Authed={0}, AppKey={1}, AppSecret={2}", Session.IsAuthenticated, AppKey, !string.IsNullOrEmpty(AppSecret));
        Finish(false);
        // Returning here skips adding the presenter; the activity is already finishing.
        return;
      }

      this.AddPresenter<OAuthAuthorizationPresenter>(() => new OAuthAuthorizationPresenter(this));
    }

    protected override View CreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      View view = inflater.Inflate(Resource.Layout.oauth_authorization, container, false);

      view_flipper = view.FindViewById<ViewFlipper>(Resource.Id.OAuth_Flipper);

      // Deny uses a named handler attached below and detached in DestroyView, while Allow is
      // exposed as an event for the presenter to subscribe to.
      allow_button = view.FindViewById<Button>(Resource.Id.OAuth_AllowButton);
      deny_button = view.FindViewById<Button>(Resource.Id.OAuth_DenyButton);
      title_text = view.FindViewById<TextView>(Resource.Id.OAuth_TitleWarning);
      var body1 = view.FindViewById<TextView>(Resource.Id.OAuth_SignedInAs);
      var body3 = view.FindViewById<TextView>(Resource.Id.OAuth_OnlyAllow);
      var body4 = view.FindViewById<TextView>(Resource.Id.OAuth_RevokeText);
      var account = view.FindViewById<TextView>(Resource.Id.OAuth_SignedInAsName);

      body1.Text = Catalog.GetString("You are signed in to [product_name] as:");
      body3.Text = Catalog.GetString("You should only allow applications that you trust to access your [product_name] account.");
      body4.Text = Catalog.GetString("You may revoke access at any time by visiting your Settings page at\n[website_url]");
      account.Text = Session.Email;

      // Hook up explicit listeners
      deny_button.Click += DenyButton_Click;

      return view;
    }

    protected override void DestroyView()
    {
      // Detaches the handler added in CreateView. The credential and token properties are cleared
      // along with the view.
      deny_button.Click -= DenyButton_Click;

      AppKey = null;
      AppSecret = null;
      TokenKey = null;
      TokenSecret = null;

      view_flipper = null;
      allow_button = null;
      deny_button = null;
      title_text = null;
    }

    #endregion

    #region Implementation [..& IOAuthAuthorizationView]

    private void DenyButton_Click(object sender, System.EventArgs e)
    {
      Finish(false);
    }

    private void Finish(bool success, Intent data = null)
    {
      // For example, true gives code 100 cast to Result, and false gives 101.
      var result = success ? (Result)RESULT_AUTHORIZATION_ACCEPTED : (Result)RESULT_AUTHORIZATION_REJECTED;
      Activity.SetResult(result, data);
      // This ends the hosting activity, not only this fragment, so the result goes back to whoever
      // started it.
      Activity.Finish();
    }

    #endregion

    #region OAUth Login

    /// <summary>
    /// Handlers go straight to the Allow button's Click, so they need the view to be created.
    /// </summary>
    public event System.EventHandler AllowOAuthActivated
    {
      add { this.allow_button.Click += value; }
      remove { this.allow_button.Click -= value; }
    }

    public void OnRequestingAppMetadataStarted()
    {
    }

    /// <summary>
    /// A null flipper means the view is gone, so late callbacks do nothing. On failure it shows a
    /// toast and finishes as rejected. On success it puts AppName into the title and shows child 1.
    /// </summary>
    public void OnRequestingAppMetadataFinished(bool success)
    {
      if (view_flipper == null)
      {
        return;
      }

      if (!success)
      {
        DialogManager.ShowToast(ToastType.Error, Catalog.GetString("Failed to get application metadata, aborting..."));
        Finish(false);
        return;
      }

      title_text.Text = Catalog.Format(Catalog.GetString("The application \"{0}\" would like to access your [product_name] account.", "{0} is the name of a third party application using the Selbevio API"), AppName);
      view_flipper.DisplayedChild = 1;
    }

    /// <summary>
    /// Switches to child 0 while OAuth is running; this is ignored once the view is destroyed.
    /// </summary>
    public void OnOAuthStarted()
    {
      if (view_flipper == null)
      {
        return;
      }

      view_flipper.DisplayedChild = 0;
    }

    /// <summary>
    /// On failure, child 1 is shown again instead of finishing. On success, TokenKey and
    /// TokenSecret go into the intent under the same extra names used for the input, and the
    /// activity finishes as accepted.
    /// </summary>
    public void OnOAuthFinished(bool success)
    {
      if (view_flipper == null)
      {
        return;
      }

      if (!success)
      {
        view_flipper.DisplayedChild = 1;
        return;
      }

      var intent = new Intent();
      intent.PutExtra(AUTHORIZATION_EXTRA_KEY, TokenKey);
      intent.PutExtra(AUTHORIZATION_EXTRA_SECRET, TokenSecret);

      Finish(true, intent);
    }

    #endregion
  }
}
