/*
 * Click listener for list row views that turns a click into a callback with the row's index and
 * model. The index comes from view.Tag and is looked up in the adapter; a click is ignored when
 * there is no callback, tag or adapter, or the view is disabled. The constructor used decides
 * whether the callback also receives the clicked view.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Selbevio.Data;
using Selbevio.UI;
using Selbevio.UI.Android.Adapters;

namespace Selbevio.UI.Android
{
    public class ListActivationListener<TModel, TView> : Java.Lang.Object, View.IOnClickListener where TView : View
    {
        private readonly BaseListAdapter<TModel, TView> adapter;
        private readonly Action<object, int, TModel> action;
        private readonly Action<object, int, TModel, object> user_data_action;

        public ListActivationListener (BaseListAdapter<TModel, TView> adapter, Action<object, int, TModel> action)
        {
            this.adapter = adapter;
            this.action = action;
        }

        public ListActivationListener (BaseListAdapter<TModel, TView> adapter, Action<object, int, TModel, object> action)
        {
            this.adapter = adapter;
            user_data_action = action;
        }

        public virtual void OnClick (View view)
        {
            if (action == null && user_data_action == null) {
                return;
            }

            if (view == null || view.Tag == null || adapter == null) {
                return;
            }
            
            if (!view.Enabled) {
                return;
            }

            // The tag is expected to convert to the row's position in the adapter.
            int index = System.Convert.ToInt32 (view.Tag);
            var model = adapter[index];

            // Each constructor sets only one action, and the first argument passed is this
            // listener, not the clicked view.
            if (action != null) {
                action (this, index, model);
            } else if (user_data_action != null) {
                user_data_action (this, index, model, view);
            }
        }
    }
}
