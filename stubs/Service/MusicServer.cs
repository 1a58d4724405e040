// Stand-in for the music service: HTTP and JSON on 127.0.0.1; each API method is a method marked [Api] in a partial file per area.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace ServiceStandIn
{
	// Marks a handler: "POST or GET /api/{method name}", JSON object (or query string) in,
	// {"result": ...} or {"error": {"code", "message"}} out.
	[AttributeUsage (AttributeTargets.Method)]
	public class ApiAttribute : Attribute
	{
	}

	public class ApiError : Exception
	{
		public ApiError (string code, string message) : base (message)
		{
			Code = code;
		}

		public string Code { get; private set; }
	}

	// A handler's answer that is not JSON (audio, images).
	public class RawReply
	{
		public RawReply (string contentType, byte[] data)
		{
			ContentType = contentType;
			Data = data;
		}

		public string ContentType { get; private set; }
		public byte[] Data { get; private set; }
	}

	public class Request
	{
		public string Method { get; internal set; }
		public string Token { get; internal set; }
		public Account User { get; internal set; }
		internal Dictionary<string, JsonElement> Args = new Dictionary<string, JsonElement> ();
		internal Dictionary<string, string> Query = new Dictionary<string, string> ();

		public bool Has (string name)
		{
			return Args.ContainsKey (name) || Query.ContainsKey (name);
		}

		public string Str (string name, string fallback = null)
		{
			JsonElement e;
			string q;
			if (Args.TryGetValue (name, out e))
				return e.ValueKind == JsonValueKind.String ? e.GetString () : e.ValueKind == JsonValueKind.Null ? fallback : e.GetRawText ();
			return Query.TryGetValue (name, out q) ? q : fallback;
		}

		public int Int (string name, int fallback = 0)
		{
			int value;
			return Int32.TryParse (Str (name), out value) ? value : fallback;
		}

		public bool Bool (string name, bool fallback = false)
		{
			bool value;
			return Boolean.TryParse (Str (name), out value) ? value : fallback;
		}

		public string Need (string name)
		{
			var value = Str (name);
			if (String.IsNullOrEmpty (value))
				throw new ApiError ("BadRequest", "Missing " + name);
			return value;
		}

		public Account NeedUser ()
		{
			if (User == null)
				throw new ApiError ("NotAuthenticated", "Your session has expired.");
			return User;
		}
	}

	public partial class MusicServer
	{
		static readonly JsonSerializerOptions json_options = new JsonSerializerOptions {
			PropertyNameCaseInsensitive = true,
			DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
		};

		readonly Dictionary<string, MethodInfo> handlers = new Dictionary<string, MethodInfo> (StringComparer.OrdinalIgnoreCase);
		readonly object sync = new object ();
		readonly Random random = new Random ();
		HttpListener listener;

		public MusicServer (int port = 0)
		{
			Port = port;
			foreach (var method in GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (method.GetCustomAttribute<ApiAttribute> () != null)
					handlers [method.Name] = method;
			LoadCatalogue ();
		}

		public int Port { get; private set; }
		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }
		public TextWriter LogWriter { get; set; }
		public List<string> Log { get; } = new List<string> ();

		public void Start ()
		{
			for (int attempt = 0; ; attempt++) {
				if (Port == 0 || attempt > 0)
					Port = FreePort ();
				listener = new HttpListener ();
				listener.Prefixes.Add (BaseUrl);
				listener.Prefixes.Add ("http://localhost:" + Port + "/");
				try {
					listener.Start ();
					break;
				} catch (HttpListenerException) when (attempt < 5) {
					listener.Close ();
				}
			}
			var current = listener;
			Task.Run (async () => {
				while (current.IsListening) {
					HttpListenerContext context;
					try {
						context = await current.GetContextAsync ();
					} catch (Exception) {
						break;
					}
					_ = Task.Run (() => Serve (context));
				}
			});
			Write ("started on " + BaseUrl);
		}

		public void Stop ()
		{
			if (listener != null)
				listener.Close ();
			listener = null;
		}

		static int FreePort ()
		{
			var probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();
			return port;
		}

		protected void Write (string line)
		{
			lock (Log)
				Log.Add (line);
			var writer = LogWriter;
			if (writer != null)
				writer.WriteLine ("[service] " + line);
		}

		string NewSecret (int length, string alphabet = "abcdef0123456789")
		{
			var sb = new StringBuilder ();
			lock (random)
				for (int i = 0; i < length; i++)
					sb.Append (alphabet [random.Next (alphabet.Length)]);
			return sb.ToString ();
		}

		void Serve (HttpListenerContext context)
		{
			var http = context.Request;
			int status = 200;
			object body;
			string content_type = "application/json";
			try {
				var path = http.Url.AbsolutePath.Trim ('/');
				MethodInfo handler;
				if (!path.StartsWith ("api/") || !handlers.TryGetValue (path.Substring (4), out handler))
					throw new ApiError ("UnknownMethod", "No such method: " + path);
				var request = new Request { Method = handler.Name };
				foreach (string name in http.QueryString.Keys)
					if (name != null)
						request.Query [name] = http.QueryString [name];
				if (http.HasEntityBody) {
					using (var reader = new StreamReader (http.InputStream, Encoding.UTF8)) {
						var text = reader.ReadToEnd ();
						if (text.Trim ().Length > 0)
							foreach (var prop in JsonDocument.Parse (text).RootElement.EnumerateObject ())
								request.Args [prop.Name] = prop.Value.Clone ();
					}
				}
				var auth = http.Headers ["Authorization"];
				request.Token = auth != null && auth.StartsWith ("Token ") ? auth.Substring (6) : request.Str ("token");
				object result;
				lock (sync) {
					caller = request.User = FindSession (request.Token);
					try {
						result = handler.Invoke (this, new object[] { request });
					} catch (TargetInvocationException e) {
						throw e.InnerException;
					}
				}
				var raw = result as RawReply;
				if (raw != null) {
					content_type = raw.ContentType;
					body = raw.Data;
				} else {
					body = new Dictionary<string, object> { { "result", result } };
				}
			} catch (ApiError e) {
				status = e.Code == "UnknownMethod" || e.Code == "NotFound" ? 404 : e.Code == "NotAuthenticated" ? 401 : 400;
				body = Error (e.Code, e.Message);
			} catch (Exception e) {
				status = 500;
				body = Error ("ServerError", e.Message);
				Write ("error in " + http.Url.AbsolutePath + ": " + e);
			}
			try {
				var bytes = body as byte[] ?? JsonSerializer.SerializeToUtf8Bytes (body, json_options);
				context.Response.StatusCode = status;
				context.Response.ContentType = content_type;
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write (bytes, 0, bytes.Length);
				context.Response.Close ();
			} catch (Exception) {
				context.Response.Abort ();
			}
		}

		static object Error (string code, string message)
		{
			return new Dictionary<string, object> { { "error", new { code, message } } };
		}
	}
}
