/*
 * A list that reports its changes. Each read and write locks the inner list, and CollectionChanged
 * is raised after the lock is released, on the thread that made the change. Enumeration walks a
 * copy taken under the lock, so changes made during a loop don't disturb it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Selbevio.Data.Models
{
	public class ListModel<T> : IEnumerable<T>, INotifyCollectionChanged
	{
		readonly List<T> items = new List<T> ();

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public ListModel ()
		{
		}

		public ListModel (IEnumerable<T> items)
		{
			// The list is filled before anyone can subscribe, so no event is raised.
			this.items.AddRange (items);
		}

		public int Count {
			get { lock (items) return items.Count; }
		}

		public T this [int index] {
			get { lock (items) return items [index]; }
		}

		public int IndexOf (T item)
		{
			lock (items) return items.IndexOf (item);
		}

		public bool Contains (T item)
		{
			return IndexOf (item) >= 0;
		}

		public void Add (T item)
		{
			int index;
			lock (items) {
				index = items.Count;
				items.Add (item);
			}
			// index is the position taken under the lock, so it stays correct even if other
			// threads add items right after.
			Raise (new NotifyCollectionChangedEventArgs (NotifyCollectionChangedAction.Add, item, index));
		}

		public void AddRange (IEnumerable<T> range)
		{
			if (range == null)
				return;
			// The range is copied first so it is enumerated outside the lock; a single Reset
			// stands for the whole batch.
			var added = new List<T> (range);
			lock (items) items.AddRange (added);
			Raise (new NotifyCollectionChangedEventArgs (NotifyCollectionChangedAction.Reset));
		}

		public void Insert (int index, T item)
		{
			lock (items) items.Insert (index, item);
			Raise (new NotifyCollectionChangedEventArgs (NotifyCollectionChangedAction.Add, item, index));
		}

		public bool Remove (T item)
		{
			int index;
			lock (items) {
				index = items.IndexOf (item);
				// An item that isn't in the list returns false and raises no event.
				if (index < 0)
					return false;
				items.RemoveAt (index);
			}
			Raise (new NotifyCollectionChangedEventArgs (NotifyCollectionChangedAction.Remove, item, index));
			return true;
		}

		public void RemoveAt (int index)
		{
			T item;
			lock (items) {
				item = items [index];
				items.RemoveAt (index);
			}
			Raise (new NotifyCollectionChangedEventArgs (NotifyCollectionChangedAction.Remove, item, index));
		}

		public void Clear ()
		{
			lock (items) items.Clear ();
			Raise (new NotifyCollectionChangedEventArgs (NotifyCollectionChangedAction.Reset));
		}

		public IEnumerator<T> GetEnumerator ()
		{
			List<T> copy;
			lock (items) copy = new List<T> (items);
			return copy.GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}

		void Raise (NotifyCollectionChangedEventArgs args)
		{
			// Copying the handler keeps a concurrent unsubscribe from nulling it between the check
			// and the call.
			var handler = CollectionChanged;
			if (handler != null)
				handler (this, args);
		}
	}
}
