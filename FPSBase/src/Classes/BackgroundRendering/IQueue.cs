/*
 * Declares an enumerable queue of reference types whose Dequeue takes a minimum age.
 */
using System;
using System.Collections.Generic;

namespace FPSBase.Classes.BackgroundRendering
{
    public interface IQueue<T> : IEnumerable<T> where T : class
    {
        void Enqueue(T item);
        T Dequeue(TimeSpan minimumAge);
        int Count { get; }
    }
}
