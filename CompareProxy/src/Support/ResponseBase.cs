/*
 * Response types that can be written to storage and read back. Each one builds its own
 * HttpResponseMessage and reports its status code. BinaryFormatter writes the whole object graph
 * of the response to a stream, and Deserialize turns it back into an IResponse. ErrorResponse
 * carries a status code and an optional reason. ComparisonResponse fixes its output bytes when it
 * is constructed, choosing them by its ResponseFormat flags, and serves them with a MIME type
 * derived from that same format. The overloads that take request headers ignore them.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Formatters.Binary;

namespace CompareProxy.Support
{
    /// <summary>
    /// Base of every response. Queued results are kept in storage as the serialized response
    /// object and read back with Deserialize.
    /// </summary>
    [Serializable]
    public abstract class ResponseBase : IResponse
    {
        public abstract HttpResponseMessage ToHttpResponseMessage();

        public abstract HttpResponseMessage ToHttpResponseMessage(HttpRequestHeaders requestHeaders);

        public abstract HttpStatusCode GetStatusCode();

        public void Serialize(Stream dest)
        {
            // BinaryFormatter records the runtime type and every field, including subclass fields,
            // so each subclass and all of its field types must be serializable or this throws.
            new BinaryFormatter().Serialize(dest, this);
        }

        public static IResponse Deserialize(Stream source)
        {
            // The using disposes the caller's stream once the object is read, so the stream cannot
            // be reused after this call.
            using (source)
            {
                // The cast throws InvalidCastException if the stored object does not implement
                // IResponse.
                return (IResponse)new BinaryFormatter().Deserialize(source);
            }
        }
    }

    /// <summary>
    /// A failed request: the status and, when known, the reason, which also forms the body.
    /// </summary>
    [Serializable]
    public class ErrorResponse : ResponseBase
    {
        private readonly HttpStatusCode _statusCode;

        public ErrorResponse(HttpStatusCode statusCode)
        {
            _statusCode = statusCode;
        }

        public string ReasonPhrase { get; set; }

        public override HttpResponseMessage ToHttpResponseMessage()
        {
            var response = new HttpResponseMessage(_statusCode);
            // With a null or empty reason the message has only the status code and no content;
            // otherwise the reason is both the status line phrase and a plain-text body.
            if (!string.IsNullOrEmpty(ReasonPhrase))
            {
                response.ReasonPhrase = ReasonPhrase;
                response.Content = new StringContent(ReasonPhrase);
            }
            return response;
        }

        /// <summary>
        /// The request headers play no part; the message is the same as the parameterless
        /// overload's.
        /// </summary>
        public override HttpResponseMessage ToHttpResponseMessage(HttpRequestHeaders requestHeaders)
        {
            return ToHttpResponseMessage();
        }

        public override HttpStatusCode GetStatusCode()
        {
            return _statusCode;
        }
    }

    /// <summary>
    /// The redline of a finished comparison. For the RedlineMlAnd* formats it is the zip that
    /// CompareProxyUtils builds, otherwise the redline alone.
    /// </summary>
    [Serializable]
    public class ComparisonResponse : ResponseBase
    {
        /// <summary>
        /// The bytes are computed once in the constructor, and the CompareResults object is not
        /// kept, so only these bytes and the format are serialized.
        /// </summary>
        private readonly byte[] _data;
        private readonly ResponseFormat _format;

        public ComparisonResponse(Taldetix.Document.Services.Compare.CompareResults results, ResponseFormat format)
        {
            _format = format;
            // The format is a set of flags: RedlineMl together with any other flag gives the zip,
            // RedlineMl alone gives the UTF-8 RedlineML text, and any other value gives the raw
            // redline bytes; a null source yields an empty body.
            if ((format & ResponseFormat.RedlineMl) != 0 && format != ResponseFormat.RedlineMl)
                _data = CompareProxyUtils.ZipComparisonResults(results, format).ToArray();
            else if (format == ResponseFormat.RedlineMl)
                _data = System.Text.Encoding.UTF8.GetBytes(results.RedlineMl ?? "");
            else
                _data = results.Redline ?? new byte[0];
        }

        /// <summary>
        /// Each access makes a new read-only stream over the same array, so every message gets its
        /// own position and disposing one stream does not affect later calls.
        /// </summary>
        public MemoryStream MemoryStream => new MemoryStream(_data, false);

        public override HttpResponseMessage ToHttpResponseMessage()
        {
            var content = new StreamContent(MemoryStream);
            // The content type follows the same format that chose the bytes, so a zip and a bare
            // redline are labelled differently.
            content.Headers.ContentType = new MediaTypeHeaderValue(CompareProxyUtils.MimeTypeFromOutputFormat(_format));
            return new HttpResponseMessage(HttpStatusCode.OK) { Content = content };
        }

        public override HttpResponseMessage ToHttpResponseMessage(HttpRequestHeaders requestHeaders)
        {
            return ToHttpResponseMessage();
        }

        public override HttpStatusCode GetStatusCode()
        {
            return HttpStatusCode.OK;
        }
    }
}
