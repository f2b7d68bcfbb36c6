/*
 * Persists both source documents and their descriptive information into comparison storage when
 * the comparison service hands them over. The streams are stored first and the document
 * information second.
 */
using System.IO;
using Taldetix.Document.Services.Compare;

namespace CompareProxy.Support
{
    internal class CaptureSourceDocuments : ICaptureSourceDocuments
    {
        private readonly ComparisonStorage _storage;

        public CaptureSourceDocuments(ComparisonStorage storage)
        {
            _storage = storage;
        }

        public void Capture(Stream originalFileStream, Stream modifiedFileStream, DocumentInfo diOrig, DocumentInfo diMod)
        {
            _storage.StoreSourceDocs(originalFileStream, modifiedFileStream);
            _storage.StoreInfo(diOrig, diMod);
        }
    }
}
