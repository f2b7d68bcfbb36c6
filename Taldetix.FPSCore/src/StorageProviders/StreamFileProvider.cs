/*
 * Exposes a caller-supplied stream as a storage file, with the cache key, extension and short name
 * the caller chooses. It takes ownership of the stream and disposes it with the provider, and it
 * cannot provide a URI.
 */
using System;
using System.IO;
using FPSBase.Interfaces;

namespace Taldetix.FPSCore.Classes.StorageProviders
{
    [KeyResolver(typeof(StreamKeyResolver))]
    public class StreamFileProvider : IStorageFileProvider, IDisposable
    {
        private readonly Stream _sourceData;

        public StreamFileProvider(Stream sourceData, string extension, string cacheKey, string shortFileName)
        {
            Extension = extension;
            CacheKey = cacheKey;
            ShortFilename = shortFileName;
            _sourceData = sourceData;
        }

        public void Dispose()
        {
            _sourceData.Dispose();
        }

        public Stream GetContent()
        {
            // Rewinds on every call so that repeated reads start at the beginning; this needs a
            // seekable stream.
            _sourceData.Position = 0L;
            return _sourceData;
        }

        public string Extension { get; }

        public string CacheKey { get; }

        public string ShortFilename { get; }

        /// <summary>
        /// Returns the stream at whatever position earlier reads left it.
        /// </summary>
        public Stream GetContentDirect()
        {
            return _sourceData;
        }

        public bool CanProvideUri
        {
            get { return false; }
        }

        public string GetUri()
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Never accepts a key, so CacheKeyResolver lookups never select it and its throwing members
    /// are not reached through them.
    /// </summary>
    public class StreamKeyResolver : IStorageKeyResolver
    {
        public bool CanResolve(string key)
        {
            return false;
        }

        public string ResolveStorage(string key)
        {
            throw new NotSupportedException();
        }

        public string FetchCachePolicy(string storage)
        {
            throw new NotSupportedException();
        }
    }
}
