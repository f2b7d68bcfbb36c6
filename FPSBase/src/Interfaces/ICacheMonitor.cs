/*
 * Declares a disposable cache monitor that records key use, maps cache keys to lock keys, hands
 * out reader locks, scans the cache and exposes reports.
 */
using System;
using System.Collections.Generic;

namespace FPSBase.Interfaces
{
    public interface ICacheMonitor : IDisposable
    {
        void MarkUsed(string cacheKey);
        void BeginMonitor();
        string LockKeyFromCacheKey(string cacheKey);
        ILock GetReaderLock(string lockKey, int waitTimeout);
        IEnumerable<ICacheReport> Reports { get; }
        void ScanCache();
    }
}
