/*
 * Wraps an HttpContent so its body is compressed as it is written out. AcceptedCompression picks
 * the encoding from the request's Accept-Encoding header. The constructor copies the inner
 * content's headers and adds that encoding, and SerializeToStreamAsync then streams the inner
 * content through a GZipStream or a DeflateStream. The length is reported as unknown, and
 * disposing this content disposes the wrapped one.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace CompareProxy.Support
{
    /// <summary>
    /// Sends another content gzip- or deflate-compressed, with that content's headers plus
    /// Content-Encoding.
    /// </summary>
    public class CompressedContent : HttpContent
    {
        private readonly HttpContent _content;
        private readonly string _encoding;

        public CompressedContent(HttpContent content, string encoding)
        {
            _content = content;
            // Lower-cased so the "gzip" comparison in SerializeToStreamAsync also matches "GZIP".
            _encoding = encoding.ToLowerInvariant();
            foreach (var header in content.Headers)
                Headers.TryAddWithoutValidation(header.Key, header.Value);
            Headers.ContentEncoding.Add(_encoding);
        }

        /// <summary>
        /// The compression the request accepts that this class offers: "gzip", "deflate" or "".
        /// </summary>
        public static string AcceptedCompression(HttpRequestHeaders requestHeaders)
        {
            var accepted = requestHeaders?.AcceptEncoding;
            if (accepted == null)
                return "";
            // gzip is preferred whatever the q-values are: "deflate;q=1, gzip;q=0.5" gives gzip.
            // q=0 means refused, and an entry with no q-value counts as accepted because null is
            // not 0.
            if (accepted.Any(x => x.Value.ToLowerInvariant() == "gzip" && x.Quality != 0))
                return "gzip";
            if (accepted.Any(x => x.Value.ToLowerInvariant() == "deflate" && x.Quality != 0))
                return "deflate";
            return "";
        }

        protected override bool TryComputeLength(out long length)
        {
            // The compressed size is not known until the body has been written, so no length is
            // offered.
            length = -1;
            return false;
        }

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            var compressor = _encoding == "gzip"
                ? (Stream)new GZipStream(stream, CompressionMode.Compress, true)
                : new DeflateStream(stream, CompressionMode.Compress, true);
            using (compressor)
            {
                await _content.CopyToAsync(compressor);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _content.Dispose();
            base.Dispose(disposing);
        }
    }
}
