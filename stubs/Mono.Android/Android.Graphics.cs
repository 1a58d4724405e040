// Stand-in for the Android platform: Android.Graphics (colours, bitmaps, paths, paints, typefaces).
using System;

namespace Android.Graphics
{
	public struct Color
	{
		public Color (int argb) { ToArgb = argb; }
		internal int ToArgb { get; }
	}

	public sealed class Bitmap : Java.Lang.Object
	{
		internal Bitmap (int width, int height) { Width = width; Height = height; }
		public int Width { get; }
		public int Height { get; }
		/// <summary>
		/// Makes a new blank bitmap of the target size, while Android copies the scaled pixels.
		/// </summary>
		public static Bitmap CreateScaledBitmap (Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap (dstWidth, dstHeight);
	}

	public static class BitmapFactory
	{
		// Only the size of a PNG is read: the pixels are never drawn here.
		public static Bitmap DecodeByteArray (byte[] data, int offset, int length) => length > 24 && data[offset + 1] == 'P' && data[offset + 2] == 'N' && data[offset + 3] == 'G'
			? new Bitmap (System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian (data.AsSpan (offset + 16)), System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian (data.AsSpan (offset + 20))) : null;
	}

	public class RectF : Java.Lang.Object
	{
		public RectF (float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		internal float Left, Top, Right, Bottom;
	}

	public class Path : Java.Lang.Object
	{
		public enum Direction { Cw = 0 }
		internal readonly System.Collections.Generic.List<RectF> Rects = new System.Collections.Generic.List<RectF> ();
		public void AddRoundRect (RectF rect, float rx, float ry, Direction dir) => Rects.Add (rect);
	}

	public class Canvas : Java.Lang.Object
	{
		internal Path Clip;
		public bool ClipPath (Path path) { Clip = path; return true; }
	}

	public class Paint : Java.Lang.Object
	{
		internal float TextSize = 14;
		public bool UnderlineText { get; set; }
		/// <summary>
		/// Estimates the width as half the text size per character, unlike Android, which measures
		/// the typeface's glyphs.
		/// </summary>
		public float MeasureText (string text) => (text ?? "").Length * TextSize * 0.5f;
	}

	public enum TypefaceStyle { Normal = 0 }

	public sealed class Typeface : Java.Lang.Object
	{
		Typeface () { }
		public static Typeface Default { get; } = new Typeface ();
	}
}
