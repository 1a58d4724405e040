using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using Hyena;

namespace Selbevio.Net.Client
{
	// Images fetched over plain HTTP (each address once) and decoded by the platform's Decoder;
	// done runs on the main thread, with null when the image can't be had.
	public class ImageStore
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds (30) };
		readonly Dictionary<Uri, byte[]> cache = new Dictionary<Uri, byte[]> ();

		public Func<byte[], int, int, object> Decoder { get; set; }

		public void Load (Uri uri, int width, int height, Action<Uri, object> done)
		{
			ThreadPool.QueueUserWorkItem (_ => {
				object image = null;
				try {
					byte[] data;
					lock (cache)
						cache.TryGetValue (uri, out data);
					if (data == null) {
						// Read on this thread: a pool thread must not wait for work queued on the pool.
						using (var response = http.Send (new HttpRequestMessage (HttpMethod.Get, uri)).EnsureSuccessStatusCode ())
						using (var bytes = new MemoryStream ()) {
							response.Content.ReadAsStream ().CopyTo (bytes);
							data = bytes.ToArray ();
						}
						lock (cache)
							cache [uri] = data;
					}
					var decoder = Decoder;
					image = decoder == null ? null : decoder (data, width, height);
				} catch (Exception e) {
					Log.Warning ("ImageStore", "{0}: {1}", uri, e.Message);
				}
				if (done != null)
					ThreadAssist.ProxyToMain (() => done (uri, image));
			});
		}
	}
}
