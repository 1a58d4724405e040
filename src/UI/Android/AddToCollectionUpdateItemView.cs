/*
 * Item view for add-to-collection updates; it adds nothing to its base, passing context and
 * resource through.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Selbevio.UI.Android {
	public class AddToCollectionUpdateItemView :UpdateWithSourcesItemView {
		
		public AddToCollectionUpdateItemView (Context context, int resource) : base (context, resource) {
		}
	}
}
