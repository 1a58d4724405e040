/*
 * Tests the player core without the phone: the play sequence's repeat and shuffle rules, and
 * rebuilding player messages from the parts sent between processes.
 */
using System;
using System.Linq;
using Selbevio.Data;
using Selbevio.Ipc;
using Selbevio.Player;
using Selbevio.Player.Ipc;
using Xunit;

namespace Selbevio.Tests
{
	public class PlayerCoreTests
	{
		static PlaySequence Sequence (int count, int start)
		{
			// The fixed seed keeps the shuffled order the same on every run; tracks t0 onward
			// under album a1 are all streamable, and start is the current index.
			var sequence = new PlaySequence (new Random (7));
			sequence.Load ((ObjectKey) "a1", Enumerable.Range (0, count).Select (i => new Track ((ObjectKey) ("t" + i)) { CanStream = true }), start);
			return sequence;
		}

		[Fact]
		public void RepeatModesDecideWhatFollowsTheLastTrack ()
		{
			var sequence = Sequence (3, 2);
			// With three tracks and index 2 current, no repeat gives -1, repeating the sequence
			// wraps to 0, and the previous track is 1.
			Assert.Equal (-1, sequence.PeekNext (false));
			sequence.RepeatMode = RepeatMode.PlaySequence;
			Assert.Equal (0, sequence.PeekNext (false));
			Assert.Equal (1, sequence.PeekPrevious ());
			sequence.RepeatMode = RepeatMode.Once;
			// Repeating once gives the current track again, but passing true gives -1.
			Assert.Equal (2, sequence.PeekNext (false));
			Assert.Equal (-1, sequence.PeekNext (true));
		}

		[Fact]
		public void ShuffleKeepsTheCurrentTrackFirstAndPlaysEveryTrackOnce ()
		{
			var sequence = Sequence (6, 4);
			// Turning shuffle on puts the current index 4 first in the order, and MoveNext then
			// runs until it returns false, having played each of the six indexes once.
			sequence.Shuffle = true;
			Assert.Equal (4, sequence.Order[0]);
			Assert.Equal (4, sequence.CurrentIndex);
			var played = new[] { sequence.CurrentIndex }.ToList ();
			while (sequence.MoveNext (false))
				played.Add (sequence.CurrentIndex);
			Assert.Equal (Enumerable.Range (0, 6), played.OrderBy (i => i));

			// Turning shuffle off restores the order 0 to 5 and keeps the last played track
			// current.
			sequence.Shuffle = false;
			Assert.Equal (Enumerable.Range (0, 6), sequence.Order);
			Assert.Equal (played.Last (), sequence.CurrentIndex);
		}

		[Fact]
		public void MessagesSurviveTheTripBetweenProcesses ()
		{
			var factory = new MessageFactory ();
			// The message types must be registered before the factory can rebuild a message from
			// its type, two integers and JSON.
			MessageTypes.Register (factory);
			var sent = new TrackPlaybackErrorMessage { TrackKey = (ObjectKey) "t9", PlaybackInfoError = TrackPlaybackInfoError.NotAllowed, StopPlayback = true, Message = "no" };
			var received = Assert.IsType<TrackPlaybackErrorMessage> (factory.CreateMessage (sent.Type, sent.IntArg1, sent.IntArg2, sent.JsonString));
			Assert.Equal ((ObjectKey) "t9", received.TrackKey);
			Assert.Equal (TrackPlaybackInfoError.NotAllowed, received.PlaybackInfoError);
			Assert.True (received.StopPlayback);

			// A type number that was never registered gives an UnknownMessage rather than an
			// error.
			Assert.IsType<UnknownMessage> (factory.CreateMessage (999, 0, 0, "{}"));
		}
	}
}
