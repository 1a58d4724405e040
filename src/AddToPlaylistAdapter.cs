/*
 * Extends the playlists list adapter with two extra rows in front of the playlists: position 0 is
 * a blank section header and position 1 a "New Playlist..." entry. Each position-based override
 * shifts the index by two before delegating to the base, so base position 0 appears as row 2.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Views;
using Android.Widget;

using Selbevio.Data;
using Selbevio.Data.Models;
using Selbevio.UI.Android;
using Selbevio.UI.Android.Adapters;

namespace Selbevio
{
    public class AddToPlaylistAdapter : PlaylistsListAdapter
    {
        public AddToPlaylistAdapter(Android.Content.Context context, IList<PlaylistGroup> groups)
            : base(context, groups)
        {
        }

        /// <summary>
        /// Rows 0 and 1 get view types 0 and 1. Later rows ask the base with the offset removed, so
        /// row 5 uses the base type of position 3.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == 0) {
                return 0;
            } else if (position == 1) {
                return 1;
            }
            return base.GetItemViewType(position - 2);
        }

        /// <summary>
        /// The two extra rows have no playlist and yield null. PopulateView treats a null model as
        /// the New Playlist row.
        /// </summary>
        public override Playlist this [int position] {
            get {
                if (position < 2) {
                    return null;
                }
                return base [position - 2];
            }
        }

        public override int Count {
            get { return base.Count + 2; }
        }

        protected override void PopulateView(Data.Playlist model, Selbevio.UI.Android.ListItemView view)
        {
            if (model == null) {
                view.SetText(Vernacular.Catalog.GetString("New Playlist..."));
            } else {
                base.PopulateView(model, view);
            }
        }

        /// <summary>
        /// Position 0 reuses convertView when it is already a TextView, otherwise inflates the
        /// section header, and blanks its text. All other positions go to the base unshifted.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (position == 0) {
                var header = convertView as TextView ??
                    Inflater.Inflate(Resource.Layout.list_section_header, null) as TextView;

                header.Text = String.Empty;

                return header;
            }

            return base.GetView(position, convertView, parent);
        }

        /// <summary>
        /// Applies the same two-row offset as the indexer.
        /// </summary>
        protected override PlaylistInvolvement GetInvolvement(int position)
        {
            return base.GetInvolvement (position - 2);
        }
    }
}
