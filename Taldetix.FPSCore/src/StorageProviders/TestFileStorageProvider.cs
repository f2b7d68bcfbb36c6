/*
 * Lets tests hand a prepared provider to code that later builds a TestFileStorageProvider from a
 * filename. Register stores the provider in a static map and returns its cache key. The
 * constructor takes the provider out of the map, and every member forwards to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FPSBase.Interfaces;

namespace Taldetix.FPSCore.Classes.StorageProviders
{
    [KeyResolver(typeof(TestStorageKeyResolver))]
    public class TestFileStorageProvider : IStorageFileProvider, IDisposable
    {
        private static readonly Dictionary<string, IStorageFileProvider> _map = new Dictionary<string, IStorageFileProvider>();

        private readonly IStorageFileProvider _impl;

        public static string Register(IStorageFileProvider impl)
        {
            // The map key is the cache key without its extension, with any trailing dot trimmed,
            // so test/doc.pdf is stored as test/doc.
            _map[Path.ChangeExtension(impl.CacheKey, "").TrimEnd('.')] = impl;
            return impl.CacheKey;
        }

        public TestFileStorageProvider(string filename)
        {
            // Each registration can be claimed only once. A second constructor call with the same
            // name finds no entry, and the dictionary indexer throws KeyNotFoundException.
            _impl = _map[filename];
            _map.Remove(filename);
        }

        public void Dispose()
        {
            ((IDisposable)_impl).Dispose();
        }

        public Stream GetContent()
        {
            return _impl.GetContent();
        }

        public string Extension
        {
            get { return _impl.Extension; }
        }

        public string CacheKey
        {
            get { return _impl.CacheKey; }
        }

        public string ShortFilename
        {
            get { return _impl.ShortFilename; }
        }

        public Stream GetContentDirect()
        {
            return _impl.GetContentDirect();
        }

        public bool CanProvideUri
        {
            get { return _impl.CanProvideUri; }
        }

        public string GetUri()
        {
            return _impl.GetUri();
        }
    }

    public class TestStorageKeyResolver : IStorageKeyResolver
    {
        public bool CanResolve(string key)
        {
            return key.StartsWith("test/");
        }

        public string ResolveStorage(string key)
        {
            return "test/";
        }

        public string FetchCachePolicy(string storage)
        {
            return null;
        }
    }
}
