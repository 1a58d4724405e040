// Stand-in for the Android platform: Android.Text.Style (character spans).
using Android.Content;
using Android.Views;

namespace Android.Text.Style
{
	public abstract class CharacterStyle : Java.Lang.Object
	{
		public virtual void UpdateDrawState (TextPaint tp) { }
	}

	public abstract class ClickableSpan : CharacterStyle
	{
		public abstract void OnClick (View widget);
		/// <summary>
		/// Only underlines here; Android also sets the link color.
		/// </summary>
		public override void UpdateDrawState (TextPaint ds) => ds.UnderlineText = true;
	}

	public class TextAppearanceSpan : CharacterStyle
	{
		public TextAppearanceSpan (Context context, int appearance) { Appearance = appearance; }
		internal int Appearance { get; }
	}
}
