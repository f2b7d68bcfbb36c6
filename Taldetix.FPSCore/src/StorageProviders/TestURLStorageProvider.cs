/*
 * Fetches content from a URL for tests through the caching base class. The constructor builds a
 * sanitized testurl/ cache key from the URL's scheme, port, host, path and query. The extension
 * comes from the caller or is taken from the key, and FetchItem opens the URL with WebClient.
 */
using System;
using System.IO;
using System.Net;
using FPSBase.Interfaces;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace Taldetix.FPSCore.Classes.StorageProviders
{
    [KeyResolver(typeof(TestURLStorageKeyResolver))]
    public class TestURLStorageProvider : CachingStorageFileProvider
    {
        private readonly Uri _source;

        public TestURLStorageProvider(IStreamContentCache cacheInstance, IExceptionReporting exceptionReporting, ISettings settings, Uri source, string extension = null)
            : base(cacheInstance, exceptionReporting, settings)
        {
            _source = source;
            // Empty parts and the leading slash of the path produce double slashes here, which the
            // loop below collapses.
            string key = "testurl/" + string.Join("/", new[]
            {
                _source.Scheme,
                _source.Port.ToString(),
                _source.Host,
                _source.AbsolutePath,
                _source.Query
            });

            // Replaces characters that are invalid in file names with underscores, but keeps both
            // kinds of slash so the key still splits into folders.
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
            {
                if (invalidChar == '/' || invalidChar == '\\')
                {
                    continue;
                }
                key = key.Replace(invalidChar, '_');
            }
            key = key.Replace("\\", "/");
            while (key.Contains("//"))
            {
                key = key.Replace("//", "/");
            }
            CacheKey = key.Trim('/');
            Extension = extension ?? GetExtensionFromUrl(CacheKey);
            ShortFilename = "Unknown";
        }

        /// <summary>
        /// Takes the letters and digits after the last dot and stops at the first other character,
        /// so a.pdf followed by /rest returns pdf. If the only dot is in the host name, the result
        /// is that host's last label, and with no dot at all it is an empty string.
        /// </summary>
        private string GetExtensionFromUrl(string cacheKey)
        {
            int dotIndex = cacheKey.LastIndexOf(".");
            if (dotIndex == -1)
            {
                return "";
            }
            for (int i = dotIndex + 1; i < cacheKey.Length; i++)
            {
                if (!char.IsLetterOrDigit(cacheKey[i]))
                {
                    return cacheKey.Substring(dotIndex + 1, i - dotIndex - 1);
                }
            }
            return cacheKey.Substring(dotIndex + 1);
        }

        protected override Stream FetchItem()
        {
            WebClient client = new WebClient();
            return client.OpenRead(_source);
        }

        public override bool CanProvideUri
        {
            get { return true; }
        }

        public override string GetUri()
        {
            return _source.AbsoluteUri;
        }

        protected override void Dispose(bool disposing)
        {
        }
    }

    public class TestURLStorageKeyResolver : IStorageKeyResolver
    {
        public bool CanResolve(string key)
        {
            return key.StartsWith("testurl/");
        }

        public string ResolveStorage(string key)
        {
            return "testurl/";
        }

        public string FetchCachePolicy(string storage)
        {
            return null;
        }
    }
}
