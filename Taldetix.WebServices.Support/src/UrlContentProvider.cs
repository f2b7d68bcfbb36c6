/*
 * Fetches the content behind a source URL, given either as plain text or as URL-safe base64, and
 * returns it as a stream. GetContent decodes the value when it contains no "://". It then rejects
 * any scheme other than awsp and those listed in the AllowedURLSchemes setting. Finally it sends
 * awsp URIs to S3PreSignedFileProvider, with its retries, and every other scheme to a single
 * WebRequest. Bad input surfaces as an HttpResponseException carrying a 400.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Configuration;
using System.Web.Http;
using Taldetix.WebServices.Support.S3;

namespace Taldetix.WebServices.Support
{
    public class UrlContentProvider
    {
        private string _url;
        /// <summary>
        /// Read once from the comma-separated AllowedURLSchemes setting; entries are compared
        /// exactly as written, including any surrounding spaces.
        /// </summary>
        private static readonly List<string> allowedUrlSchemes = GetAllowedUrlSchemes();

        private static List<string> GetAllowedUrlSchemes()
        {
            var schemes = WebConfigurationManager.AppSettings["AllowedURLSchemes"];
            if (schemes != null)
            {
                return new List<string>(schemes.Split(','));
            }
            return new List<string>();
        }

        public UrlContentProvider(string url)
        {
            _url = url;

            if (string.IsNullOrEmpty(_url))
            {
                throw new HttpResponseException((new HttpResponseMessage(HttpStatusCode.BadRequest) { ReasonPhrase = "Source url missing or empty" }));
            }

        }

        public Stream GetContent()
        {
            var base64 = false;
            //first thing we do is check to see if it's a url at all. In this instance it can be a base64 encoded url safe string
            if (_url.IndexOf("://", StringComparison.Ordinal) == -1)
            {
                // Replaces _url, so a later GetContent call sees the decoded URL and does not
                // decode it again.
                _url = DecodeUrlSafeBase64(_url);
                base64 = true;
            }

            var uri = new Uri(_url);

            if (!IsAllowedScheme(uri))
            {
                throw new HttpResponseException((new HttpResponseMessage(HttpStatusCode.BadRequest) { ReasonPhrase = "Invalid source URL scheme : " + uri.Scheme }));
            }

            Trace.WriteLine("Fetching URL : " + _url);

            var scheme = uri.Scheme;
            if (scheme == "awsp")
            {
                // base64 is passed as urlIsEscaped: a base64 source counts as already escaped,
                // while a plain URL gets its file name escaped.
                var s3Provider= new S3.S3PreSignedFileProvider(uri, base64);
                return s3Provider.GetContent();
            }

            var response = WebRequest.Create(_url).GetResponse();
            return new NetStreamWithLength(response.GetResponseStream(), response.ContentLength);
        }

        protected virtual bool IsAllowedScheme(Uri uri)
        {
            // awsp is accepted whatever the setting holds, and subclasses can override this check.
            return  uri.Scheme == "awsp" || allowedUrlSchemes.Contains(uri.Scheme);
        }

        private static string DecodeUrlSafeBase64(string base64)
        {
            try
            {
                // Restores stripped padding, e.g. a 10-character input gets two "=" to reach 12,
                // and a length already divisible by 4 gets none.
                base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
                var base64Std = base64.Replace('-', '+').Replace('_', '/');                    
                return Encoding.UTF8.GetString(Convert.FromBase64String(base64Std));
            }
            catch (Exception)
            {
                // Any decoding failure, such as invalid base64 characters or length, becomes a 400
                // response.
                throw new HttpResponseException((new HttpResponseMessage(HttpStatusCode.BadRequest) { ReasonPhrase = "document source url invalid or badly encoded base64" }));
            }
        }
    }
}
