using System;
using System.Collections.Generic;
using System.Linq;
using Selbevio.Data;

namespace Selbevio.Player
{
	// The play queue: the tracks of a source in list order, and the order they play in (list order, or a
	// shuffled order that starts with the track current when shuffle was turned on).
	public class PlaySequence
	{
		readonly Random random;
		readonly List<Track> tracks = new List<Track> ();
		List<int> order = new List<int> ();
		int position = -1;
		bool shuffle;
		RepeatMode repeat_mode;

		public PlaySequence () : this (new Random ())
		{
		}

		public PlaySequence (Random random)
		{
			this.random = random;
		}

		public event EventHandler Changed;

		public ObjectKey SourceKey { get; private set; }

		public IList<Track> Tracks {
			get { return tracks.AsReadOnly (); }
		}

		public int Count {
			get { return tracks.Count; }
		}

		// Index in Tracks of the current track, -1 when there is none.
		public int CurrentIndex {
			get { return position < 0 ? -1 : order[position]; }
		}

		public Track CurrentTrack {
			get { return position < 0 ? null : tracks[order[position]]; }
		}

		public PlaybackKey CurrentKey {
			get { return KeyAt (CurrentIndex); }
		}

		public PlaybackKey NextKey {
			get { return KeyAt (PeekNext (false)); }
		}

		public IList<int> Order {
			get { return order.AsReadOnly (); }
		}

		public bool Shuffle {
			get { return shuffle; }
			set {
				if (shuffle == value)
					return;
				shuffle = value;
				Reorder ();
				OnChanged ();
			}
		}

		public RepeatMode RepeatMode {
			get { return repeat_mode; }
			set {
				if (repeat_mode == value)
					return;
				repeat_mode = value;
				OnChanged ();
			}
		}

		public PlaybackKey KeyAt (int index)
		{
			if (index < 0 || index >= tracks.Count)
				return PlaybackKey.Empty;
			var track = tracks[index];
			return new PlaybackKey (track, index, track.CanStream);
		}

		// Loads the tracks; startIndex (in list order) becomes current, or none when out of range.
		public void Load (ObjectKey sourceKey, IEnumerable<Track> items, int startIndex)
		{
			SourceKey = sourceKey;
			tracks.Clear ();
			if (items != null)
				tracks.AddRange (items.Where (t => t != null));
			position = -1;
			Reorder ();
			SetCurrent (startIndex);
			OnChanged ();
		}

		// Takes the whole state of another sequence, as the player process reports it.
		public void Restore (ObjectKey sourceKey, IEnumerable<Track> items, IList<int> playOrder, int index, bool shuffled, RepeatMode repeatMode)
		{
			SourceKey = sourceKey;
			tracks.Clear ();
			if (items != null)
				tracks.AddRange (items);
			shuffle = shuffled;
			repeat_mode = repeatMode;
			bool valid = playOrder != null && playOrder.Count == tracks.Count && playOrder.OrderBy (i => i).SequenceEqual (Enumerable.Range (0, tracks.Count));
			order = valid ? playOrder.ToList () : Enumerable.Range (0, tracks.Count).ToList ();
			position = index < 0 || index >= tracks.Count ? -1 : order.IndexOf (index);
			OnChanged ();
		}

		public void Clear ()
		{
			Load (null, null, -1);
		}

		// Makes the track at index (in list order) current; false when out of range.
		public bool MoveTo (int index)
		{
			if (!SetCurrent (index))
				return false;
			OnChanged ();
			return true;
		}

		// The index (in list order) that MoveNext would make current, or -1 at the end.
		public int PeekNext (bool manual)
		{
			if (tracks.Count == 0)
				return -1;
			if (position < 0)
				return order[0];
			if (!manual && repeat_mode == RepeatMode.Once)
				return order[position];
			if (position + 1 < order.Count)
				return order[position + 1];
			return repeat_mode == RepeatMode.PlaySequence ? order[0] : -1;
		}

		public int PeekPrevious ()
		{
			if (tracks.Count == 0 || position < 0)
				return -1;
			if (position > 0)
				return order[position - 1];
			return repeat_mode == RepeatMode.PlaySequence ? order[order.Count - 1] : -1;
		}

		// An automatic move (manual = false) repeats the current track in RepeatMode.Once.
		public bool MoveNext (bool manual)
		{
			return MoveTo (PeekNext (manual));
		}

		public bool MovePrevious ()
		{
			return MoveTo (PeekPrevious ());
		}

		bool SetCurrent (int index)
		{
			if (index < 0 || index >= tracks.Count)
				return false;
			if (shuffle && position < 0) {
				order.Remove (index);
				order.Insert (0, index);
			}
			position = order.IndexOf (index);
			return true;
		}

		void Reorder ()
		{
			int current = CurrentIndex;
			order = Enumerable.Range (0, tracks.Count).ToList ();
			if (shuffle) {
				for (int i = order.Count - 1; i > 0; i--) {
					int j = random.Next (i + 1);
					int t = order[i];
					order[i] = order[j];
					order[j] = t;
				}
				if (current >= 0) {
					order.Remove (current);
					order.Insert (0, current);
				}
			}
			position = current < 0 ? -1 : order.IndexOf (current);
		}

		void OnChanged ()
		{
			var handler = Changed;
			if (handler != null)
				handler (this, EventArgs.Empty);
		}
	}
}
