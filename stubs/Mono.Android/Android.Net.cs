// Stand-in for the Android platform: Android.Net (URIs).
using System;

namespace Android.Net
{
	public sealed class Uri : Java.Lang.Object
	{
		readonly string text;
		Uri (string text) { this.text = text; }
		public static Uri Parse (string uriString) => new Uri (uriString ?? throw new ArgumentNullException (nameof (uriString)));

		public string LastPathSegment {
			get {
				var s = text;
				int cut = s.IndexOfAny (new[] { '?', '#' });
				if (cut >= 0)
					s = s.Substring (0, cut);
				// Only a "://" marks an authority here; for an opaque text such as mailto:x
				// Android gives null, but this stub gives the whole text.
				int scheme = s.IndexOf ("://", StringComparison.Ordinal);
				if (scheme >= 0) {
					int path = s.IndexOf ('/', scheme + 3);
					s = path < 0 ? "" : s.Substring (path);
				}
				var segments = s.Split ('/', StringSplitOptions.RemoveEmptyEntries);
				return segments.Length == 0 ? null : System.Uri.UnescapeDataString (segments[segments.Length - 1]);
			}
		}

		public string GetQueryParameter (string key)
		{
			int q = text.IndexOf ('?');
			if (q < 0)
				return null;
			foreach (var p in text.Substring (q + 1).Split ('#')[0].Split ('&')) {
				var kv = p.Split ('=', 2);
				if (System.Uri.UnescapeDataString (kv[0]) == key)
					return kv.Length > 1 ? System.Uri.UnescapeDataString (kv[1].Replace ('+', ' ')) : "";
			}
			return null;
		}

		public override string ToString () => text;
		public override bool Equals (object obj) => obj is Uri u && u.text == text;
		public override int GetHashCode () => text.GetHashCode ();
	}
}
