/*
 * Persists one comparison's artifacts in an IStorage backend under keys of the form "{Id}/name":
 * the two source documents, a JSON info block, the redline document and its RedlineML, and an
 * optional swap link to another comparison. Writers and readers pair up by key: StoreSourceDocs
 * feeds GetOriginal and GetModified, StoreComparison feeds GetRedline and
 * GetRedlineMLStream/GetRedlineML, StoreInfo feeds GetInfo, and SetSwapId feeds GetSwapId. Two
 * instances built with the same Id read and write the same data.
 */
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Taldetix.Document.Services.Compare;
using Taldetix.RedlineML.Reader;

namespace CompareProxy.Support
{
    /// <summary>
    /// Wrapper class to handle persisted comparison results
    /// </summary>
    public class ComparisonStorage
    {
        /// <summary>
        /// Redline file extension
        /// </summary>
        public const string RedlineExtension = "docx";

        private readonly FPSSupport.IStorage _backend;

        public string Id { get; }

        /// <summary>
        /// Create it
        /// </summary>
        public ComparisonStorage(FPSSupport.IStorage backend, string id)
        {
            _backend = backend;
            Id = id;
        }

        /// <summary>
        /// Returns null when no swap link has been stored, so callers must treat null as "no
        /// partner yet".
        /// </summary>
        public string GetSwapId()
        {
            var key = $"{Id}/SwapId";
            if (_backend.Exists(key))
            {
                using (var rdr = new StreamReader(_backend.Get(key)))
                {
                    return rdr.ReadToEnd();
                }
            }

            return null;
        }

        public void SetSwapId(string swapId)
        {
            var key = $"{Id}/SwapId";
            // Written as UTF-8 bytes; GetSwapId reads them back with a StreamReader, whose default
            // encoding is also UTF-8.
            _backend.Store(key, new MemoryStream(Encoding.UTF8.GetBytes(swapId)));
        }

        public void StoreComparison(ComparisonResponse response)
        {
            // The zipped response is split into the redline bytes (extension "docx") and the
            // RedlineML text, and each is stored under its own key.
            CompareResults rslts = CompareProxyUtils.UnzipComparisonResults(response.MemoryStream, RedlineExtension);
            _backend.Store($"{Id}/Redline.{RedlineExtension}", new MemoryStream(rslts.Redline));
            _backend.Store($"{Id}/RedlineML.xml", new MemoryStream(Encoding.UTF8.GetBytes(rslts.RedlineMl)));
        }

        public void StoreInfo(DocumentInfo diOrig, DocumentInfo diMod)
        {
            var info = new ComparisonInfo()
            {
                OriginalDocumentInfo = diOrig,
                ModifiedDocumentInfo = diMod
            };
            StoreInfo(info);
        }

        public void StoreInfo(ComparisonInfo info)
        {
            // GetInfo reads this key back as UTF-8 and deserializes it into ComparisonInfo, so
            // both sides must keep the same encoding and type.
            var json = JsonConvert.SerializeObject(info, Formatting.Indented);
            _backend.Store($"{Id}/info", new MemoryStream(Encoding.UTF8.GetBytes(json)));
        }

        public void StoreSourceDocs(Stream orig, Stream modified)
        {
            // The caller's streams go straight to the backend under the "original" and "modified"
            // keys that GetOriginal and GetModified read.
            _backend.Store($"{Id}/original", orig);
            _backend.Store($"{Id}/modified", modified);
        }

        /// <summary>
        /// Read the original doc
        /// </summary>
        public Stream GetOriginal()
        {
            return _backend.Get($"{Id}/original");
        }

        public Stream GetModified()
        {
            return _backend.Get($"{Id}/modified");
        }

        /// <summary>
        /// Read the redlineML data
        /// </summary>
        public Stream GetRedlineMLStream()
        {
            return _backend.Get($"{Id}/RedlineML.xml");
        }

        /// <summary>
        /// Get the info block
        /// </summary>
        /// <returns></returns>
        public ComparisonInfo GetInfo()
        {
            using (Stream stream = _backend.Get($"{Id}/info"))
            {
                using (var ms = new MemoryStream())
                {
                    // The whole info stream is buffered before decoding so the JSON is
                    // deserialized from one complete string.
                    stream.CopyTo(ms);
                    string res = Encoding.UTF8.GetString(ms.ToArray());
                    return JsonConvert.DeserializeObject<ComparisonInfo>(res);
                }
            }
        }

        /// <summary>
        /// Read the Redline ML as a RedlineDocument
        /// </summary>
        public Taldetix.RedlineML.ObjectModel.RedlineDocument GetRedlineML()
        {
            // Disposing the StreamReader also closes the stream returned by GetRedlineMLStream.
            using (var sr = new StreamReader(GetRedlineMLStream(), Encoding.UTF8))
            {
                RedlineMLReader rdr = new RedlineMLReader(sr);
                return rdr.Execute();
            }
        }

        public Stream GetRedline()
        {
            return _backend.Get($"{Id}/Redline.{RedlineExtension}");
        }
    }
}
