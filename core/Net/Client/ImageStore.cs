using System;

namespace Selbevio.Net.Client
{
	public class ImageStore
	{
		public Func<byte[], int, int, object> Decoder { get; set; }

		public void Load (Uri uri, int width, int height, Action<Uri, object> done)
		{
			throw new NotImplementedException ();
		}
	}
}
