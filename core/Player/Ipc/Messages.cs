/*
 * Defines the messages that the UI and player processes exchange over the message bus, and
 * registers each class under a numeric type id. Commands and status reports carry small values in
 * the inherited integer arguments; larger state travels in each class's own properties. Tracks
 * travel as TrackInfo values and become models again on the receiving side.
 */
using System;
using System.Collections.Generic;
using Selbevio.Data;
using Selbevio.Ipc;

namespace Selbevio.Player.Ipc
{
	public static class MessageTypes
	{
		/// <summary>
		/// The id alone selects the class for a received message, so each id must stay unique and
		/// match on both ends of the bus.
		/// </summary>
		public const int PlayerCommand = 10, LoadSource = 11, SettingChanged = 12, PlayerWidgetRefresh = 13,
			Status = 20, TrackChanged = 21, Position = 22, DownloadProgress = 23, PlaySequence = 24, Error = 25,
			TrackPlaybackError = 26;

		public static void Register (MessageFactory factory)
		{
			factory.Register<PlayerCommandMessage> (PlayerCommand);
			factory.Register<LoadSourceMessage> (LoadSource);
			factory.Register<SettingChangedMessage> (SettingChanged);
			factory.Register<PlayerWidgetRefreshMessage> (PlayerWidgetRefresh);
			factory.Register<StatusMessage> (Status);
			factory.Register<TrackChangedMessage> (TrackChanged);
			factory.Register<PositionMessage> (Position);
			factory.Register<DownloadProgressMessage> (DownloadProgress);
			factory.Register<PlaySequenceMessage> (PlaySequence);
			factory.Register<ErrorMessage> (Error);
			factory.Register<TrackPlaybackErrorMessage> (TrackPlaybackError);
		}
	}

	// A track as it crosses the bus: enough to show and play it without the model store of the other process.
	public class TrackInfo
	{
		public ObjectKey Key { get; set; }
		public string Name { get; set; }
		public string ArtistName { get; set; }
		public string AlbumName { get; set; }
		public string AlbumArtistName { get; set; }
		public long DurationMs { get; set; }
		public string IconUri { get; set; }
		public bool CanStream { get; set; }
		public bool IsExplicit { get; set; }

		/// <summary>
		/// Duration becomes whole milliseconds and the icon URI its string form, with null staying
		/// null. ToTrack reverses both conversions.
		/// </summary>
		public static TrackInfo FromTrack (Track track)
		{
			return new TrackInfo {
				Key = track.ObjectKey, Name = track.Name, ArtistName = track.ArtistName, AlbumName = track.AlbumName,
				AlbumArtistName = track.AlbumArtistName, DurationMs = (long)track.Duration.TotalMilliseconds,
				IconUri = track.IconUri == null ? null : track.IconUri.ToString (), CanStream = track.CanStream,
				IsExplicit = track.IsExplicit
			};
		}

		// The process's own model of the track if it has one, else a model built from this info.
		public Track ToTrack ()
		{
			// A model already known in this process wins, and the fields of this info are then
			// ignored.
			var track = ModelFactory.GetInstance<Track> (Key);
			if (track != null)
				return track;
			track = new Track (Key) {
				Name = Name, ArtistName = ArtistName, AlbumName = AlbumName, AlbumArtistName = AlbumArtistName,
				Duration = TimeSpan.FromMilliseconds (DurationMs), CanStream = CanStream, IsExplicit = IsExplicit,
				IconUri = IconUri == null ? null : new Uri (IconUri)
			};
			// Registering the new model lets later lookups of the same key find it; the instance
			// that Register returns is the one handed back.
			return ModelFactory.Register (track);
		}
	}

	// IntArg1 = (int)PlayerCommand, IntArg2 = its value.
	public class PlayerCommandMessage : Message
	{
		public PlayerCommandMessage () : base (MessageTypes.PlayerCommand) { }

		public PlayerCommandMessage (PlayerCommand command, int value) : this ()
		{
			IntArg1 = (int)command;
			IntArg2 = value;
		}
	}

	public class LoadSourceMessage : Message
	{
		public LoadSourceMessage () : base (MessageTypes.LoadSource) { }

		public ObjectKey SourceKey { get; set; }
		public List<TrackInfo> Tracks { get; set; }
		/// <summary>
		/// Index names the start track in list order; PlaySequence.Load makes it current, or makes
		/// none current when it is out of range.
		/// </summary>
		public int Index { get; set; }
	}

	public class SettingChangedMessage : Message
	{
		public SettingChangedMessage () : base (MessageTypes.SettingChanged) { }

		public string SettingName { get; set; }
	}

	public class PlayerWidgetRefreshMessage : Message
	{
		public PlayerWidgetRefreshMessage () : base (MessageTypes.PlayerWidgetRefresh) { }
	}

	// IntArg1 = (int)current status, IntArg2 = (int)previous status.
	public class StatusMessage : Message
	{
		public StatusMessage () : base (MessageTypes.Status) { }
	}

	public class TrackChangedMessage : Message
	{
		public TrackChangedMessage () : base (MessageTypes.TrackChanged) { }

		public TrackInfo Track { get; set; }
		/// <summary>
		/// Position is the current track's index in the sequence's list order, taken from
		/// CurrentIndex, so it is -1 when there is no track.
		/// </summary>
		public int Position { get; set; }
	}

	// IntArg1 = position in ms, IntArg2 = duration in ms.
	public class PositionMessage : Message
	{
		public PositionMessage () : base (MessageTypes.Position) { }
	}

	// IntArg1 = progress in thousandths.
	public class DownloadProgressMessage : Message
	{
		public DownloadProgressMessage () : base (MessageTypes.DownloadProgress) { }

		public ObjectKey TrackKey { get; set; }
		/// <summary>
		/// Position is the index from the track's PlaybackKey; IntArg2 is 1 once the stream is
		/// fully loaded and 0 before that.
		/// </summary>
		public int Position { get; set; }
	}

	public class PlaySequenceMessage : Message
	{
		public PlaySequenceMessage () : base (MessageTypes.PlaySequence) { }

		public ObjectKey SourceKey { get; set; }
		public List<TrackInfo> Tracks { get; set; }
		/// <summary>
		/// Order lists indices into Tracks in play order, while Index names the current track in
		/// list order and not its place in Order.
		/// </summary>
		public List<int> Order { get; set; }
		public int Index { get; set; }
		public bool Shuffle { get; set; }
		public RepeatMode RepeatMode { get; set; }
	}

	public class ErrorMessage : Message
	{
		public ErrorMessage () : this (MessageTypes.Error) { }

		/// <summary>
		/// Lets TrackPlaybackErrorMessage keep the Message property while using its own type id.
		/// </summary>
		protected ErrorMessage (int type) : base (type) { }

		public string Message { get; set; }
	}

	public class TrackPlaybackErrorMessage : ErrorMessage
	{
		public TrackPlaybackErrorMessage () : base (MessageTypes.TrackPlaybackError) { }

		public ObjectKey TrackKey { get; set; }
		public TrackPlaybackInfoError PlaybackInfoError { get; set; }
		/// <summary>
		/// When set, the backend's NotifyError stops the player right after sending this message.
		/// </summary>
		public bool StopPlayback { get; set; }
	}
}
