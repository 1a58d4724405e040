/*
 * Hosts one fragment of type TFragment in fragment_container. On a fresh start it builds the
 * fragment, passes the activity's intent extras as its arguments, and adds it by replace, tagged
 * with the type name.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;

namespace Selbevio.Activities
{
    public class BaseFragmentActivity<TFragment> : BaseFragmentActivity
        where TFragment : Android.Support.V4.App.Fragment, new()
    {
        protected override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate (savedInstanceState);

            // A restored instance skips creation because the fragment manager restores the
            // fragment it already had. Adding another here would stack a duplicate.
            if (savedInstanceState != null)
                return;

            var fragment = new TFragment () {
                Arguments = GetFragmentArguments ()
            };

            var transaction = SupportFragmentManager.BeginTransaction ();
            transaction.Replace (Resource.Id.fragment_container, fragment, typeof(TFragment).Name);
            transaction.Commit ();
        }

        protected virtual Bundle GetFragmentArguments ()
        {
            return Intent != null ? Intent.Extras : null;
        }
    }
}
