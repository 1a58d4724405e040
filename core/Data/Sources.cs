/*
 * Defines the source kinds (track, album, artist, playlist, radio) on top of ObjectModel. Source
 * adds collection and sync state. Only CollectionState, IsSyncing and SyncProgress raise
 * PropertyChanged; the other properties are plain auto-properties. Each subtype reports its own
 * ObjectType through Type.
 */
using System;
using Selbevio.Data.Models;

namespace Selbevio.Data
{
	public enum SourceCollectionState { None, Native, Saving, Removing, Syncing }

	public class Source : ObjectModel
	{
		bool is_syncing;
		int sync_progress;
		SourceCollectionState collection_state;

		public Source (ObjectKey key) : base (key)
		{
		}

		public Uri BaseIconUri { get; set; }
		public Uri ShortUri { get; set; }
		public bool IsExplicit { get; set; }
		public virtual bool CanStream { get; set; }
		public SourceCollectionState CollectionState {
			get { return collection_state; }
			set { SetField (ref collection_state, value, "CollectionState"); }
		}

		public bool IsSyncing {
			get { return is_syncing; }
			set { SetField (ref is_syncing, value, "IsSyncing"); }
		}

		public int SyncProgress {
			get { return sync_progress; }
			set { SetField (ref sync_progress, value, "SyncProgress"); }
		}

		/// <summary>
		/// Returns this object's own CollectionState whatever the context, so the nullable result
		/// is never null here.
		/// </summary>
		public virtual SourceCollectionState? GetCollectionState (Source context)
		{
			return CollectionState;
		}
	}

	public class Track : Source
	{
		public Track (ObjectKey key) : base (key)
		{
		}

		public override ObjectType Type { get { return ObjectType.Track; } }
		public string ArtistName { get; set; }
		public ObjectKey ArtistKey { get; set; }
		public string AlbumName { get; set; }
		public ObjectKey AlbumKey { get; set; }
		public string AlbumArtistName { get; set; }
		public TimeSpan Duration { get; set; }
	}

	public class Album : Source
	{
		public Album (ObjectKey key) : base (key)
		{
			// The list exists from construction and its setter is private, so callers can fill it
			// without a null check.
			Tracks = new ListModel<Track> ();
		}

		public override ObjectType Type { get { return ObjectType.Album; } }
		public string ArtistName { get; set; }
		public ObjectKey ArtistKey { get; set; }
		public DateTime ReleaseDate { get; set; }
		public long Length { get; set; }
		public ListModel<Track> Tracks { get; private set; }
	}

	public class Artist : Source
	{
		public Artist (ObjectKey key) : base (key)
		{
		}

		public override ObjectType Type { get { return ObjectType.Artist; } }
		/// <summary>
		/// Mirrors Name, so it has no setter of its own and follows any change to Name.
		/// </summary>
		public string ArtistName { get { return Name; } }
		public long AlbumCount { get; set; }
		public bool IsCompilationArtist { get; set; }
	}

	public class Playlist : Source
	{
		public Playlist (ObjectKey key) : base (key)
		{
		}

		public override ObjectType Type { get { return ObjectType.Playlist; } }
		public string OwnerName { get; set; }
		public ObjectKey OwnerKey { get; set; }
		public long Length { get; set; }
	}

	public class Radio : Source
	{
		public Radio (ObjectKey key) : base (key)
		{
		}

		public override ObjectType Type { get { return ObjectType.Radio; } }
	}
}
