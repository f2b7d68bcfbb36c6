/*
 * Adapts a key/value storage to the library's stream cache. Successful results are stored under
 * their cache key, and failures are stored as a serialized exception under that key plus a suffix.
 * A status lookup checks the success entry first, then falls back to the failure entry and reports
 * that entry's timestamp. Cache monitoring and locking are replaced by objects that do nothing and
 * grant every lock at once.
 */
using System.IO;
using System.Text;
using FPSBase.Classes;
using FPSBase.Classes.RenderCaching;
using FPSBase.Interfaces;
using Taldetix.FPSCore.Classes.RenderCaching;

namespace CompareProxy.FPSSupport
{
    public class SimpleCache : StreamContentCache
    {
        private readonly IStorage _storage;
        private readonly ICacheFailureStrategy _cacheFailureStrategy;

        public SimpleCache(IStorage storage, ICacheFailureStrategy cacheFailureStrategy)
            : base(cacheFailureStrategy)
        {
            _storage = storage;
            _cacheFailureStrategy = cacheFailureStrategy;
        }

        public override ICacheMonitor GetCacheMonitor()
        {
            return new NullCacheMonitor();
        }

        /// <summary>
        /// A stored success entry takes precedence, so an older failure marker for the same key is
        /// ignored once a result exists. With neither entry, the item counts as not cached.
        /// </summary>
        public override CacheStatus GetCacheStatus(string cacheKey)
        {
            if (_storage.Exists(cacheKey))
            {
                return new CacheStatus(CacheStatusValues.CacheEntryFound, _storage.GetTimestamp(cacheKey));
            }
            var failureKey = MakeFailureKey(cacheKey);
            if (!_storage.Exists(failureKey))
            {
                return CacheStatus.NotCached;
            }
            return new CacheStatus(CacheStatusValues.CacheNegativeEntryFound, _storage.GetTimestamp(failureKey));
        }

        public override void StoreCacheItem(string cacheKey, Stream content)
        {
            // Rewinds first so the whole stream is stored even if the producer left it at its end;
            // the stream must therefore be seekable.
            content.Position = 0;
            _storage.Store(cacheKey, content);
        }

        public override Stream FetchCacheItem(string cacheKey)
        {
            return _storage.Get(cacheKey);
        }

        public override void SetNegativeCache(string cacheKey, System.Exception ex)
        {
            _storage.Store(MakeFailureKey(cacheKey), new MemoryStream(Encoding.UTF8.GetBytes(_cacheFailureStrategy.SerializeException(ex))));
        }

        /// <summary>
        /// For example, key "page1" gives failure key "page1.fail".
        /// </summary>
        private static string MakeFailureKey(string cacheKey)
        {
            return cacheKey + ".fail";
        }

        public override Stream GetNegativeCacheStream(string cacheKey)
        {
            return _storage.Get(MakeFailureKey(cacheKey));
        }
    }

    internal class NullCacheMonitor : ICacheMonitor
    {
        public void Dispose()
        {
        }

        public void MarkUsed(string cacheKey)
        {
        }

        public void BeginMonitor()
        {
        }

        public string LockKeyFromCacheKey(string cacheKey)
        {
            return cacheKey;
        }

        /// <summary>
        /// The wait timeout is ignored and the returned lock always reports HasLock, so readers
        /// never block.
        /// </summary>
        public ILock GetReaderLock(string lockKey, int waitTimeout)
        {
            return new NullLock();
        }

        public void ScanCache()
        {
        }

        public System.Collections.Generic.IEnumerable<ICacheReport> Reports
        {
            get { return null; }
        }
    }

    internal class NullLock : ILock
    {
        public void Dispose()
        {
        }

        public bool HasLock
        {
            get { return true; }
        }
    }
}
