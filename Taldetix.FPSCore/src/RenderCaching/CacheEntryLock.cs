/*
 * Pairs a ReaderWriterLock with a reference count so one lock per key can be shared and later
 * dropped. Callers take a reference with AddRef, acquire and release the reader or writer lock,
 * then call Release. The Release that brings the count to zero nulls the lock and reports that the
 * entry may be discarded, and after that AddRef on the same object fails.
 */
using System;
using System.Threading;

namespace Taldetix.FPSCore.Classes.RenderCaching
{
    public class CacheEntryLock
    {
        /// <summary>
        /// Number of holders that called AddRef without a matching Release; changed only under
        /// _lockObj.
        /// </summary>
        private volatile int _useCount;
        private readonly object _lockObj = new object();

        public string LockKey { get; }

        private ReaderWriterLock Lock { get; set; }

        public CacheEntryLock(string lockKey)
        {
            Lock = new ReaderWriterLock();
            LockKey = lockKey;
        }

        /// <summary>
        /// Waits up to timeout milliseconds. ReaderWriterLock signals a timeout with an
        /// ApplicationException, which becomes false here.
        /// </summary>
        public bool GetReaderLock(int timeout)
        {
            try
            {
                Lock.AcquireReaderLock(timeout);
            }
            catch (ApplicationException)
            {
                return false;
            }
            return Lock.IsReaderLockHeld;
        }

        public void ReleaseReaderLock()
        {
            Lock.ReleaseReaderLock();
        }

        public bool GetWriterLock(int timeout)
        {
            try
            {
                Lock.AcquireWriterLock(timeout);
            }
            catch (ApplicationException)
            {
                return false;
            }
            return Lock.IsWriterLockHeld;
        }

        public void ReleaseWriterLock()
        {
            Lock.ReleaseWriterLock();
        }

        /// <summary>
        /// Returns false once Release has nulled the lock, which tells the caller that this entry
        /// is retired and a fresh one must be fetched.
        /// </summary>
        public bool AddRef()
        {
            lock (_lockObj)
            {
                if (Lock == null)
                {
                    return false;
                }
                _useCount++;
            }
            return true;
        }

        public bool Release()
        {
            lock (_lockObj)
            {
                _useCount--;
                if (_useCount == 0)
                {
                    Lock = null;
                    return true;
                }
            }
            return false;
        }
    }
}
