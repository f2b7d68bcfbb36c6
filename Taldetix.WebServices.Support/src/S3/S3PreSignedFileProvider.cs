using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web;
using Amazon.S3.Model;

namespace Taldetix.WebServices.Support.S3
{
    public class S3PreSignedFileProvider : CachingStorageFileProvider
    {
        private readonly S3Resource _resource;

        private HttpWebResponse _response;

        public S3PreSignedFileProvider(Uri uri, bool urlIsEscaped)
        {
            if (uri.Scheme != "awsp") throw new ArgumentException("uri must be an awsp:// uri", "uri");

            // AbsolutePath starts with "/", so bits[0] is empty, bits[1] is the bucket and the
            // remaining segments form the key, e.g. /bucket/dir/file.pdf gives key dir/file.pdf.
            var bits = uri.AbsolutePath.Split('/');

            if (bits.Length < 3) throw new ArgumentException("The uri must have the following format: awsp://server_name/storage_name/storage_key", "uri");

            var serverName = uri.Host;
            if (string.IsNullOrEmpty(serverName)) serverName = "s3.amazonaws.com";

            var bucket = bits[1];
 
            // Only the last segment is escaped; the directory segments before it go into the key
            // unchanged.
            if (!urlIsEscaped)
            {
                // URL is not escaped so escape the filename to guard against dodgy parameters in URL path
                bits[bits.Length - 1] = EscapeFilename(bits[bits.Length - 1]);
            }
            var resourceKey = string.Join("/", bits.Skip(2));

            NameValueCollection nvc = uri.ParseQueryString();
            var properties = nvc.Cast<string>().ToDictionary(x => x, x => nvc[x]);

            _resource = new S3Resource(serverName, bucket, resourceKey, properties);

            ShortFilename = bits.Last();
            // Lower-case extension without the dot, e.g. Report.PDF gives "pdf", and it is empty
            // when the name has no extension.
            Extension = Path.GetExtension(ShortFilename).Trim('.').ToLower();
            CacheKey = _resource.CacheKey;
        }

        public override bool CanProvideUri => true;

        public override string GetUri()
        {
            return _resource.Uri.AbsoluteUri;
        }

        protected override void Dispose(bool disposing)
        {
            if (_response != null)
            {
                _response.Dispose();
                _response = null;
            }
        }

        protected override Stream FetchItem()
        {
            //webrequest doesn't automatically follow 307's...
            var request = (HttpWebRequest)WebRequest.Create(_resource.Uri);
            request.AllowAutoRedirect = true;

            // Kept so Dispose can release it; each retry replaces it with the newest response.
            _response = (HttpWebResponse)request.GetResponse();
            return new NetStreamWithLength(_response.GetResponseStream(), _response.ContentLength);
        }

        private static string EscapeFilename(string filename)
        {
            // UrlEncode writes spaces as "+", and these are turned into "%20", e.g. "a b.pdf"
            // becomes "a%20b.pdf".
            return HttpUtility.UrlEncode(filename, Encoding.UTF8).Replace("+", "%20").Replace("%7E", "~");
        }
    }
}
