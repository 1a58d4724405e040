/*
 * Supplies search suggestions to the Android search framework as a content provider. Query takes
 * the last URI path segment as the search text and asks the session web service for matching
 * artists, albums, tracks, playlists and users. It blocks until the service callback fires and
 * returns the distinct result names in a MatrixCursor. Insert, Update and Delete throw
 * UnsupportedOperationException.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Android.Content;
using Android.Database;
using Android.Net;

using Hyena;

namespace Selbevio.Data
{
    [ContentProvider (new string [] { "com.selbevio.oi.android.ui.SearchSuggestions" }, Exported = true)]
    public class SelbevioSearchProvider : ContentProvider
    {
        private const string TAG = "SelbevioSearchProvider";

        // These column names follow the Android search suggestion contract: a row id, the text
        // shown to the user, and the extra data passed with the search intent.
        private static readonly string [] MatrixColumns = { "_id", "suggest_text_1", "suggest_intent_extra_data" };

        public override bool OnCreate ()
        {
            Log.Info (TAG, "Creating Search Provider");
            return true;
        }

        public override ICursor Query (Android.Net.Uri uri, string [] projection, string selection, string [] selectionArgs, string sortOrder)
        {
            MatrixCursor cursor = new MatrixCursor (MatrixColumns);
            string queryString = uri.LastPathSegment;
            
            // Don't query for empty strings...
            try {
                // An empty cursor is returned when the user is not signed in, the service is
                // unreachable or the query is empty. A NullReferenceException raised by these
                // checks also yields the empty cursor.
                if (!Session.IsAuthenticated || !Session.IsSelbevioServiceAccessible || String.IsNullOrEmpty (queryString)) {
                    return cursor;
                }
            } catch (NullReferenceException) {
                return cursor;
            }
            
            int row = 0;
            try {
                using ManualResetEvent wait = new ManualResetEvent (false);
                // The callback only signals the wait handle. WaitOne then blocks this thread
                // without a timeout until the response arrives, so results are read only after the
                // call has finished.
                var results = Session.WebService.SearchSuggestions (response => wait.Set(),
                    queryString, new [] { "Artist", "Album", "Track", "Playlist", "User" }, null);
                wait.WaitOne ();

                if (results != null && results.IsLoaded) {
                    // The set compares case-insensitively, so "Muse" and "muse" become one
                    // suggestion, and the first spelling seen is kept.
                    var distincter = new HashSet<string> (StringComparer.OrdinalIgnoreCase);
                    
                    for (int i = 0; i < results.Count; i++) {
                        var result_string = results [i].Name;
                        
                        // No reason to offer two of the same suggestion.
                        if (distincter.Add (result_string)) {
                            // Row ids count only kept suggestions, so duplicates leave no gaps in
                            // the ids. The name fills both the display text and the intent extra
                            // data.
                            cursor.NewRow ().Add (row++).Add (result_string).Add (result_string);
                        }
                    }
                }
            } catch (Exception e) {
                // Any failure is logged, and rows already added are still returned.
                Log.Warning (TAG, e, "Failed to grab suggestions");
            }
            
            return cursor;
        }

        public override string GetType (Android.Net.Uri uri)
        {
            // Reports the result as a directory of search suggestions.
            return "vnd.android.cursor.dir/vnd.android.search.suggest";
        }
        
        public override Android.Net.Uri Insert (Android.Net.Uri uri, ContentValues values)
        {
            throw new Java.Lang.UnsupportedOperationException ();
        }
        
        public override int Update (Android.Net.Uri uri, ContentValues values, string selection, string [] selectionArgs)
        {
            throw new Java.Lang.UnsupportedOperationException ();
        }
        
        public override int Delete (Android.Net.Uri uri, string selection, string [] selectionArgs)
        {
            throw new Java.Lang.UnsupportedOperationException ();
        }
    }
}
