using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Hyena;
using Selbevio.Data.Models;
using Selbevio.Net;

namespace Selbevio.Data.API
{
	public class SearchSuggestionList : ListModel<ObjectModel>
	{
		public bool IsLoaded { get; set; }
		public SelbevioError Error { get; set; }
	}

	// The music service's client: one HTTP call a method (POST api/{method}, JSON in and out), a
	// partial file per area; results and errors reach the callback on a pool thread.
	public partial class WebService
	{
		public const string ServiceAddressSetting = "ServiceAddress";
		public const string NetworkError = "NetworkError";
		public const string NotAuthenticated = "NotAuthenticated";

		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds (30) };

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

		// Calls method with args (any object System.Text.Json writes, or null) and hands done what
		// read makes of the answer's "result", or the service's or the network's error.
		void Call<T> (string method, object args, Func<JsonElement, T> read, Action<SelbevioResult<T>> done)
		{
			var run = Prepare (method, args, read);
			ThreadPool.QueueUserWorkItem (async _ => {
				var result = await run ();
				if (done != null)
					done (result);
			});
		}

		// The call with this moment's address and session, to run later; it waits for the network without
		// holding a thread, so that no pool thread waits for work queued on the pool.
		Func<Task<SelbevioResult<T>>> Prepare<T> (string method, object args, Func<JsonElement, T> read)
		{
			var address = ServiceAddress;
			var token = session.Token;
			// A session in offline mode makes no network calls (signing in, without a session, still can).
			var offline = token != null && session.ManualOffline;
			return async () => {
				SelbevioResult<T> result;
				try {
					if (offline)
						throw new ServiceException (new SelbevioError (NetworkError, Vernacular.Catalog.GetString ("A network connection is needed. Go online?")));
					result = new SelbevioResult<T> (read (await Send (address, token, method, args)));
				} catch (ServiceException e) {
					result = new SelbevioResult<T> (e.Error);
				} catch (Exception e) {
					Log.Warning ("WebService", "{0} failed: {1}", method, e.Message);
					result = new SelbevioResult<T> (new SelbevioError (NetworkError, e.Message, e));
				}
				if (result.Error != null && result.Error.Code == NotAuthenticated && token != null)
					session.OnSessionRefused (token);
				return result;
			};
		}

		static async Task<JsonElement> Send (Uri address, string token, string method, object args)
		{
			if (address == null)
				throw new InvalidOperationException ("No service address is set");
			var text = address.ToString ();
			var request = new HttpRequestMessage (HttpMethod.Post, (text.EndsWith ("/") ? text : text + "/") + "api/" + method) {
				Content = new StringContent (JsonSerializer.Serialize (args ?? new object ()), Encoding.UTF8, "application/json")
			};
			if (token != null)
				request.Headers.TryAddWithoutValidation ("Authorization", "Token " + token);
			using (var response = await http.SendAsync (request)) {
				JsonElement root, error;
				try {
					root = JsonDocument.Parse (await response.Content.ReadAsStringAsync ()).RootElement;
				} catch (JsonException) {
					throw new HttpRequestException ("HTTP " + (int)response.StatusCode);
				}
				if (root.TryGetProperty ("error", out error))
					throw new ServiceException (new SelbevioError (error.Str ("code"), error.Str ("message")));
				return root.GetProperty ("result");
			}
		}

		class ServiceException : Exception
		{
			public ServiceException (SelbevioError error) : base (error.Message)
			{
				Error = error;
			}

			public SelbevioError Error { get; private set; }
		}
	}
}
