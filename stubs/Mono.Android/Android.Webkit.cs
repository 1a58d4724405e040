// Stand-in for the Android platform: Android.Webkit (a web view that records the page it is given and finishes loading it).
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
	public class WebViewClient : Java.Lang.Object
	{
		public virtual void OnPageFinished (WebView view, string url) { }
		public virtual bool ShouldOverrideUrlLoading (WebView view, string url) => false;
	}

	public class WebView : ViewGroup
	{
		public WebView (Context context) : base (context) { }
		public WebView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public WebView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		internal WebViewClient Client;
		public string Url { get; private set; }
		internal string Data;
		public void SetWebViewClient (WebViewClient client) => Client = client;
		// The page finishes loading on a later turn of the main thread, and the client hears of it.
		public void LoadUrl (string url) { Url = url; Data = null; Post (() => Client?.OnPageFinished (this, url)); }
		public void LoadData (string data, string mimeType, string encoding) { Data = data; Url = null; }
	}
}
