/*
 * One lock on the model set guards the models, the pending changes and both flags; the handler is
 * called only after that lock is released.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Selbevio.UI
{
	// Collects the PropertyChanged events of the models added and hands each changed model once to
	// the handler per interval, through WaitHandler (or at once when none is set).
	public class EventThrottler : IDisposable
	{
		static readonly TimeSpan Interval = TimeSpan.FromMilliseconds (100);

		readonly PropertyChangedEventHandler handler;
		readonly HashSet<INotifyPropertyChanged> models = new HashSet<INotifyPropertyChanged> ();
		/// <summary>
		/// Keyed by sender, so a second change of the same model before a flush replaces the first:
		/// Title then Artist on one model delivers only the Artist args.
		/// </summary>
		readonly Dictionary<object, PropertyChangedEventArgs> pending = new Dictionary<object, PropertyChangedEventArgs> ();
		bool scheduled, disposed;

		public EventThrottler (PropertyChangedEventHandler handler)
		{
			this.handler = handler;
		}

		public Action<TimeSpan, Action> WaitHandler { get; set; }

		public void Add (INotifyPropertyChanged model)
		{
			lock (models) {
				// The set makes a repeated Add subscribe only once; after Dispose, Add does
				// nothing.
				if (!disposed && model != null && models.Add (model))
					model.PropertyChanged += OnPropertyChanged;
			}
		}

		public void Remove (INotifyPropertyChanged model)
		{
			lock (models) {
				if (model != null && models.Remove (model)) {
					model.PropertyChanged -= OnPropertyChanged;
					// Drops a change still waiting for this model.
					pending.Remove (model);
				}
			}
		}

		void OnPropertyChanged (object sender, PropertyChangedEventArgs args)
		{
			Action<TimeSpan, Action> wait;
			lock (models) {
				if (disposed)
					return;
				pending [sender] = args;
				if (scheduled)
					return;
				scheduled = true;
				wait = WaitHandler;
			}

			// With no WaitHandler the flush runs at once, so every event is delivered without
			// throttling.
			if (wait == null)
				Flush ();
			else
				wait (Interval, Flush);
		}

		void Flush ()
		{
			List<KeyValuePair<object, PropertyChangedEventArgs>> batch;
			lock (models) {
				// Cleared first, so changes raised while the handler runs schedule the next flush.
				scheduled = false;
				if (disposed)
					return;
				batch = new List<KeyValuePair<object, PropertyChangedEventArgs>> (pending);
				pending.Clear ();
			}

			foreach (var pair in batch)
				handler (pair.Key, pair.Value);
		}

		public void Dispose ()
		{
			lock (models) {
				disposed = true;
				foreach (var model in models)
					model.PropertyChanged -= OnPropertyChanged;
				models.Clear ();
				pending.Clear ();
			}
		}
	}
}
