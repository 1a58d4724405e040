// Stand-in for the Android platform: the resource table (ids and names from the app's Resource class, as aapt would make it) and the app's resource XML beside its assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
	internal static class ResourceTable
	{
		internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
		static readonly object gate = new object ();
		static Dictionary<int, (string Type, string Name)> by_id;
		static Dictionary<string, int> by_name;
		static Dictionary<string, string> values;
		static readonly Dictionary<string, XDocument> files = new Dictionary<string, XDocument> ();
		static string dir;

		static string XmlType (string type)
		{
			type = type.ToLowerInvariant ();
			return type == "animation" ? "anim" : type == "dimension" ? "dimen" : type == "attribute" ? "attr" : type;
		}

		static void Load ()
		{
			lock (gate) {
				if (by_id != null)
					return;
				var asm = global::Android.App.Application.AppAssembly ?? throw new InvalidOperationException ("the app assembly is not known");
				Type table = Array.Find (asm.GetTypes (), t => t.Name == "Resource" && t.GetNestedType ("Id") != null)
					?? throw new InvalidOperationException ("the app has no Resource class");
				var ids = new Dictionary<int, (string, string)> ();
				var names = new Dictionary<string, int> ();
				foreach (var nested in table.GetNestedTypes ())
					foreach (var f in nested.GetFields (BindingFlags.Public | BindingFlags.Static))
						if (f.IsLiteral && f.FieldType == typeof (int)) {
							int id = (int) f.GetRawConstantValue ();
							ids[id] = (XmlType (nested.Name), f.Name);
							names[XmlType (nested.Name) + "/" + f.Name] = id;
						}
				var loc = asm.Location;
				dir = Path.Combine (string.IsNullOrEmpty (loc) ? AppContext.BaseDirectory : Path.GetDirectoryName (loc), "Resources");
				by_name = names;
				by_id = ids;
			}
		}

		internal static string NameOf (int id)
		{
			Load ();
			return by_id.TryGetValue (id, out var e) ? e.Name : null;
		}

		internal static string TypeOf (int id)
		{
			Load ();
			return by_id.TryGetValue (id, out var e) ? e.Type : null;
		}

		internal static int IdOf (string type, string name)
		{
			Load ();
			return by_name.TryGetValue (XmlType (type) + "/" + name.Replace ('.', '_'), out var id) ? id : 0;
		}

		// "@+id/name", "@type/name" or "@android:type/name" to its id.
		internal static int Ref (string reference)
		{
			var r = reference.TrimStart ('@', '+');
			int slash = r.IndexOf ('/');
			string type = slash > 0 ? r.Substring (0, slash) : "", name = r.Substring (slash + 1);
			int id = 0;
			if (type.StartsWith ("android:")) {
				var cls = typeof (global::Android.Resource).GetNestedType (char.ToUpperInvariant (type[8]) + type.Substring (9));
				var f = cls == null ? null : Array.Find (cls.GetFields (), x => string.Equals (x.Name, name.Replace ("_", ""), StringComparison.OrdinalIgnoreCase));
				id = f == null ? 0 : (int) f.GetRawConstantValue ();
			} else if (slash > 0)
				id = IdOf (type, name);
			return id != 0 ? id : throw new Java.Lang.RuntimeException ("no resource " + reference);
		}

		internal static XDocument Xml (string folder, int id)
		{
			var name = TypeOf (id) == folder ? NameOf (id) : throw new Java.Lang.RuntimeException ($"no {folder} resource 0x{id:x8}");
			lock (gate) {
				var path = Path.Combine (dir, folder, name + ".xml");
				if (!files.TryGetValue (path, out var doc))
					files[path] = doc = XDocument.Load (path);
				return doc;
			}
		}

		// The text of <type name="name"> in values/*.xml, or null.
		internal static string Value (string type, string name)
		{
			Load ();
			lock (gate) {
				if (values == null) {
					values = new Dictionary<string, string> ();
					// Only the unqualified values folder is read; Android also chooses among
					// qualified folders such as values-fr by the device configuration.
					var folder = Path.Combine (dir, "values");
					if (Directory.Exists (folder))
						foreach (var file in Directory.GetFiles (folder, "*.xml"))
							foreach (var e in XDocument.Load (file).Root.Elements ())
								values[e.Name.LocalName + "/" + (string) e.Attribute ("name")] = e.Value;
				}
				return values.TryGetValue (type + "/" + name, out var v) ? v : null;
			}
		}
	}
}
