/*
 * Hands out disposable reader and writer handles for string keys, backed by one shared
 * CacheEntryLock per key held in a concurrent dictionary. Building a handle takes a reference on
 * the key's entry and then tries the lock with a timeout. Disposing it releases the lock if it was
 * obtained and then drops the reference. When the last reference goes the entry is removed, so an
 * entry exists only while some handle for its key is alive. Callers must check HasLock, because a
 * handle is returned even when the timeout expires.
 */
using System;
using System.Collections.Concurrent;
using FPSBase.Interfaces;

namespace Taldetix.FPSCore.Classes.RenderCaching
{
    public class CacheLocks
    {
        private readonly ConcurrentDictionary<string, CacheEntryLock> _locks = new ConcurrentDictionary<string, CacheEntryLock>();

        public ReaderLock GetReaderLock(string lockKey, int timeout)
        {
            return new ReaderLock(this, lockKey, timeout);
        }

        public WriterLock GetWriterLock(string lockKey, int timeout)
        {
            return new WriterLock(this, lockKey, timeout);
        }

        /// <summary>
        /// GetOrAdd can return an entry whose count another thread has just dropped to zero and
        /// which is about to be removed. AddRef then fails, and the loop looks the key up again
        /// until it gets a live entry.
        /// </summary>
        private CacheEntryLock AcquireLockObject(string lockKey)
        {
            CacheEntryLock entryLock;
            do
            {
                entryLock = _locks.GetOrAdd(lockKey, key => new CacheEntryLock(key));
            } while (!entryLock.AddRef());
            return entryLock;
        }

        /// <summary>
        /// Only the release that retires the entry removes it from the dictionary, using the
        /// entry's own LockKey.
        /// </summary>
        private void ReleaseLockObject(CacheEntryLock cacheEntryLock)
        {
            if (cacheEntryLock.Release())
            {
                CacheEntryLock removed;
                _locks.TryRemove(cacheEntryLock.LockKey, out removed);
            }
        }

        public sealed class ReaderLock : ILock, IDisposable
        {
            private readonly CacheLocks _parent;
            private readonly CacheEntryLock _lock;
            private readonly bool _hasLock;

            public bool HasLock
            {
                get { return _hasLock; }
            }

            public ReaderLock(CacheLocks parent, string lockKey, int timeout)
            {
                _parent = parent;
                _lock = _parent.AcquireLockObject(lockKey);
                _hasLock = _lock.GetReaderLock(timeout);
            }

            /// <summary>
            /// The reference was taken even if the lock timed out, so Dispose must run in both
            /// cases; it skips only the lock release.
            /// </summary>
            public void Dispose()
            {
                if (_hasLock)
                {
                    _lock.ReleaseReaderLock();
                }
                _parent.ReleaseLockObject(_lock);
            }
        }

        public sealed class WriterLock : ILock, IDisposable
        {
            private readonly CacheLocks _parent;
            private readonly CacheEntryLock _lock;
            private readonly bool _hasLock;

            public bool HasLock
            {
                get { return _hasLock; }
            }

            public WriterLock(CacheLocks parent, string lockKey, int timeout)
            {
                _parent = parent;
                _lock = _parent.AcquireLockObject(lockKey);
                _hasLock = _lock.GetWriterLock(timeout);
            }

            public void Dispose()
            {
                if (_hasLock)
                {
                    _lock.ReleaseWriterLock();
                }
                _parent.ReleaseLockObject(_lock);
            }
        }
    }
}
