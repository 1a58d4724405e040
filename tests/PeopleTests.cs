/*
 * Follows a user from another account and checks the follow in the profile counts, in the follower
 * list and in the feed.
 */
using Xunit;

namespace Selbevio.Tests
{
	public class PeopleTests
	{
		[Fact]
		public void FollowShowsInTheCountsTheFollowersAndTheFeed ()
		{
			using var app = new App ();
			app.SignIn ("bob@example.com", "secret2");
			Assert.Contains ("Ann Archer | Portland, OR | Follow | 0 | 3 | 0 | 0", app.Run ("search Ann", "row 1"));
			// Only the third count, the followers, goes to 1, and the feed on the home screen
			// shows the follow as just now.
			Assert.Contains ("Ann Archer | Portland, OR | Unfollow | 0 | 3 | 1 | 0", app.Run ("tap follow_button"));
			Assert.Contains ("[0] Bob Baker | Leeds, UK", app.Run ("tap followers_layout"));
			Assert.Contains ("[0] Bob Baker started following Ann Archer. | Just now", app.Run ("menu menuitem_home", "tap activity_item"));
		}
	}
}
