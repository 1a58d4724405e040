// Stand-in for the Android platform: Android.Views.Animations (animations, which end at once and load as blank placeholders; interpolators).
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Views.Animations
{
	public interface IInterpolator : IJavaObject
	{
		float GetInterpolation (float input);
	}

	public class OvershootInterpolator : Java.Lang.Object, IInterpolator
	{
		readonly float tension;
		public OvershootInterpolator () : this (2f) { }
		public OvershootInterpolator (float tension) { this.tension = tension; }
		public float GetInterpolation (float t)
		{
			t -= 1f;
			return t * t * ((tension + 1) * t + tension) + 1f;
		}
	}

	public abstract class Animation : Java.Lang.Object
	{
		public interface IAnimationListener : IJavaObject
		{
			void OnAnimationStart (Animation animation);
			void OnAnimationEnd (Animation animation);
			void OnAnimationRepeat (Animation animation);
		}

		IAnimationListener listener;
		internal int RepeatCount;
		internal bool HasStarted;
		internal bool HasEnded;
		public void SetAnimationListener (IAnimationListener l) => listener = l;
		public void Start ()
		{
			HasStarted = true;
			HasEnded = false;
			listener?.OnAnimationStart (this);
			// Start ends the animation at once and calls OnAnimationEnd before returning, unlike
			// Android, where it runs over its duration while drawing.
			if (RepeatCount >= 0)
				End ();
		}
		public void Cancel () { if (HasStarted && !HasEnded) End (); }
		void End ()
		{
			HasEnded = true;
			listener?.OnAnimationEnd (this);
		}
	}

	public static class AnimationUtils
	{
		sealed class Loaded : Animation { }
		public static Animation LoadAnimation (Context context, int id) => new Loaded ();
	}
}
