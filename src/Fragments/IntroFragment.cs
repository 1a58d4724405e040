/*
 * Start screen with buttons for sign-up, sign-in and choosing a server. CreateView inflates
 * intro_view and caches the buttons and the extra-info label. The three events attach handlers
 * straight to those buttons' Click, so the IntroPresenter added in CreatePresenters can react to
 * taps and drive the text and visibility setters. OnSessionReady closes the fragment. DestroyView
 * nulls the cached views, so the events and setters need a live view.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Selbevio.Data.API;
using Selbevio.Data;
using Vernacular;
using Selbevio.UI.Presenters;
using Selbevio.UI.Views;

namespace Selbevio.Fragments
{
  public class IntroFragment : BaseFragment, IIntroView
  {
    private Button try_selbevio_button;
    private Button sign_in_button;
    private Button dev_server_options_button;
    private TextView subscription_extra_info;

    public IntroFragment()
    {
    }

    public event EventHandler LaunchSignUp
    {
      add { try_selbevio_button.Click += value; }
      remove { try_selbevio_button.Click -= value; }
    }

    public event EventHandler SignInActivated
    {
      add { sign_in_button.Click += value; }
      remove { sign_in_button.Click -= value; }
    }

    public event EventHandler ChooseServerActivated
    {
      add { dev_server_options_button.Click += value; }
      remove { dev_server_options_button.Click -= value; }
    }

    protected override void CreatePresenters(Bundle savedInstanceState)
    {
      base.CreatePresenters(savedInstanceState);

      this.AddPresenter<IntroPresenter>(() => new IntroPresenter(this));
    }

    protected override View CreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      var view = inflater.Inflate(Resource.Layout.intro_view, container, false);
      try_selbevio_button = view.FindViewById<Button>(Resource.Id.Intro_TrySelbevioButton);
      sign_in_button = view.FindViewById<Button>(Resource.Id.sign_in_button);
      dev_server_options_button = view.FindViewById<Button>(Resource.Id.dev_server_options);
      subscription_extra_info = view.FindViewById<TextView>(Resource.Id.Intro_SubscriptionExtraInfoText);

      var logo = view.FindViewById<ImageView>(Resource.Id.logo);
      logo.SetImageResource(Resource.Drawable.intro_selbevio);
      var layout = view.FindViewById<RelativeLayout>(Resource.Id.bottom_layout);
      // The bottom area's background is set in code from a colour resource rather than from the
      // layout.
      layout.SetBackgroundResource(Resource.Color.intro_dark_background);

      ((TextView)try_selbevio_button).Text = Catalog.GetString("Try [product_name] for Free");
      return view;
    }

    /// <summary>
    /// After this runs, the event accessors and setters would dereference null fields.
    /// </summary>
    protected override void DestroyView()
    {
      try_selbevio_button = null;
      sign_in_button = null;
      dev_server_options_button = null;
      subscription_extra_info = null;
    }

    #region IIntroView Members

    public void OnSessionReady()
    {
      Close();
    }

    public void SetDevServerText(string text)
    {
      (dev_server_options_button as TextView).Text = text;
    }

    public void ShowDevServerOptions(bool show)
    {
      // For example, false gives Gone, so the button takes no layout space.
      dev_server_options_button.Visibility = !show ? ViewStates.Gone : ViewStates.Visible;
    }

    public void SetSubscribeButtonText(string text)
    {
      (try_selbevio_button as TextView).Text = text;
    }

    public void SetSubscriptionExtraInfoText(string text)
    {
      // Null or empty text hides the line instead of leaving a blank gap. For example, "" gives
      // Gone and "x" gives Visible.
      subscription_extra_info.Visibility = !String.IsNullOrEmpty(text) ? ViewStates.Visible : ViewStates.Gone;
      subscription_extra_info.Text = text;
    }

    #endregion
  }
}
