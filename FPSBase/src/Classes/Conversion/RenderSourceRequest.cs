using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Alphaleonis.Win32.Filesystem;
using FPSBase.Interfaces;
using File = System.IO.File;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace FPSBase.Classes.Conversion
{
    public class RenderSourceRequest
    {
        private string _sanitizedKey;
        /// <summary>
        /// Appended to the sanitized key; an empty value leaves the key unchanged.
        /// </summary>
        private string _cacheVersion = "";

        public RenderSourceRequest(IStorageFileProvider storageFileProvider)
        {
            FileProvider = storageFileProvider;
        }

        /// <summary>
        /// Sets the cache version to the given string.
        /// Must be called before the CacheKey get accessor is used. This _probably_ means that it has to
        /// be called before the first call to Renderer methods
        /// </summary>
        /// <param name="versionString"></param>
        public void SetCacheVersion(string versionString)
        {
            if (!string.IsNullOrEmpty(_sanitizedKey))
            {
                throw new InvalidOperationException();
            }
            _cacheVersion = versionString;
        }

        public IStorageFileProvider FileProvider { get; set; }
        public bool Background { get; set; }

        /// <summary>
        /// Sanitized file key followed directly by the version, with no separator, so "a.docx" plus
        /// "v2" gives "a.docxv2".
        /// </summary>
        public string CacheKey => Sanitize(FileProvider.CacheKey) + _cacheVersion;

        /// <summary>
        /// A last path component of 100 characters or more is replaced by its MD5 hash in Base64,
        /// and the result is memoized. Shorter names are returned without memoizing, so they are
        /// re-evaluated on every call.
        /// </summary>
        private string Sanitize(string cacheKey)
        {
            if (_sanitizedKey == null)
            {
                // Normalizes separators first so the split below finds the real last component.
                cacheKey = cacheKey.Replace('/', '\\');
                string myLast = cacheKey.Split('\\').Last();
                if (myLast.Length < 100)
                {
                    return cacheKey;
                }
                string myBase64 = Convert.ToBase64String(MD5.Create()
                    .ComputeHash(Encoding.UTF8.GetBytes(myLast))).Replace('/', '_');
                if (myLast.Contains('.'))
                {
                    // retain the extension so that file type detection based on file extensions does not trip up
                    myBase64 = Path.ChangeExtension(myBase64, myLast.Split('.').Last());
                }
                // Replace swaps every occurrence of the last component, including any earlier
                // identical directory name.
                _sanitizedKey = cacheKey.Replace(myLast, myBase64);
            }
            return _sanitizedKey;
        }

        public string DeckId => DeckIdFromCacheKey(CacheKey);


        /// <summary>
        /// Returns the component right after "deckversion", or an empty string if that marker is
        /// the last part; without the marker it returns the last component.
        /// </summary>
        public static string DeckIdFromCacheKey(string cacheKey)
        {
            var parts = cacheKey.Split('\\', '/');
            var fpiBlob = parts.FirstOrDefault(x => x == "deckversion");
            if (fpiBlob != null)
            {
                return parts.SkipWhile(x => x != fpiBlob).Skip(1).DefaultIfEmpty("").First();
            }
            return parts.Last();
        }

        public bool NoMemoryCache { get; set; }
    }
}
