/*
 * Adds a review text line to an update row that also shows sources.
 */
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI.Android
{
    public class ReviewUpdateItemView : UpdateWithSourcesItemView {
        TextView review_textview;

        public ReviewUpdateItemView(Context context, int resource) : base (context, resource) {
            // The review view is looked up after the base constructor has inflated the layout.
            review_textview = FindViewById<TextView>(Resource.Id.review_text);
        }

        public void SetReview(string review) {
            review_textview.Text = review;
        }
    }
}
