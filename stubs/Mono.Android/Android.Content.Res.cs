// Stand-in for the Android platform: Android.Content.Res (resources, read from the app's values XML; drawables are blank placeholders; configuration).
using System;
using System.Globalization;
using System.Text;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
	public class Configuration : Java.Lang.Object
	{
	}

	internal sealed class PlaceholderDrawable : Drawable
	{
		internal PlaceholderDrawable (int id) { ResourceId = id; }
		internal readonly int ResourceId;
	}

	public class Resources : Java.Lang.Object
	{
		internal Resources () { }
		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics ();

		static void Check (int id, string type)
		{
			if (ResourceTable.TypeOf (id) != type)
				throw new Java.Lang.RuntimeException ($"no {type} resource 0x{id:x8}");
		}

		static string Need (int id, string type)
		{
			Check (id, type);
			return ResourceTable.Value (type, ResourceTable.NameOf (id)) ?? throw new Java.Lang.RuntimeException ($"{type}/{ResourceTable.NameOf (id)} has no value");
		}

		// A string id whose value the app's strings.xml leaves out gives null.
		public virtual string GetString (int id)
		{
			Check (id, "string");
			return Unescape (ResourceTable.Value ("string", ResourceTable.NameOf (id)));
		}

		public virtual Color GetColor (int id)
		{
			var hex = Need (id, "color").Trim ().TrimStart ('#');
			// Only six- or eight-digit hex values come out right; Android also accepts #RGB and
			// #ARGB.
			return new Color ((int) uint.Parse (hex.Length == 6 ? "FF" + hex : hex, NumberStyles.HexNumber));
		}

		public virtual float GetDimension (int id) => ToPixels (Need (id, "dimen"));
		public virtual int GetDimensionPixelSize (int id) => (int) Math.Round (GetDimension (id));
		public virtual int GetInteger (int id) => int.Parse (Need (id, "integer").Trim (), CultureInfo.InvariantCulture);

		public virtual Drawable GetDrawable (int id)
		{
			Check (id, "drawable");
			// Any drawable id gives a blank placeholder; Android loads and decodes the image or
			// XML drawable.
			return new PlaceholderDrawable (id);
		}

		// An XML attribute's text: "@string/name" is looked up, anything else is literal.
		internal string Text (string value) =>
			value != null && value.StartsWith ("@string/") ? GetString (ResourceTable.Ref (value)) : Unescape (value);

		internal float ToPixels (string dimension)
		{
			var d = dimension.Trim ();
			if (d == "match_parent" || d == "fill_parent")
				return -1;
			if (d == "wrap_content")
				return -2;
			int i = d.Length;
			while (i > 0 && char.IsLetter (d[i - 1]))
				i--;
			float n = float.Parse (d.Substring (0, i), CultureInfo.InvariantCulture);
			var unit = d.Substring (i);
			// Every unit but px is scaled as dp; Android converts sp by the font scale, and pt, in
			// and mm by physical size.
			return unit == "px" || unit == "" ? n : n * (int) DisplayMetrics.DensityDpi / 160f;
		}

		// Android's string escapes; outside double quotes runs of white space become one space.
		static string Unescape (string s)
		{
			if (s == null)
				return null;
			var sb = new StringBuilder ();
			bool quoted = false, space = false;
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (!quoted && char.IsWhiteSpace (c)) {
					space = sb.Length > 0;
					continue;
				}
				if (space)
					sb.Append (' ');
				space = false;
				if (c == '"')
					quoted = !quoted;
				else if (c == '\\' && i + 1 < s.Length) {
					c = s[++i];
					if (c == 'u' && i + 4 < s.Length) {
						sb.Append ((char) Convert.ToInt32 (s.Substring (i + 1, 4), 16));
						i += 4;
					} else
						sb.Append (c == 'n' ? '\n' : c == 't' ? '\t' : c);
				} else
					sb.Append (c);
			}
			return sb.ToString ();
		}
	}
}
