/*
 * Shared player vocabulary: statuses, commands, repeat modes, error kinds, and PlaybackKey, which
 * names one entry of a play sequence. These enums cross the message bus as integers, so the order
 * of their values fixes the numbers sent.
 */
using System;
using Selbevio.Data;

namespace Selbevio.Player
{
	public enum PlayerStatus
	{
		Ready, Stopped, Loading, Loaded, Buffering, Playing, UserPaused, SoftPaused, Changing, Seeking, Finished,
		/// <summary>
		/// Paused is an alias with the same value as UserPaused, so comparing against either gives
		/// the same answer.
		/// </summary>
		Paused = UserPaused
	}

	// Value 0 does nothing: a service intent without a command reads as None.
	public enum PlayerCommand
	{
		None, Play, Pause, PlayPause, Toggle, Stop, Next, Previous, Seek, Shuffle, Repeat, PlayIndex
	}

	public enum RepeatMode
	{
		/// <summary>
		/// Once repeats the current track only on automatic moves. PlaySequence wraps around at
		/// both ends of the order.
		/// </summary>
		None, Once, PlaySequence
	}

	public enum TrackPlaybackInfoError
	{
		Unknown, Cancelled, NetworkError, NotAllowed, NotFound, StreamError, PlayerInternalError,
		PlayingElsewhere, PermissionDenied, ConnectionClosed, AbortDueToInterrupt, TokenExpired
	}

	// One entry of a play sequence: the track's key and its position in the sequence.
	public struct PlaybackKey : IEquatable<PlaybackKey>
	{
		public static readonly PlaybackKey Empty = new PlaybackKey ();

		readonly ObjectKey key;
		readonly int position;
		readonly bool can_stream;

		public PlaybackKey (ObjectKey key, int position, bool canStream)
		{
			this.key = key;
			// The position is stored one higher, so the default struct (Empty) reads back as
			// position -1 with ObjectKey.Empty. A key built with position 0 stores 1 and reads
			// back 0.
			this.position = position + 1;
			can_stream = canStream;
		}

		public PlaybackKey (Track track, int position, bool canStream)
			: this (track == null ? null : track.ObjectKey, position, canStream)
		{
		}

		public ObjectKey ObjectKey { get { return key ?? ObjectKey.Empty; } }
		public int Position { get { return position - 1; } }
		public bool CanStream { get { return can_stream; } }

		public bool Equals (PlaybackKey other)
		{
			// CanStream plays no part in equality or in the hash.
			return ObjectKey == other.ObjectKey && position == other.position;
		}

		public override bool Equals (object obj)
		{
			return obj is PlaybackKey && Equals ((PlaybackKey)obj);
		}

		public override int GetHashCode ()
		{
			return ObjectKey.GetHashCode () ^ position;
		}

		public static bool operator == (PlaybackKey a, PlaybackKey b)
		{
			return a.Equals (b);
		}

		public static bool operator != (PlaybackKey a, PlaybackKey b)
		{
			return !a.Equals (b);
		}

		public static implicit operator ObjectKey (PlaybackKey key)
		{
			return key.ObjectKey;
		}

		public override string ToString ()
		{
			return String.Format ("{0}@{1}", ObjectKey, Position);
		}
	}
}
