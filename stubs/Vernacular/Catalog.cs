// Replacement for the Vernacular localization library, with the members the app and core call only.
using System;
using System.Globalization;

namespace Vernacular
{
    public enum LanguageGender { Neutral, Masculine, Feminine }

    public interface IProvidesLanguageGender
    {
        LanguageGender LanguageGender { get; }
    }

    // The installed Implementation finds a message's translation; a message it lacks stays as it is.
    // MessageFilter then runs on every result.
    public abstract class Catalog
    {
        public static Catalog Implementation { get; set; }

        public Func<string, string> MessageFilter { get; set; }

        // The translation of message for the plural order (0 singular, 1 plural) and gender, or null.
        protected abstract string CoreGetString (string message, int pluralOrder, LanguageGender gender);

        static string Lookup (string message, int pluralOrder, LanguageGender gender, string fallback)
        {
            var catalog = Implementation;
            if (catalog == null || message == null) {
                return fallback;
            }
            var result = catalog.CoreGetString (message, pluralOrder, gender) ?? fallback;
            var filter = catalog.MessageFilter;
            return filter == null ? result : filter (result);
        }

        public static string GetString (string message, string comment = null)
        {
            return Lookup (message, 0, LanguageGender.Neutral, message);
        }

        public static string GetPluralString (string singularMessage, string pluralMessage, int n, string comment = null)
        {
            int order = n == 1 ? 0 : 1;
            return Lookup (singularMessage, order, LanguageGender.Neutral, order == 0 ? singularMessage : pluralMessage);
        }

        public static string GetGenderString (IProvidesLanguageGender provider, string masculineMessage, string feminineMessage, string comment)
        {
            var gender = GenderOf (provider);
            var message = gender == LanguageGender.Feminine ? feminineMessage : masculineMessage;
            return Lookup (message, 0, gender, message);
        }

        public static string GetGenderString (IProvidesLanguageGender provider, string message, string comment)
        {
            return Lookup (message, 0, GenderOf (provider), message);
        }

        static LanguageGender GenderOf (IProvidesLanguageGender provider)
        {
            return provider == null ? LanguageGender.Neutral : provider.LanguageGender;
        }

        public static string Format (string format, params object [] args)
        {
            return string.Format (CultureInfo.CurrentCulture, format, args);
        }
    }
}
