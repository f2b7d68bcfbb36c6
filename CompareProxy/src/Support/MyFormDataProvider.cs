/*
 * Collects a multipart form in memory for the comparison runner. While ReadAsMultipartAsync reads
 * the body, GetStream hands out a new MemoryStream for each part and records it with its headers.
 * Only after the whole body has been read does ExecutePostProcessingAsync sort the parts, so
 * AttachedFiles and Parameters stay empty until then. BuildDocumentInfo combines those parameters
 * with one attached file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Taldetix.Document.Services.Compare;

namespace CompareProxy.Support
{
    /// <summary>
    /// Reads a multipart form into memory: parts with a file name are the attached files, in the
    /// order sent; the other parts are parameters, keyed by their lower-cased field name.
    /// </summary>
    public class MyFormDataProvider : MultipartStreamProvider, IMyFormDataProvider
    {
        /// <summary>
        /// Kept in arrival order, so the files keep the order in which they were sent.
        /// </summary>
        private readonly List<Tuple<HttpContentHeaders, MemoryStream>> _parts = new List<Tuple<HttpContentHeaders, MemoryStream>>();
        private readonly List<AttachedFileInfo> _files = new List<AttachedFileInfo>();
        private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>();

        public MyFormDataProvider(Uri rootUri)
        {
            RootUri = rootUri;
        }

        public IEnumerable<AttachedFileInfo> AttachedFiles => _files;

        public IReadOnlyDictionary<string, string> Parameters => _parameters;

        public Uri RootUri { get; }

        public override Stream GetStream(HttpContent parent, HttpContentHeaders headers)
        {
            var stream = new MemoryStream();
            _parts.Add(Tuple.Create(headers, stream));
            return stream;
        }

        public override Task ExecutePostProcessingAsync()
        {
            foreach (var part in _parts)
            {
                var disposition = part.Item1.ContentDisposition;
                // Rewound because the reader left each part's stream at its end.
                part.Item2.Position = 0;
                // FileName is checked before Name, so a part with both is a file, and a part with
                // neither is dropped.
                if (disposition?.FileName != null)
                {
                    var fileName = Unquote(disposition.FileName);
                    // The file name also serves as the description.
                    _files.Add(new AttachedFileInfo(part.Item2, fileName, fileName));
                }
                else if (disposition?.Name != null)
                {
                    // A repeated field keeps its last value; because keys are lower-cased,
                    // "OutputFormat" and "outputformat" are the same key.
                    _parameters[Unquote(disposition.Name).ToLowerInvariant()] = Encoding.UTF8.GetString(part.Item2.ToArray());
                }
            }
            return base.ExecutePostProcessingAsync();
        }

        private static string Unquote(string value)
        {
            // Example: ` "a.docx" ` becomes a.docx.
            return value.Trim().Trim('"');
        }

        public DocumentInfo BuildDocumentInfo(string sourceParam, string descriptionParam, AttachedFileInfo info)
        {
            return FormDataUtils.BuildDocumentInfo(sourceParam, descriptionParam, info, Parameters);
        }
    }
}
