/*
 * Provides two thread-safe queues that stamp each item with its enqueue time and release an item
 * only once it has waited a minimum age. FIFOQueue gives out the oldest item first and LIFOQueue
 * the newest. Both return null when the store is empty or the next item is still too young, which
 * is why null items are rejected on entry.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace FPSBase.Classes.BackgroundRendering
{
    /// <summary>
    /// Pairs an item with the local time it was wrapped, so Dequeue can compare its age against a
    /// minimum.
    /// </summary>
    class TimedSlot<T>
    {
        private readonly DateTime _dateTime;
        public T Item { get; set; }

        public TimedSlot(T item)
        {
            Item = item;
            _dateTime = DateTime.Now;
        }

        public bool IsOlderThan(TimeSpan span)
        {
            return DateTime.Now - _dateTime >= span;
        }
    }

    /// <summary>
    /// Last In First Out Queue... what it sounds like, a queue, but last item into the queue is the first item out
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class LIFOQueue<T> : IQueue<T> where T : class
    {
        private readonly ConcurrentStack<TimedSlot<T>> _store = new ConcurrentStack<TimedSlot<T>>();

        public void Enqueue(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            _store.Push(new TimedSlot<T>(item));
        }

        public T Dequeue(TimeSpan minimumAge)
        {
            // The lock stops two Dequeue callers from interleaving between the age check and the
            // pop; only the top is checked, so an old item under a young one waits.
            lock (_store)
            {
                TimedSlot<T> item;
                if (_store.TryPeek(out item) && item.IsOlderThan(minimumAge) && _store.TryPop(out item))
                {
                    return item.Item;
                }
            }
            return null;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _store.Select(x => x.Item).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count => _store.Count;
    }

    /// <summary>
    /// First In First Out Queue... what it sounds like, a queue, but first item into the queue is the first item out
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class FIFOQueue<T> : IQueue<T> where T : class
    {
        private readonly ConcurrentQueue<TimedSlot<T>> _store = new ConcurrentQueue<TimedSlot<T>>();

        public void Enqueue(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            _store.Enqueue(new TimedSlot<T>(item));
        }

        public T Dequeue(TimeSpan minimumAge)
        {
            // Only the head is checked; items behind it were enqueued later and are normally
            // younger still.
            lock (_store)
            {
                TimedSlot<T> item;
                if (_store.TryPeek(out item) && item.IsOlderThan(minimumAge) && _store.TryDequeue(out item))
                {
                    return item.Item;
                }
            }
            return null;
        }

        /// <summary>
        /// Yields a snapshot of all items whatever their age; enumerating removes nothing.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return _store.Select(x => x.Item).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count => _store.Count;
    }
}
