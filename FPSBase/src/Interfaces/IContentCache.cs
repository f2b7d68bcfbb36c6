/*
 * Declares the content cache contract that ContentCacheBase implements. GetItem is the entry
 * point, built on status, store, fetch and negative-cache primitives. The contract also exposes a
 * failure strategy, the cache monitor and a settable maximum age.
 */
using System;
using System.IO;
using FPSBase.Classes.RenderCaching;

namespace FPSBase.Interfaces
{
    public interface IContentCache<T>
    {
        CacheResult<T> GetItem(CachePurpose purpose, string cacheKey, Func<T> createItemFromSource, bool cacheOnly = false, bool cacheFailures = true);
        CacheStatus GetCacheStatus(string cacheKey);
        void StoreCacheItem(string cacheKey, T content);
        T FetchCacheItem(string cacheKey);
        void SetNegativeCache(string cacheKey, Exception ex);
        Stream GetNegativeCacheStream(string cacheKey);
        void ThrowForNegativeCache(string cacheKey);
        ICacheMonitor GetCacheMonitor();
        void SetMaxAge(TimeSpan maxAge);
        ICacheFailureStrategy FailureStrategy { get; }
    }
}
