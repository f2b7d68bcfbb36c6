using System;
using System.IO;
using FPSBase.Classes.RenderCaching;
using FPSBase.Interfaces;

namespace Taldetix.FPSCore.Classes.RenderCaching
{
    /// <summary>
    /// Used when caching is switched off: every request creates the item again, and nothing is
    /// stored. The item is copied into a MemoryStream so callers can seek it and read its length.
    /// </summary>
    public class DummyCache : IStreamContentCache
    {
        public CacheResult<Stream> GetItem(CachePurpose purpose, string cacheKey, Func<Stream> createItemFromSource, bool cacheOnly = false, bool cacheFailures = true)
        {
            if (cacheOnly)
            {
                // nothing is kept, so there is nothing to prepare
                return new CacheResult<Stream> { Result = null, FromCache = false };
            }
            var buffer = new MemoryStream();
            using (var item = createItemFromSource())
            {
                if (item != null)
                {
                    if (item.CanSeek)
                    {
                        item.Position = 0;
                    }
                    item.CopyTo(buffer);
                }
            }
            buffer.Position = 0;
            return new CacheResult<Stream> { Result = buffer, FromCache = false };
        }

        public CacheStatus GetCacheStatus(string cacheKey) => CacheStatus.NotCached;

        public void StoreCacheItem(string cacheKey, Stream content)
        {
        }

        public Stream FetchCacheItem(string cacheKey) => null;

        public void SetNegativeCache(string cacheKey, Exception ex)
        {
        }

        public Stream GetNegativeCacheStream(string cacheKey) => null;

        public void ThrowForNegativeCache(string cacheKey)
        {
        }

        public ICacheMonitor GetCacheMonitor() => null;

        public void SetMaxAge(TimeSpan maxAge)
        {
        }

        public ICacheFailureStrategy FailureStrategy => null;
    }
}
