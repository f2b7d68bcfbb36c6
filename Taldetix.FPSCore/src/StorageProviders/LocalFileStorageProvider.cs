/*
 * Serves a file from the local file system through the caching base class. The constructor refuses
 * the path unless file URLs are allowed or the environment calls it a test path. It then derives
 * the cache key, extension and short name from the path, and FileStorageKeyResolver claims the
 * keys this constructor builds.
 */
using System;
using System.IO;
using FPSBase.Interfaces;
using Taldetix.FPSCore.Classes.Conversion;

namespace Taldetix.FPSCore.Classes.StorageProviders
{
    [KeyResolver(typeof(FileStorageKeyResolver))]
    public class LocalFileStorageProvider : CachingStorageFileProvider
    {
        private readonly IEnvironment _environment;
        private readonly string _path;

        public LocalFileStorageProvider(IStreamContentCache cacheInstance, IExceptionReporting exceptionReporting, ISettings settings, IEnvironment environment, string path)
            : base(cacheInstance, exceptionReporting, settings)
        {
            _environment = environment;
            if (!_settings.AllowFileURLs && !IsTestPath(path))
            {
                throw new InvalidOperationException("Local File URLs are not enabled");
            }
            _path = path;
            // Turns a Windows path into a slash-separated key, so C:\data\a.txt becomes
            // file/C/data/a.txt.
            CacheKey = "file/" + path.Replace(":\\", "/").Replace("\\", "/");
            // System.IO.Path.GetExtension keeps the dot, so a.txt gives .txt.
            Extension = Path.GetExtension(path);
            ShortFilename = Path.GetFileName(path);
        }

        private bool IsTestPath(string path)
        {
            return _environment.IsTestPath(path);
        }

        protected override Stream FetchItem()
        {
            // Opens the file read-only and lets other readers share it while the stream is open.
            return File.Open(_path, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public override bool CanProvideUri
        {
            get { return true; }
        }

        public override string GetUri()
        {
            return _path;
        }

        protected override void Dispose(bool disposing)
        {
        }
    }

    public class FileStorageKeyResolver : IStorageKeyResolver
    {
        public bool CanResolve(string key)
        {
            return key.StartsWith("file/");
        }

        public string ResolveStorage(string key)
        {
            return "file/";
        }

        public string FetchCachePolicy(string storage)
        {
            return null;
        }
    }
}
