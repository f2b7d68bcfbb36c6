/*
 * Wraps a result stream as a 200 response. The body is compressed with whatever encoding the
 * request headers accept, and the content type and an optional content disposition are added.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace CompareProxy.Support
{
    public class CompressedStreamResponse : ResponseBase
    {
        public string ContentDisposition { get; }

        public string ContentType { get; }

        public Stream Stream { get; }

        public CompressedStreamResponse(Stream stream, string contentType, string contentDisposition = null)
        {
            Stream = stream;
            ContentDisposition = contentDisposition;
            ContentType = contentType;
        }

        public override HttpResponseMessage ToHttpResponseMessage()
        {
            // Without request headers no compression is chosen, so the body is sent as is.
            return ToHttpResponseMessage("");
        }

        public override HttpResponseMessage ToHttpResponseMessage(HttpRequestHeaders requestHeaders)
        {
            return ToHttpResponseMessage(CompressedContent.AcceptedCompression(requestHeaders));
        }

        public override HttpStatusCode GetStatusCode()
        {
            return HttpStatusCode.OK;
        }

        private HttpResponseMessage ToHttpResponseMessage(string acceptedCompression)
        {
            // The stream is wrapped rather than copied, and disposing the content disposes it.
            HttpContent content = new StreamContent(Stream);
            if (!String.IsNullOrEmpty(acceptedCompression))
            {
                content = new CompressedContent(content, acceptedCompression);
            }
            // Headers are set after wrapping so that they land on the outer content that is
            // actually sent.
            content.Headers.ContentType = new MediaTypeHeaderValue(ContentType);
            if (!String.IsNullOrEmpty(ContentDisposition))
            {
                // Parse throws on a malformed disposition string.
                content.Headers.ContentDisposition = ContentDispositionHeaderValue.Parse(ContentDisposition);
            }
            return new HttpResponseMessage(HttpStatusCode.OK) { Content = content };
        }
    }
}
