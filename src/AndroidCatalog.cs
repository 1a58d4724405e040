/*
 * Looks up a localized string by turning the message, plural order and gender into a resource name
 * and finding that name in a name-to-id table. The constructor fills the table once, by reflection
 * over the int fields of the given resources type. Each lookup then reads the resource string
 * through that id.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Android.Content.Res;
using Vernacular;

namespace Selbevio
{
    // Finds a message among the string resources named Vernacular_P<plural order>_[M_|F_]<message>,
    // where the message keeps its ASCII letters, digits and underscores, drops its spaces and writes
    // any other character as its decimal code.
    public class AndroidCatalog : Catalog
    {
        private readonly Resources resources;
        private readonly Dictionary<string, int> ids = new Dictionary<string, int> ();

        public AndroidCatalog (Resources resources, Type stringResources)
        {
            this.resources = resources;
            foreach (var field in stringResources.GetFields (BindingFlags.Public | BindingFlags.Static)) {
                if (field.FieldType == typeof (int)) {
                    ids [field.Name] = (int)field.GetValue (null);
                }
            }
        }

        protected override string CoreGetString (string message, int pluralOrder, LanguageGender gender)
        {
            var name = new StringBuilder ("Vernacular_P").Append (pluralOrder).Append ('_');
            if (gender != LanguageGender.Neutral) {
                name.Append (gender == LanguageGender.Masculine ? "M_" : "F_");
            }
            foreach (char c in message) {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '_') {
                    name.Append (c);
                } else if (c != ' ') {
                    // A character other than a letter, digit, underscore or space becomes its
                    // decimal code, so "Don't" becomes "Don39t", and with plural order 0 and
                    // masculine gender the name is "Vernacular_P0_M_Don39t".
                    name.Append ((int)c);
                }
            }
            int id;
            // Null when no resource field has the built name.
            return ids.TryGetValue (name.ToString (), out id) ? resources.GetString (id) : null;
        }
    }
}
