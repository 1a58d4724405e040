using System;
using System.Collections.Generic;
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
			// Awaited, not waited for: a pool thread must not wait for work queued on the pool.
			ThreadPool.QueueUserWorkItem (async _ => {
				object image = null;
				try {
					byte[] data;
					lock (cache)
						cache.TryGetValue (uri, out data);
					if (data == null) {
						data = await http.GetByteArrayAsync (uri);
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
