// Stand-in for the music service: sources by key and their (blank) images.
using System;

namespace ServiceStandIn
{
	public partial class MusicServer
	{
		static readonly byte[] blank_png = Convert.FromBase64String (
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

		[Api]
		object GetSource (Request r)
		{
			var item = Need<object> (r.Need ("key"));
			if (item is Account)
				throw new ApiError ("NotFound", "Nothing found for " + r.Str ("key"));
			return ToJson (item, true);
		}

		[Api]
		object Image (Request r)
		{
			return new RawReply ("image/png", blank_png);
		}
	}
}
