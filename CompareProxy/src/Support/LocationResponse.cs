/*
 * Models responses that carry a status code but no body. The location-based responses send a
 * Location header plus any custom headers, and a separate class answers 204. Each one reports its
 * status code, and request headers never change what it produces.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace CompareProxy.Support
{
    [Serializable]
    public abstract class LocationResponse : ResponseBase
    {
        public Uri Uri { get; }

        /// <summary>
        /// The status sent with the Location header, fixed by each subclass.
        /// </summary>
        private readonly HttpStatusCode _statusCode;
        private readonly Dictionary<string, string> _customHeaders;

        protected LocationResponse(Uri uri, HttpStatusCode statusCode, Dictionary<string, string> customHeaders = null)
        {
            _statusCode = statusCode;
            _customHeaders = customHeaders;

            Uri = uri;
        }

        public override HttpResponseMessage ToHttpResponseMessage()
        {
            var httpResponseMessage = new HttpResponseMessage(_statusCode);
            httpResponseMessage.Headers.Location = Uri;
            // Lets browser scripts on other origins read the Location header under CORS.
            httpResponseMessage.Headers.Add("Access-Control-Expose-Headers", "Location");
            if (_customHeaders != null)
            {
                foreach (var header in _customHeaders)
                {
                    // These are added as response headers, so a content header name such as
                    // Content-Type, or an invalid value, makes Add throw.
                    httpResponseMessage.Headers.Add(header.Key, header.Value);
                }
            }
            return httpResponseMessage;
        }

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
    /// 202 Accepted; this is the only subclass that passes custom headers through.
    /// </summary>
    [Serializable]
    public class AcceptedResponse : LocationResponse
    {
        public AcceptedResponse(Uri uri, Dictionary<string, string> customHeaders = null) : base(uri, HttpStatusCode.Accepted, customHeaders)
        {
        }
    }

    [Serializable]
    public class CreatedResponse : LocationResponse
    {
        public CreatedResponse(Uri uri) : base(uri, HttpStatusCode.Created)
        {
        }
    }

    /// <summary>
    /// 302 Found, which redirects the client to the given URI.
    /// </summary>
    [Serializable]
    public class FoundResponse : LocationResponse
    {
        public FoundResponse(Uri uri) : base(uri, HttpStatusCode.Found)
        {
        }
    }

    /// <summary>
    /// An empty 204 response; request headers are ignored.
    /// </summary>
    [Serializable]
    public class NoContentResponse : ResponseBase
    {
        public override HttpResponseMessage ToHttpResponseMessage()
        {
            return new HttpResponseMessage(HttpStatusCode.NoContent);
        }

        public override HttpResponseMessage ToHttpResponseMessage(HttpRequestHeaders requestHeaders)
        {
            return ToHttpResponseMessage();
        }

        public override HttpStatusCode GetStatusCode()
        {
            return HttpStatusCode.NoContent;
        }
    }
}
