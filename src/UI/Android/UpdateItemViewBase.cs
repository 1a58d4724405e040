/*
 * Base view for activity-feed rows: a user portrait, a time line and an update line whose text
 * holds clickable user names. The Append methods add to one spannable builder and push it to the
 * text view after each call. SetUpdateSpannable shows a prebuilt spannable without touching that
 * builder. Tapping a name span or the portrait navigates to that user's view.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Android
{
    public class UpdateItemViewBase : LayoutView {
        AsyncImageView user_icon;
        TextView update_textview;
        SpannableStringBuilder update_spannable;
        TextView when_textview;

        public UpdateItemViewBase (Context context, int resource) : base (context, resource) {
            user_icon = FindViewById<AsyncImageView>(Resource.Id.user_icon);
            update_textview = FindViewById<TextView>(Resource.Id.update_text);
            // The link movement method is what makes the clickable spans respond to taps.
            update_textview.MovementMethod = LinkMovementMethod.Instance;
            update_spannable = new SpannableStringBuilder();

            when_textview = FindViewById<TextView>(Resource.Id.@when);
        }

        /// <summary>
        /// Requests the portrait at 200 by 200 pixels. A tap on it opens this user.
        /// </summary>
        public void SetUser(User user) {
            var image_view = user_icon as AsyncImageView;
            image_view.SetOnClickListener(new UserPortraitClickListener(user));
            image_view.LoadUriFromImageStore(user.IconUri, 200, 200);
        }

        /// <summary>
        /// Only the builder is replaced, so the text view keeps showing the old text until the next
        /// Append call.
        /// </summary>
        public virtual void ClearUpdate() {
            update_spannable.Dispose();
            update_spannable = new SpannableStringBuilder();
        }

        /// <summary>
        /// start and end are positions in raw. ExclusiveExclusive keeps the link from spreading
        /// over text inserted at its edges.
        /// </summary>
        protected ISpannable CreateUserLinkSpan(string raw, string userKey, int start, int end) {
            ISpannable spannable = SpannableFactory.Instance.NewSpannable(raw);
            spannable.SetSpan(new UserClickableSpan(userKey), start, end, SpanTypes.ExclusiveExclusive);
            spannable.SetSpan(new TextAppearanceSpan(Context, Resource.Style.ActivityStreamUserLinkStyle), start, end, SpanTypes.Composing);
            return spannable;
        }

        /// <summary>
        /// A space goes before every appended piece except the first, so words need no separators
        /// of their own.
        /// </summary>
        void AppendToUpdateSpannable(ICharSequence s) {
            if (update_spannable.Length() > 0) {
                update_spannable.Append(" ");
            }
            update_spannable.Append(s);
        }

        void AppendToUpdateSpannable(string s) {
            AppendToUpdateSpannable((ICharSequence)new Java.Lang.String(s));
        }

        public void AppendUserToUpdate(User user, bool append_comma = false) {
            ISpannable link = CreateUserLinkSpan(user.Name, user.ObjectKey.ToString(), 0, user.Name.Length);
            AppendToUpdateSpannable(link);
            if (append_comma)
                update_spannable.Append(",");
            update_textview.SetText(update_spannable, TextView.BufferType.Spannable);
        }

        public void AppendStringToUpdate(string s) {
            AppendToUpdateSpannable(s);
            update_textview.SetText(update_spannable, TextView.BufferType.Spannable);
        }

        /// <summary>
        /// Example: "{0} liked this" with name "Ann" gives a link over positions 0 to 3 of "Ann
        /// liked this". A template without {0} is appended as plain text.
        /// </summary>
        public void AppendStringToUpdateAndLinkifyUser(string s, User user) {
            // The link goes where the template's {0} stands; a template without it gets no link.
            int start = s.IndexOf("{0}");
            s = Vernacular.Catalog.Format(s, user.Name);
            ISpannable link = start < 0 ? SpannableFactory.Instance.NewSpannable(s) : CreateUserLinkSpan(s, user.ObjectKey.ToString(), start, start + user.Name.Length);
            AppendToUpdateSpannable(link);
            update_textview.SetText(update_spannable, TextView.BufferType.Spannable);
        }

        /// <summary>
        /// Example: users A, B and C become "A, B, C": a comma after each user but the last, and
        /// the space from the append step before each one after the first.
        /// </summary>
        public void AppendUsersToUpdate(User[] users) {
            for (int i = 0; i < users.Length; i++) {
                bool comma = i < users.Length - 1;
                AppendUserToUpdate(users[i], comma);
            }
        }

        /// <summary>
        /// Unlike the other appends, this adds no leading space, so the possessive text joins the
        /// previous piece directly.
        /// </summary>
        public void AppendPossessiveUserToUpdate(User user, string possession) {
            int start = possession.IndexOf("{0}");
            possession = Vernacular.Catalog.Format(possession, user.Name);
            ISpannable link = start < 0 ? SpannableFactory.Instance.NewSpannable(possession) : CreateUserLinkSpan(possession, user.ObjectKey.ToString(), start, start + user.Name.Length);
            update_spannable.Append(link);
            update_textview.SetText(update_spannable, TextView.BufferType.Spannable);
        }

        protected void SetUpdateSpannable(ISpannable spannable) {
            update_textview.SetText(spannable, TextView.BufferType.Spannable);
        }

        public void SetWhen(string when) {
            when_textview.Text = when;
        }

        /// <summary>
        /// Holds only the key, and on click navigates with a User built from that key alone.
        /// Underlining is turned off after the base styling is applied.
        /// </summary>
        class UserClickableSpan : ClickableSpan
        {
            string user_key;

            public UserClickableSpan(string user_key) : base () {
                this.user_key = user_key;
            }

            public override void OnClick(View widget) {
                var user = new User(new ObjectKey(user_key));
                NavigationManager.Navigate(typeof(IUserView), user);
            }

            public override void UpdateDrawState(TextPaint ds) {
                base.UpdateDrawState(ds);
                ds.UnderlineText = false;
            }
        }

        /// <summary>
        /// Keeps the whole User object and navigates with it when the portrait is tapped.
        /// </summary>
        class UserPortraitClickListener : Java.Lang.Object, IOnClickListener {
            User user;

            public UserPortraitClickListener(User user) { this.user = user; }

            public void OnClick(View v) {
                NavigationManager.Navigate(typeof(IUserView), user);
            }
        }
    }
}
