using System;
using System.IO;
using System.Text;
using FPSBase.Classes.RenderCaching;
using FPSBase.Interfaces;
using Newtonsoft.Json;

namespace Taldetix.FPSCore.Classes.RenderCaching
{
    /// <summary>
    /// Keeps objects as JSON in a stream cache. The entry's key is the caller's key plus the type
    /// name, so it never takes the place of the source document stored under the caller's key.
    /// </summary>
    public class BackedCache<T> : IContentCache<T>
    {
        private readonly IStreamContentCache _backing;

        public BackedCache(IStreamContentCache backing)
        {
            _backing = backing;
        }

        private static string StoreKey(string cacheKey) => cacheKey + "." + typeof(T).Name + ".json";

        private static Stream Serialize(T item)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(item)));
        }

        private static T Deserialize(Stream stream)
        {
            if (stream == null)
            {
                return default(T);
            }
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }

        public CacheResult<T> GetItem(CachePurpose purpose, string cacheKey, Func<T> createItemFromSource, bool cacheOnly = false, bool cacheFailures = true)
        {
            var stored = _backing.GetItem(purpose, StoreKey(cacheKey), () => Serialize(createItemFromSource()), cacheOnly, cacheFailures);
            return new CacheResult<T> { Result = Deserialize(stored.Result), FromCache = stored.FromCache };
        }

        public CacheStatus GetCacheStatus(string cacheKey) => _backing.GetCacheStatus(StoreKey(cacheKey));

        public void StoreCacheItem(string cacheKey, T content) => _backing.StoreCacheItem(StoreKey(cacheKey), Serialize(content));

        public T FetchCacheItem(string cacheKey) => Deserialize(_backing.FetchCacheItem(StoreKey(cacheKey)));

        public void SetNegativeCache(string cacheKey, Exception ex) => _backing.SetNegativeCache(StoreKey(cacheKey), ex);

        public Stream GetNegativeCacheStream(string cacheKey) => _backing.GetNegativeCacheStream(StoreKey(cacheKey));

        public void ThrowForNegativeCache(string cacheKey) => _backing.ThrowForNegativeCache(StoreKey(cacheKey));

        public ICacheMonitor GetCacheMonitor() => _backing.GetCacheMonitor();

        public void SetMaxAge(TimeSpan maxAge) => _backing.SetMaxAge(maxAge);

        public ICacheFailureStrategy FailureStrategy => _backing.FailureStrategy;
    }

    /// <summary>
    /// Used when caching is switched off: the object is created on every request.
    /// </summary>
    public class DummyBackedCache<T> : BackedCache<T>
    {
        public DummyBackedCache() : base(new DummyCache())
        {
        }
    }

    /// <summary>
    /// Page counts and ratios of a document, shared with FileProcessor's page information entry.
    /// </summary>
    public class PageInfoCache : BackedCache<DocumentPageInfo>
    {
        public PageInfoCache(IStreamContentCache backing) : base(backing)
        {
        }
    }
}
