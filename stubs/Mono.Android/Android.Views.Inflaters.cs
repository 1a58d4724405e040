// Stand-in for the Android platform: the layout and menu inflaters, which build views and menu items from the app's layout and menu XML.
using System;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Support.V4.App;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
	internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		internal XmlAttributeSet (XElement element) { Element = element; }
		internal readonly XElement Element;
		internal string this[string name] => (string) Element.Attribute (ResourceTable.AndroidNs + name);
	}

	// The inflater that the host hands out; a <fragment> is added to the activity's fragment manager.
	internal sealed class ResourceLayoutInflater : LayoutInflater
	{
		static readonly Type[] view_ctor = { typeof (Context), typeof (IAttributeSet) };
		readonly FragmentActivity host;

		internal ResourceLayoutInflater (Context context) : this (context, context as FragmentActivity) { }
		ResourceLayoutInflater (Context context, FragmentActivity host) : base (context) { this.host = host; }

		public override LayoutInflater CloneInContext (Context newContext) => new ResourceLayoutInflater (newContext, host ?? newContext as FragmentActivity);

		public override View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			var e = ResourceTable.Xml ("layout", resource).Root;
			if (e.Name.LocalName == "merge") {
				if (root == null || !attachToRoot)
					throw new Java.Lang.RuntimeException ("<merge /> can be used only with a root and attachToRoot=true");
				AddChildren (e, root);
				return root;
			}
			var view = Build (e);
			if (root == null)
				return view;
			if (!attachToRoot) {
				view.LayoutParameters = Params (root, e);
				return view;
			}
			root.AddView (view, Params (root, e));
			return root;
		}

		View Build (XElement e)
		{
			var a = new XmlAttributeSet (e);
			var name = e.Name.LocalName;
			View view;
			// A fragment tag becomes an empty FrameLayout that a committed replace fills, unlike
			// Android, where the fragment is created during inflation and its own view takes the
			// tag's place.
			if (name == "fragment")
				view = new FrameLayout (Context, a);
			else {
				var ctor = ViewType (name).GetConstructor (view_ctor) ?? throw new Java.Lang.RuntimeException (name + " has no (Context, IAttributeSet) constructor");
				view = (View) ctor.Invoke (BindingFlags.DoNotWrapExceptions, null, new object[] { Context, a }, null);
			}
			Apply (view, a);
			if (view is ViewGroup group)
				AddChildren (e, group);
			if (name == "fragment") {
				var fragment = (Fragment) Activator.CreateInstance (AppType (a["name"] ?? (string) e.Attribute ("class")));
				var activity = host ?? throw new Java.Lang.IllegalStateException ("<fragment> needs a FragmentActivity");
				activity.SupportFragmentManager.BeginTransaction ().Replace (view.Id, fragment, a["tag"]).Commit ();
			}
			return view;
		}

		void AddChildren (XElement e, ViewGroup parent)
		{
			foreach (var c in e.Elements ()) {
				if (c.Name.LocalName != "include") {
					parent.AddView (Build (c), Params (parent, c));
					continue;
				}
				var inc = ResourceTable.Xml ("layout", ResourceTable.Ref ((string) c.Attribute ("layout"))).Root;
				if (inc.Name.LocalName == "merge") {
					AddChildren (inc, parent);
					continue;
				}
				var view = Build (inc);
				Apply (view, new XmlAttributeSet (c));
				parent.AddView (view, Params (parent, c.Attribute (ResourceTable.AndroidNs + "layout_width") != null ? c : inc));
			}
		}

		/// <summary>
		/// Only these attributes are applied; Android's views read every attribute they support,
		/// such as padding, gravity and text color.
		/// </summary>
		void Apply (View v, XmlAttributeSet a)
		{
			string s;
			if ((s = a["id"]) != null)
				v.Id = ResourceTable.Ref (s);
			if ((s = a["visibility"]) != null)
				v.Visibility = s == "gone" ? ViewStates.Gone : s == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
			if ((s = a["enabled"]) != null)
				v.Enabled = s != "false";
			if ((s = a["text"]) != null && v is TextView text)
				text.Text = Context.Resources.Text (s);
			if ((s = a["src"]) != null && v is ImageView image)
				image.SetImageResource (image.SourceResource = ResourceTable.Ref (s));
			if ((s = a["checked"]) != null && v is CompoundButton button)
				button.Checked = s == "true";
			if (v is ViewAnimator animator) {
				if ((s = a["inAnimation"]) != null)
					animator.SetInAnimation (Context, ResourceTable.Ref (s));
				if ((s = a["outAnimation"]) != null)
					animator.SetOutAnimation (Context, ResourceTable.Ref (s));
			}
		}

		ViewGroup.LayoutParams Params (ViewGroup parent, XElement e)
		{
			var a = new XmlAttributeSet (e);
			int w = Size (a["layout_width"]), h = Size (a["layout_height"]);
			return parent is LinearLayout ? new LinearLayout.LayoutParams (w, h)
				: parent is RelativeLayout ? new RelativeLayout.LayoutParams (w, h)
				: new ViewGroup.MarginLayoutParams (w, h);
		}

		/// <summary>
		/// A missing size gives WrapContent, unlike Android, which throws when layout_width or
		/// layout_height is missing.
		/// </summary>
		int Size (string s) => s == null ? ViewGroup.LayoutParams.WrapContent : (int) Math.Round (Context.Resources.ToPixels (s));

		static Type ViewType (string name)
		{
			if (name.Contains ('.'))
				return AppType (name);
			foreach (var ns in new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." })
				if (typeof (View).Assembly.GetType (ns + name) is Type t)
					return t;
			throw new Java.Lang.RuntimeException ("no view class " + name);
		}

		static Type AppType (string name) =>
			global::Android.App.Application.AppAssembly?.GetType (name) ?? typeof (View).Assembly.GetType (name) ?? throw new Java.Lang.RuntimeException ("no class " + name);
	}

	public partial class MenuInflater
	{
		public virtual void Inflate (int menuRes, IMenu menu) => AddItems (ResourceTable.Xml ("menu", menuRes).Root, menu, 0, false);

		void AddItems (XElement e, IMenu menu, int group, bool checkable)
		{
			foreach (var c in e.Elements ()) {
				var a = new XmlAttributeSet (c);
				int id = a["id"] == null ? 0 : ResourceTable.Ref (a["id"]);
				if (c.Name.LocalName == "group") {
					// Single and all both only make items checkable; Android's single also makes
					// them exclusive.
					AddItems (c, menu, id, a["checkableBehavior"] is string b && b != "none");
					continue;
				}
				var item = menu.Add (group, id, int.TryParse (a["orderInCategory"], out int order) ? order : 0, Context.Resources.Text (a["title"]));
				if (item is MenuItem m)
					m.Checkable = checkable || a["checkable"] == "true";
				if (a["visible"] == "false")
					item.SetVisible (false);
				if (a["checked"] == "true")
					item.SetChecked (true);
			}
		}
	}
}
