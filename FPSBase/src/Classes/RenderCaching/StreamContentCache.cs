using System.IO;
using FPSBase.Interfaces;

namespace FPSBase.Classes.RenderCaching
{
    /// <summary>
    /// Base of the stream caches; a derived class supplies the storage.
    /// </summary>
    public abstract class StreamContentCache : ContentCacheBase<Stream>, IStreamContentCache
    {
        protected StreamContentCache(ICacheFailureStrategy cacheFailureStrategy) : base(cacheFailureStrategy)
        {
        }
    }
}
