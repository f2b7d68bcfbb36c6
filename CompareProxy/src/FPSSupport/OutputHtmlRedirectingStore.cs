/*
 * Wraps another storage and forwards each call to it. Keys for the HTML rendering of Redline.docx
 * are rewritten so that the page-range folder is inserted before the file name, which keeps each
 * rendered range separate. All other keys pass through unchanged. The cleaner comes straight from
 * the wrapped storage, and List is not supported.
 */
using System;
using System.Collections.Generic;

namespace CompareProxy.FPSSupport
{
    using System.IO;

    using Taldetix.FPSCore.Classes;

    internal class OutputHtmlRedirectingStore : IStorage
    {
        private readonly IStorage _storageImplementation;
        private readonly string _pageRange;

        public OutputHtmlRedirectingStore(IStorage storageImplementation, string pageRange)
        {
            _storageImplementation = storageImplementation;
            _pageRange = pageRange;
        }
        public void Delete(string key) => _storageImplementation.Delete(RewriteKey(key));

        public Stream Get(string key)
        {
            return _storageImplementation.Get(RewriteKey(key));
        }

        private string RewriteKey(string key) {
            // The match uses a backslash separator, so a key whose path uses '/' before
            // Redline.docx.html passes through unchanged.
            const string extToMatch = @"\Redline.docx.html";
            if (key.EndsWith(extToMatch))
            {
                var ix = key.LastIndexOf(extToMatch);
                // With range "3_2", "abc\Redline.docx.html" becomes "abc\3_2\Redline.docx.html".
                // LastIndexOf finds the same suffix that EndsWith matched.
                return key.Substring(0, ix) + $@"\{_pageRange}\Redline.docx.html";
            }
            return key;
        }

        public void Store(string key, Stream data) {
            _storageImplementation.Store(RewriteKey(key), data);
        }

        public void Store(string key, Action<Stream> writeDataFunc)
        {
            _storageImplementation.Store(RewriteKey(key), writeDataFunc);
        }

        public bool Exists(string cacheKey)
        {
            return _storageImplementation.Exists(RewriteKey(cacheKey));
        }

        public DateTime GetTimestamp(string cacheKey)
        {
            return _storageImplementation.GetTimestamp(RewriteKey(cacheKey));
        }

        public IStorageCleaner GetCleaner()
        {
            return _storageImplementation.GetCleaner();
        }

        public IEnumerable<string> List(string prefix)
        {
            throw new NotImplementedException();
        }
    }
}
