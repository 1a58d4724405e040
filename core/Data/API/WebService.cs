using System;
using Selbevio.Data.Models;
using Selbevio.Net;

namespace Selbevio.Data.API
{
	public class SearchSuggestionList : ListModel<ObjectModel>
	{
		public bool IsLoaded { get; set; }
		public SelbevioError Error { get; set; }
	}

	public class WebService
	{
		public const string ServiceAddressSetting = "ServiceAddress";

		readonly SessionImplementationBase session;

		public WebService (SessionImplementationBase session)
		{
			this.session = session;
		}

		public Uri ServiceAddress {
			get {
				Uri address;
				var text = session.Settings.Get<string> (ServiceAddressSetting, null);
				return Uri.TryCreate (text, UriKind.Absolute, out address) ? address : null;
			}
			set { session.Settings.Set (ServiceAddressSetting, value == null ? null : value.ToString ()); }
		}

		public void GetSource (string key, Action<SelbevioResult<Source>> done)
		{
			throw new NotImplementedException ();
		}

		public SearchSuggestionList SearchSuggestions (Action<SearchSuggestionList> done, string query, string[] types, int? limit)
		{
			throw new NotImplementedException ();
		}

		public void SubmitLog (string appName, string subject, string report, Action<SelbevioResult<bool>> done)
		{
			throw new NotImplementedException ();
		}
	}
}
