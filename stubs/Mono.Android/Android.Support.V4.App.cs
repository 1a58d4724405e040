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
		internal bool OptionsMenuInvalid;
		public void SupportInvalidateOptionsMenu () => OptionsMenuInvalid = true;
	}

	public class FragmentManager : Java.Lang.Object
	{
		internal readonly FragmentActivity Activity;
		internal readonly List<Fragment> Added = new List<Fragment> ();
		internal readonly List<List<(Fragment Removed, Fragment Added)>> BackStack = new List<List<(Fragment, Fragment)>> ();
		int next_commit;

		internal FragmentManager (FragmentActivity activity) { Activity = activity; }

		public int BackStackEntryCount => BackStack.Count;
		public FragmentTransaction BeginTransaction () => new FragmentTransaction (this);
		public Fragment FindFragmentById (int id) => Added.FindLast (f => f.Id == id);

		public void PopBackStack ()
		{
			if (BackStack.Count == 0)
				return;
			var ops = BackStack[BackStack.Count - 1];
			BackStack.RemoveAt (BackStack.Count - 1);
			for (int i = ops.Count - 1; i >= 0; i--) {
				if (ops[i].Added != null)
					Detach (ops[i].Added);
				if (ops[i].Removed != null)
					Attach (ops[i].Removed, ops[i].Removed.Id, ops[i].Removed.Tag);
			}
		}

		void Attach (Fragment f, int containerId, string tag)
		{
			f.Id = containerId; f.Tag = tag; f.FragmentManager = this; f.Activity = Activity;
			Added.Add (f);
		}

		void Detach (Fragment f)
		{
			Added.Remove (f);
			f.FragmentManager = null; f.Activity = null;
		}

		internal int Commit (FragmentTransaction t)
		{
			var ops = new List<(Fragment, Fragment)> ();
			foreach (var op in t.Ops) {
				if (op.Replace)
					foreach (var old in Added.FindAll (f => f.Id == op.ContainerId)) {
						Detach (old);
						ops.Add ((old, null));
					}
				Attach (op.Fragment, op.ContainerId, op.Tag);
				ops.Add ((null, op.Fragment));
			}
			if (t.AddToBackStack)
				BackStack.Add (ops);
			return next_commit++;
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		internal readonly FragmentManager Manager;
		internal readonly List<(bool Replace, int ContainerId, Fragment Fragment, string Tag)> Ops = new List<(bool, int, Fragment, string)> ();
		internal bool AddToBackStack;
		bool committed;
		internal FragmentTransaction (FragmentManager manager) { Manager = manager; }

		public FragmentTransaction Replace (int containerViewId, Fragment fragment, string tag)
		{
			Ops.Add ((true, containerViewId, fragment, tag));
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
