/*
 * Wraps an ObservableCollection so its change notifications reach listeners on the main thread,
 * not on the thread that changed the list. Each change is submitted to a Debouncer built with the
 * given milliseconds. When the Debouncer raises Requested, the event is posted through the
 * MvvmCross main-thread dispatcher and CollectionChanged is raised there. Reads and edits go
 * straight to the wrapped collection and run on the caller's thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;

namespace App2
{
	public class MainThreadReadOnlyCollection<T> : IList<T>, INotifyCollectionChanged
	{
		private readonly ObservableCollection<T> _observableCollection;
		private Debouncer<NotifyCollectionChangedEventArgs> _bufferedEventHandler;

		private IMvxMainThreadDispatcher _dispatcher;
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public MainThreadReadOnlyCollection(ObservableCollection<T> observableCollection,int bufferMilliseconds=200)
		{
			// The dispatcher is resolved from the Mvx container in the constructor, so the
			// container must be set up before any instance is created.
			_dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
			_bufferedEventHandler = new Debouncer<NotifyCollectionChangedEventArgs>(bufferMilliseconds, true);
			// CollectionChanged is read inside the posted action, so handlers that subscribe
			// between submission and dispatch still get the event. The null check there skips
			// raising when no one is subscribed.
			_bufferedEventHandler.Requested +=
				(sender, args) => _dispatcher.RequestMainThreadAction(() => { if (CollectionChanged != null)CollectionChanged(sender, args); });
			
			_observableCollection = observableCollection;
			// This handler stays attached to the wrapped collection, which keeps a reference to
			// this wrapper for as long as the collection lives.
			_observableCollection.CollectionChanged += (sender, args) =>
				_bufferedEventHandler.Submit(sender, args);

		}


		public IEnumerator<T> GetEnumerator()
		{
			return _observableCollection.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Add(T item)
		{
			_observableCollection.Add(item);
		}

		public void Clear()
		{
			_observableCollection.Clear();
		}

		public bool Contains(T item)
		{
			return _observableCollection.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			_observableCollection.CopyTo(array, arrayIndex);
		}

		public bool Remove(T item)
		{
			return _observableCollection.Remove(item);
		}

		public int Count
		{
			get { return _observableCollection.Count; }
		}

		public bool IsReadOnly
		{
			get { return true; }
		}

		public int IndexOf(T item)
		{
			return _observableCollection.IndexOf(item);
		}

		public void Insert(int index, T item)
		{
			_observableCollection.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			_observableCollection.RemoveAt(index);
		}

		public T this[int index]
		{
			get { return _observableCollection[index]; }
			set { _observableCollection[index] = value; }
		}
	}
}
