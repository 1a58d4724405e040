/*
 * Builds one activity-feed line with tappable user names by filling a localized template through
 * the UpdateItemViewBase helpers. The owner's name replaces every {0} and a comma-separated list
 * of the other people replaces every {1}, each name becoming a link to that user.
 */
using System;

using Android.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Android
{
    public class FollowedUserUpdateItemView : UpdateItemViewBase {
        public FollowedUserUpdateItemView(Context context, int resource) : base (context, resource) {
        }

        /// <summary>
        /// Example: template "{0} follows {1}", owner "Ann", people "Bo" and "Cy" give "Ann follows
        /// Bo, Cy" with three links. An empty people array puts an empty string where {1} stands.
        /// </summary>
        public void BuildUpdateText (string update_string_template, User owner, User[] people) {
            var builder = new SpannableStringBuilder();
            SpannableStringBuilder full_update = new SpannableStringBuilder(update_string_template);
            for (int i = 0; i < people.Length; i++) {
                var name = people[i].Name;
                var key = people[i].ObjectKey;
                var person = CreateUserLinkSpan(name, key.ToString(), 0, people[i].Name.Length);
                builder.Append(person);
                // A separator follows every name but the last, so a single person gets none.
                if (people.Length > 1 && i < people.Length - 1) {
                    builder.Append(", ");
                }
            }
            var owner_name = owner.Name;
            var owner_key = owner.ObjectKey;
            var owner_person = CreateUserLinkSpan(owner_name, owner_key.ToString(), 0, owner.Name.Length);

            // The search goes on after each inserted name, so a name that itself contains the
            // token being replaced is not replaced again.
            int index = full_update.ToString().IndexOf("{0}");
            while (index > -1) {
                full_update.Replace(index, index + 3, owner_person);
                index = full_update.ToString().IndexOf("{0}", index + owner_person.Length());
            }
            index = full_update.ToString().IndexOf("{1}");
            while (index > -1) {
                full_update.Replace(index, index + 3, builder);
                index = full_update.ToString().IndexOf("{1}", index + builder.Length());
            }

            // This replaces the text view's content directly and does not touch the text collected
            // by the Append methods.
            SetUpdateSpannable(full_update);
        }
    }
}
