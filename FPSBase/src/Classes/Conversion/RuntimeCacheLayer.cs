/*
 * Wraps one process-wide MemoryCache for loaded objects, with absolute expiry after a set number
 * of minutes. Items added through the generic Add are counted and disposed, if disposable, when
 * the cache removes them; Clear disposes what it explicitly removes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Configuration;

namespace FPSBase.Classes.Conversion
{
    public static class RuntimeCacheLayer
    {
        private static readonly MemoryCache Cache = new MemoryCache("CustomCache", CacheConfig());
        /// <summary>
        /// Reads the CacheMinutes app setting; a missing setting converts to 0, so the floor makes
        /// expiry at least one minute.
        /// </summary>
        private static readonly int Minutes = Math.Max(1, Convert.ToInt32(WebConfigurationManager.AppSettings["CacheMinutes"]));

        private static int _removedItems;
        public static int RemovedItems => _removedItems;

        private static NameValueCollection CacheConfig()
        {
            // Polls memory use every 30 seconds and limits the cache to 40 percent of physical
            // memory in a 32-bit process (pointer size 4) or 50 percent otherwise.
            return new NameValueCollection()
            {
                {"pollingInterval", "00:00:30"},
                {"physicalMemoryLimitPercentage", IntPtr.Size == 4 ? "40" : "50"}
            };
        }

        public static void Trim()
        {
            // Asks the cache to drop 20 percent of its entries; CacheLayer calls this after an
            // out-of-memory load.
            Cache.Trim(20);
        }

        public static T Get<T>(string key) where T : class
        {
            try
            {
                // A missing key gives null; a stored value of another type makes the cast throw,
                // which also yields null.
                return (T)Cache[key];
            }
            catch
            {
                return null;
            }
        }

        public static void Add<T>(T objectToCache, string key) where T : class
        {
            // MemoryCache.Add keeps an existing entry for the key rather than replacing it.
            Cache.Add(key, objectToCache,
                new CacheItemPolicy
                {
                    AbsoluteExpiration = DateTime.UtcNow.AddMinutes(Minutes),
                    RemovedCallback = OnItemRemoved
                });
        }

        static async void OnItemRemoved(CacheEntryRemovedArguments arguments)
        {
            Interlocked.Increment(ref _removedItems);

            using (var lease = await GetLease(arguments))
            {
                try
                {
                    IDisposable value = lease.Target as IDisposable;
                    if (value == null)
                    {
                        return;
                    }
                    value.Dispose();
                }
                catch (Exception)
                {
                    // we're in a background thread, just give up
                }
            }
        }

        private static Task<Lease<object>> GetLease(CacheEntryRemovedArguments arguments)
        {
            var task = new Task<Lease<object>>(() =>
            {
                return new Lease<object>(arguments.CacheItem.Key, arguments.CacheItem.Value);
            });
            // Run here, so the await goes on at once on the thread whose monitor the lease holds.
            task.RunSynchronously();
            return task;
        }

        /// <summary>
        /// Unlike the generic overload, no removal callback is set, so these entries are neither
        /// counted nor disposed on expiry.
        /// </summary>
        public static void Add(object objectToCache, string key)
        {
            Cache.Add(key, objectToCache, 
                DateTime.UtcNow.AddMinutes(Minutes));
        }
        
        public static void Clear(string key)
        {
            (Cache.Remove(key) as IDisposable)?.Dispose();
        }

        public static bool Exists(string key)
        {
            return Cache.Get(key) != null;
        }

        public static List<string> GetAll()
        {
            return (from keyValuePair in Cache select keyValuePair.Key).ToList();
        }

        public static void Remove(string cacheKey)
        {
            try
            {
                Clear(cacheKey);
            }
            catch (Exception)
            {
            }
        }
    }
}
