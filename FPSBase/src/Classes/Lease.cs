/*
 * Holds an object taken from the render cache together with its cache key. It locks the object
 * with Monitor from construction until Dispose, so one thread uses it at a time, and Invalidate
 * drops its cache entry.
 */
using System;
using System.Threading;
using FPSBase.Classes.Conversion;

namespace FPSBase.Classes
{
    public sealed class Lease<T> : IDisposable
    {
        private readonly string _cacheKey;
        private readonly T _target;

        public Lease(string cacheKey, T target)
        {
            _cacheKey = cacheKey;
            _target = target;
            // Monitor locks belong to a thread, so Dispose must run on the thread that built the
            // lease; otherwise Monitor.Exit throws SynchronizationLockException.
            Monitor.Enter(_target);
        }

        public T Target => _target;

        public void Dispose()
        {
            Monitor.Exit(_target);
        }

        public void Invalidate()
        {
            RuntimeCacheLayer.Remove(_cacheKey);
        }
    }
}
