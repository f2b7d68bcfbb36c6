/*
 * Pairs a cache lookup result with whether it came from the cache.
 */
using FPSBase.Classes.RenderCaching;

namespace FPSBase.Interfaces
{
    public class CacheResult<T>
    {
        public T Result { get; set; }
        public bool FromCache { get; set; }
    }
}
