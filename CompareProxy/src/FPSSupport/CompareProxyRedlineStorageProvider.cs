/*
 * Supplies one stored redline document to the file processor, reading it from storage under
 * "<id>/Redline.docx". The same string serves as its cache key. Direct content and URI access are
 * not available, and CanProvideUri reports false.
 */
using System;
using System.IO;
using FPSBase.Interfaces;
using Taldetix.FPSCore.Classes;

namespace CompareProxy.FPSSupport
{
    public class CompareProxyRedlineStorageProvider : IStorageFileProvider, IDisposable
    {
        private readonly IStorage _storage;
        private readonly string _id;

        public CompareProxyRedlineStorageProvider(IStorage storage, string id)
        {
            _storage = storage;
            _id = id;
        }

        /// <summary>
        /// Nothing to release; the storage passed in is not owned by this provider.
        /// </summary>
        public void Dispose()
        {
        }

        public Stream GetContent()
        {
            // For id "abc" this reads "abc/Redline.docx", matching CacheKey.
            return _storage.Get($"{_id}/{ShortFilename}");
        }

        public Stream GetContentDirect()
        {
            throw new NotImplementedException();
        }

        public string GetUri()
        {
            throw new NotImplementedException();
        }

        public string Extension
        {
            get { return "docx"; }
        }

        public string CacheKey
        {
            get { return $"{_id}/{ShortFilename}"; }
        }

        public string ShortFilename
        {
            get { return $"Redline.{Extension}"; }
        }

        public bool CanProvideUri
        {
            get { return false; }
        }
    }
}
