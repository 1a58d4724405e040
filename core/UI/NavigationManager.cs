/*
 * Routes navigation requests to a platform backend found in ImplementationContainer, doing nothing
 * when none is registered. The constants are the keys of the extras dictionary passed along with a
 * destination type and an optional model; every Navigate overload ends in the three-argument
 * Navigate.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.UI.Views;

namespace Selbevio.UI
{
	public abstract class NavigationManagerImplementationBase
	{
		public abstract void Navigate (Type destination, ObjectModel item, IDictionary<string, string> extras);
		public abstract void NavigateToExternalUri (Uri uri);
	}

	public static class NavigationManager
	{
		public const string EXTRAS_TYPE = "type";
		public const string EXTRAS_KEY = "key";
		public const string EXTRAS_USER_KEY = "user_key";
		public const string EXTRAS_QUERY = "query";
		public const string EXTRAS_LIST_TYPE = "list_type";
		public const string EXTRAS_SYNCED_ONLY = "synced_only";
		public const string EXTRAS_DISABLE_MORE_BY_ARTIST = "disable_more_by_artist";
		public const string EXTRAS_TRANSITION_TYPE = "transition_type";
		public const string EXTRAS_SIGNUP_CONFIRMATION_CODE = "signup_confirmation_code";

		/// <summary>
		/// Looked up on each call rather than cached.
		/// </summary>
		static NavigationManagerImplementationBase Implementation {
			get { return ImplementationContainer<NavigationManagerImplementationBase>.Implementation; }
		}

		public static void Navigate (Type destination)
		{
			Navigate (destination, null, null);
		}

		public static void Navigate (Type destination, IDictionary<string, string> extras)
		{
			Navigate (destination, null, extras);
		}

		public static void Navigate (Type destination, ObjectModel item)
		{
			Navigate (destination, item, null);
		}

		// The destination follows from the model: artists and users have their own pages, any other
		// source opens as a track list.
		public static void Navigate (ObjectModel item, IDictionary<string, string> extras)
		{
			// Artist is tested before User; a null item matches neither and opens ISourceListView.
			var destination = item is Artist ? typeof (IArtistView) : item is User ? typeof (IUserView) : typeof (ISourceListView);
			Navigate (destination, item, extras);
		}

		public static void Navigate (Type destination, ObjectModel item, IDictionary<string, string> extras)
		{
			// The backend receives item and extras as given, nulls included.
			Implementation?.Navigate (destination, item, extras);
		}

		public static void NavigateToNowPlaying ()
		{
			// Opens the player with no model and a slide-up transition under
			// EXTRAS_TRANSITION_TYPE.
			Navigate (typeof (IPlayerView), new Dictionary<string, string> { { EXTRAS_TRANSITION_TYPE, "slide_up" } });
		}

		public static void NavigateToExternalUri (Uri uri)
		{
			Implementation?.NavigateToExternalUri (uri);
		}
	}
}
