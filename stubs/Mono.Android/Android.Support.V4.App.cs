// Stand-in for the Android support library: Android.Support.V4.App (fragments, the fragment activity and its fragment manager).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App
{
	using View = Android.Views.View;

	public class Fragment : Java.Lang.Object
	{
		internal readonly List<View> ContextMenuViews = new List<View> ();
		internal int State;
		internal ViewGroup Container;
		public Fragment () { }
		protected Fragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Bundle Arguments { get; set; }
		public FragmentActivity Activity { get; internal set; }
		public FragmentManager FragmentManager { get; internal set; }
		public int Id { get; internal set; }
		public string Tag { get; internal set; }
		public View View { get; internal set; }
		internal bool HasOptionsMenu;
		public Resources Resources => (Activity ?? throw new Java.Lang.IllegalStateException ("Fragment " + this + " not attached to Activity")).Resources;

		public void SetHasOptionsMenu (bool hasMenu) { HasOptionsMenu = hasMenu; Activity?.SupportInvalidateOptionsMenu (); }
		public void RegisterForContextMenu (View view) { if (!ContextMenuViews.Contains (view)) ContextMenuViews.Add (view); }
		public void StartActivity (Intent intent) => Activity.StartActivity (intent);

		public virtual void OnCreate (Bundle savedInstanceState) { }
		public virtual View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnStart () { }
		public virtual void OnResume () { }
		public virtual void OnPause () { }
		public virtual void OnStop () { }
		public virtual void OnDestroyView () { }
		public virtual void OnDestroy () { }
		public virtual void OnSaveInstanceState (Bundle outState) { }
		public virtual void OnConfigurationChanged (Configuration newConfig) { }
		public virtual void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater) { }
		public virtual void OnPrepareOptionsMenu (IMenu menu) { }
		public virtual bool OnOptionsItemSelected (IMenuItem item) => false;
		public virtual void OnCreateContextMenu (IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo) { }
		public virtual bool OnContextItemSelected (IMenuItem item) => false;
	}

	public class FragmentActivity : Android.App.Activity
	{
		FragmentManager fragments;
		public FragmentActivity () { }
		protected FragmentActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public FragmentManager SupportFragmentManager => fragments ??= new FragmentManager (this);
		public void SupportInvalidateOptionsMenu () => InvalidateMenu ();

		protected override void OnStart ()
		{
			base.OnStart ();
			SupportFragmentManager.MoveTo (3);
		}

		internal override void OnPostResume () => SupportFragmentManager.MoveTo (4);

		protected override void OnPause ()
		{
			base.OnPause ();
			fragments?.MoveTo (3);
		}

		protected override void OnStop ()
		{
			base.OnStop ();
			fragments?.MoveTo (2);
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			fragments?.MoveTo (0);
		}
	}

	// Fragment states: 0 gone, 1 created, 2 view created, 3 started, 4 resumed.
	public class FragmentManager : Java.Lang.Object
	{
		internal readonly FragmentActivity Activity;
		internal readonly List<Fragment> Added = new List<Fragment> ();
		readonly List<FragmentTransaction> pending = new List<FragmentTransaction> ();
		int state, next_commit;

		internal FragmentManager (FragmentActivity activity) { Activity = activity; }

		/// <summary>
		/// Always 0 in this stub, because no transaction is ever put on a back stack; the support
		/// library's FragmentManager returns the number of entries on its back stack.
		/// </summary>
		public int BackStackEntryCount => 0;
		public FragmentTransaction BeginTransaction () => new FragmentTransaction (this);
		public Fragment FindFragmentById (int id) => Added.FindLast (f => f.Id == id);
		/// <summary>
		/// Does nothing in this stub; the support library's PopBackStack pops the top back stack
		/// state, applied later.
		/// </summary>
		public void PopBackStack () { }

		internal void MoveTo (int to)
		{
			state = to;
			Execute ();
			foreach (var f in Added.ToArray ())
				Move (f, to);
		}

		void Execute ()
		{
			while (pending.Count > 0) {
				var t = pending[0];
				pending.RemoveAt (0);
				foreach (var op in t.Ops) {
					foreach (var old in Added.FindAll (f => f.Id == op.ContainerId)) {
						Move (old, 0);
						Added.Remove (old);
					}
					var f = op.Fragment;
					f.Id = op.ContainerId; f.Tag = op.Tag; f.FragmentManager = this; f.Activity = Activity;
					Added.Add (f);
					Move (f, state);
				}
			}
		}

		void Move (Fragment f, int to)
		{
			while (f.State < to)
				Android.Runtime.Host.Safe (++f.State switch {
					1 => () => f.OnCreate (null),
					2 => () => {
						f.Container = Activity.FindViewById (f.Id) as ViewGroup;
						f.View = f.OnCreateView (Activity.LayoutInflater, f.Container, null);
						if (f.View != null)
							f.Container?.AddView (f.View);
					},
					3 => f.OnStart,
					_ => f.OnResume
				});
			while (f.State > to)
				Android.Runtime.Host.Safe (f.State-- switch {
					4 => f.OnPause,
					3 => f.OnStop,
					2 => () => {
						f.OnDestroyView ();
						if (f.View != null)
							f.Container?.RemoveView (f.View);
						f.View = null;
					},
					_ => () => {
						f.OnDestroy ();
						f.Activity = null;
						f.FragmentManager = null;
					}
				});
		}

		internal int Commit (FragmentTransaction t)
		{
			pending.Add (t);
			Android.OS.Handler.Main.Post (Execute);
			// Counts up from 0 for every commit; the support library returns a negative number
			// unless AddToBackStack was called.
			return next_commit++;
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		internal readonly FragmentManager Manager;
		internal readonly List<(int ContainerId, Fragment Fragment, string Tag)> Ops = new List<(int, Fragment, string)> ();
		bool committed;
		internal FragmentTransaction (FragmentManager manager) { Manager = manager; }

		public FragmentTransaction Replace (int containerViewId, Fragment fragment, string tag)
		{
			Ops.Add ((containerViewId, fragment, tag));
			return this;
		}

		public int Commit ()
		{
			if (committed)
				throw new Java.Lang.IllegalStateException ("commit already called");
			committed = true;
			return Manager.Commit (this);
		}
	}
}
