/*
 * A WebView that renders a fixed, localized fine-print block with links to the terms of service
 * and payment terms, and opens a tapped link in a web alert dialog instead of navigating in place.
 * All three constructors run the same setup.
 */
using System.Text;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Webkit;
using Selbevio;
using Selbevio.Localization;
using Selbevio.UI;
using Selbevio.UI.Android;
using Vernacular;

namespace Selbevio.UI.Android
{
    public class FinePrintWebView : WebView
    {
        public FinePrintWebView(Context context)
            : base(context)
        {
            PerformSetup();
        }
        
        public FinePrintWebView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            PerformSetup();
        }
        
        public FinePrintWebView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            PerformSetup();
        }

        private void PerformSetup()
        {
            // Placeholders: 0 is the lead-in sentence, 1 and 2 the terms-of-service URL and label,
            // 3 and 4 the payment-terms URL and label, 5 the small footer text.
            const string markup = @"<div style=""background-color: transparent; text-align: center; color: #333333; font-size: 11pt;-webkit-tap-highlight-color: rgba(0, 0, 0, 0);"">{0} <ul style=""list-style-type: none;""><li><a href=""{1}"">{2}</a></li><li><a href=""{3}"">{4}</a></li></ul><div style=""font-size: 9pt;"">{5}</div></div>";

            var tap_save_string = Catalog.GetString ("By tapping Save you confirm that you agree to the");
            var payment_terms = Catalog.GetString ("Payment Terms");
            var tos = Catalog.GetString ("Terms of Service");
            var text = Catalog.Format (markup, tap_save_string, SelbevioCatalog.TermsOfServiceUrl, tos, SelbevioCatalog.PaymentTermsUrl, payment_terms, "Sample Music, Inc. P.O. Box 100, Exampletown, CA 00000");

            // Base64 keeps the hash of the colour from being read as the start of a URL fragment.
            LoadData(System.Convert.ToBase64String (Encoding.UTF8.GetBytes (text)), "text/html; charset=utf-8", "base64");

            // A transparent background lets the block show over whatever lies behind the view.
            this.SetBackgroundResource (global::Android.Resource.Color.Transparent);

            SetWebViewClient(new FinePrintWebViewClient ());
        }

        private class FinePrintWebViewClient : WebViewClient
        {
            public FinePrintWebViewClient()
                : base()
            {

            }

            /// <summary>
            /// Every link is intercepted: returning true keeps the WebView from navigating, and the
            /// URL opens in an untitled, cancelable web alert instead.
            /// </summary>
            public override bool ShouldOverrideUrlLoading (WebView view, string url)
            {
                DialogManager.ShowWebAlert (null, url, true);
                return true;
            }
        }
    }
}
