/*
 * Base adapter that shows several categories of results in one list. Each category gets a header
 * row, up to InitialDisplayCount entries and an optional show-more row. SetupDisplayedResults
 * builds a ListModel per category from the abstract count, size and entry methods. The indexer,
 * Count, GetItemViewType and GetView then walk those models in the order of the types list,
 * mapping a flat position to a header, entry or show-more row. Clicking a show-more row raises
 * MoreActionActivated with its category.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Views;
using Android.Widget;

using Selbevio.Data;
using Selbevio.Data.Models;

namespace Selbevio.UI.Android.Adapters
{
    public abstract class MultiTypeListAdapter<T> : BaseListAdapter<ObjectModel, ListItemView>
    {
        /// <summary>
        /// These numbers are what GetItemViewType returns, and the three members set ViewTypeCount;
        /// Android expects view types from 0 up to that count minus one.
        /// </summary>
        protected enum ViewType
        {
            Header = 0,
            Result = 1,
            More = 2,
        }

        private readonly IList<T> types = new List<T> ();
        /// <summary>
        /// Per-category rows built by SetupDisplayedResults, including any trailing More entry; a
        /// category without a key is not shown at all.
        /// </summary>
        private readonly IDictionary<T, ListModel<ObjectModel>> displayed = new Dictionary<T, ListModel<ObjectModel>> ();

        public MultiTypeListAdapter (Context context, IList<T> types) : base (context)
        {
            this.types = types;
        }

        public event Action<object, T> MoreActionActivated;

        /// <summary>
        /// Zero or less removes the limit, so every entry of a category is shown.
        /// </summary>
        protected virtual int InitialDisplayCount {
            get { return 3; }
        }

        protected virtual ObjectModel GetObjectEntry (T type, int offset)
        {
            var list = GetListModelForType (type);
            return list != null ? list[offset] : null;
        }

        protected void SetupDisplayedResults ()
        {
            // Types with no results get no entry in displayed, so they have neither header nor
            // rows; entries from an earlier call are dropped first.
            displayed.Clear ();
            List<T> types_with_nonzero_results = new List<T> (types).FindAll (delegate (T type) {
                return GetCountForType (type) > 0;
            });

            foreach (T type in types_with_nonzero_results) {
                var model = displayed[type] = new ListModel<ObjectModel> ();
                long size = GetSizeForType (type);
                // Example: 5 results with the default of 3 give count 3 and true_count 5, so the
                // model holds three entries and a More row with Count 5. With 2 results, no More
                // row is added.
                long count = size;
                if (InitialDisplayCount > 0) {
                    count = Math.Min (size, InitialDisplayCount);
                }
                long true_count = GetCountForType (type);

                for (int i = 0; i < count; i++) {
                    model.Add (GetObjectEntry (type, i));
                }

                if (count < true_count) {
                    model.Add (new More { CategoryType = type, Count = true_count });
                }
            }
        }

        /// <summary>
        /// The listener receives the adapter's Context as sender, plus the category stored on the
        /// clicked view.
        /// </summary>
        private void more_view_Click (object sender, EventArgs e)
        {
            var view = sender as MoreListItemView;
            var handler = MoreActionActivated;
            if (handler != null) {
                handler (Context, view.CategoryType);
            }
        }

        /// <summary>
        /// Each displayed category takes one header position followed by its rows. Example: with
        /// album rows [a1, a2, a3, More] and track rows [t1, t2], positions 0 and 5 are headers
        /// (null), 1 to 4 are the album rows, and 6 and 7 are the tracks. Positions past the end
        /// also return null.
        /// </summary>
        public override ObjectModel this[int position] {
            get {
                foreach (T type in types) {
                    if (!displayed.ContainsKey (type)) {
                        continue;
                    } else if (position == 0) {
                        return null; // header
                    }

                    int c = displayed[type].Count + 1;
                    if (position < c) {
                        return displayed[type][position - 1];
                    } else {
                        position -= c;
                    }
                }

                return null;
            }
        }

        public override int Count {
            get {
                int count = 0;
                // Summing over displayed.Keys instead of types gives the same total, since only
                // displayed categories have keys.
                foreach (T type in displayed.Keys) {
                    // header + display count
                    count += 1 + displayed[type].Count;
                }
                return count;
            }
        }

        /// <summary>
        /// Returning false makes the list ask IsEnabled for each position, which turns header rows
        /// into non-clickable separators.
        /// </summary>
        public override bool AreAllItemsEnabled ()
        {
            return false;
        }

        public override bool IsEnabled (int position)
        {
            return GetItemViewType (position) != (int)ViewType.Header;
        }

        public override int ViewTypeCount {
            get { return Enum.GetValues (typeof (ViewType)).Length; }
        }

        public override int GetItemViewType (int position)
        {
            // Classifies by what the indexer returns: a More entry is a show-more row, any other
            // object is a result, and null is a header.
            object obj = this[position];
            if (obj is More) {
                return (int)ViewType.More;
            } else if (obj != null) {
                return (int)ViewType.Result;
            } else {
                return (int)ViewType.Header;
            }
        }

        public override View GetView (int position, View convertView, ViewGroup parent)
        {
            int itemType = GetItemViewType (position);
            switch (itemType) {
            case (int)ViewType.Header:
                // A recycled header view is reused as a TextView; otherwise the section header
                // layout is inflated.
                var header_view = convertView as TextView ?? Inflater.Inflate (Resource.Layout.list_section_header, null) as TextView;
                T type = GetType (position);
                header_view.Text = GetHeaderTitle (type);
                return header_view;

            case (int)ViewType.More:
                var more = convertView as MoreListItemView;
                // The click handler is attached only when a view is created, and a recycled view
                // keeps it. CategoryType is reset below on every bind, so a click reports the
                // current row's category.
                if (more == null) {
                    more = new MoreListItemView (Context);
                    more.Click += more_view_Click;
                    more.Focusable = true; more.Clickable = true;
                }
                var more_model = this[position] as More;
                string title; string desc;
                GetMoreResultsStrings (more_model.CategoryType, more_model.Count, out title, out desc);
                more.CategoryType = more_model.CategoryType;
                more.SetText (title, desc);
                return more;

            case (int)ViewType.Result:
            default:
                // Result rows go to BaseListAdapter, which builds them through CreateView.
                return base.GetView (position, convertView, parent);
            }
        }

        protected override ListItemView CreateView (ObjectModel model, View.IOnClickListener activated_listener, View.IOnClickListener action_activated_listener)
        {
            return new ListItemView (Context, activated_listener, action_activated_listener);
        }

        /// <summary>
        /// Walks positions the same way as the indexer to find which category a header belongs to;
        /// returns default(T) when the position lies past the last section.
        /// </summary>
        private T GetType (int position)
        {
            foreach (T type in types) {
                if (!displayed.ContainsKey (type)) {
                    continue;
                }

                int c = displayed[type].Count + 1;
                if (position < c) {
                    return type;
                }

                position -= c;
            }

            return default (T);
        }

        protected abstract void GetMoreResultsStrings (T type, long count, out string title, out string description);

        protected abstract string GetHeaderTitle (T type);
        /// <summary>
        /// Count is the total number of results and decides whether a More row appears; size is how
        /// many entries can be read with GetObjectEntry.
        /// </summary>
        protected abstract long GetCountForType (T type);
        protected abstract long GetSizeForType (T type);
        protected abstract ListModel<ObjectModel> GetListModelForType (T type);

        /// <summary>
        /// Model for the show-more row. It has no name and records the category and the total count
        /// shown in its text.
        /// </summary>
        private class More : ObjectModel
        {
            public More () : base ((string)null) { }

            public T CategoryType { get; set; }
            public long Count { get; set; }
        }

        private class MoreListItemView : ListItemView
        {
            public MoreListItemView (Context context) : base (context, Resource.Layout.show_more_list_item) { }

            public T CategoryType { get; set; }
        }
    }
}
