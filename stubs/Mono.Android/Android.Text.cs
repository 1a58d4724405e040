// Stand-in for the Android platform: Android.Text (spannable text, the HTML reader, text-change events, text paint).
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Java.Lang;

namespace Android.Text
{
	public interface ISpanned : ICharSequence
	{
	}

	public interface ISpannable : ISpanned
	{
		void SetSpan (Java.Lang.Object what, int start, int end, SpanTypes flags);
	}

	[Flags]
	public enum SpanTypes { ExclusiveExclusive = 33, Composing = 256 }

	public class SpannableString : Java.Lang.Object, ISpannable
	{
		internal readonly struct Span
		{
			public readonly Java.Lang.Object What; public readonly int Start, End; public readonly SpanTypes Flags;
			public Span (Java.Lang.Object what, int start, int end, SpanTypes flags) { What = what; Start = start; End = end; Flags = flags; }
		}

		internal StringBuilder Text;
		internal readonly List<Span> Spans = new List<Span> ();

		internal SpannableString (string text) { Text = new StringBuilder (text ?? ""); }
		public int Length () => Text.Length;
		public override string ToString () => Text.ToString ();
		public void SetSpan (Java.Lang.Object what, int start, int end, SpanTypes flags)
		{
			// A bad range throws .NET's IndexOutOfRangeException in this stub, where Android
			// throws IndexOutOfBoundsException.
			if (start < 0 || end > Text.Length || start > end)
				throw new IndexOutOfRangeException ();
			Spans.RemoveAll (s => s.What == what);
			Spans.Add (new Span (what, start, end, flags));
		}

		internal void Insert (int where, ICharSequence text)
		{
			var s = text?.ToString () ?? "";
			Text.Insert (where, s);
			for (int i = 0; i < Spans.Count; i++) {
				var sp = Spans[i];
				Spans[i] = new Span (sp.What, sp.Start >= where ? sp.Start + s.Length : sp.Start, sp.End >= where ? sp.End + s.Length : sp.End, sp.Flags);
			}
			if (text is SpannableString other)
				foreach (var sp in other.Spans)
					Spans.Add (new Span (sp.What, sp.Start + where, sp.End + where, sp.Flags));
		}

		internal void Delete (int start, int end)
		{
			int n = end - start;
			Text.Remove (start, n);
			int Shift (int p) => p >= end ? p - n : p > start ? start : p;
			for (int i = Spans.Count - 1; i >= 0; i--) {
				var sp = Spans[i];
				int s = Shift (sp.Start), e = Shift (sp.End);
				if (s == e && sp.End > sp.Start)
					Spans.RemoveAt (i);
				else
					Spans[i] = new Span (sp.What, s, e, sp.Flags);
			}
		}
	}

	public class SpannableStringBuilder : SpannableString
	{
		public SpannableStringBuilder () : base ("") { }
		public SpannableStringBuilder (string text) : base (text) { }
		public SpannableStringBuilder Append (string text) => Append (new Java.Lang.String (text));
		public SpannableStringBuilder Append (ICharSequence text) { Insert (Text.Length, text); return this; }
		public SpannableStringBuilder Replace (int start, int end, ICharSequence tb)
		{
			Delete (start, end);
			Insert (start, tb);
			return this;
		}
	}

	public class SpannableFactory : Java.Lang.Object
	{
		public static SpannableFactory Instance { get; } = new SpannableFactory ();
		public ISpannable NewSpannable (string source) => new SpannableString (source);
	}

	public static class Html
	{
		public static ISpanned FromHtml (string source)
		{
			// Turns br tags into line breaks and drops every other tag, giving plain text with no
			// spans; Android's Html.fromHtml keeps styles and links as spans.
			var text = Regex.Replace (source ?? "", @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace (text, "<[^>]*>", "");
			return new SpannableString (System.Net.WebUtility.HtmlDecode (text));
		}
	}

	public class TextPaint : Graphics.Paint
	{
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs (IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}
}
