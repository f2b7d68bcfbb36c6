/*
 * Describes one S3 object addressed through an awsp URI and rebuilds both its signed request URL
 * and a stable cache key. Properties from the query string set the access key id, expiry, TLS,
 * port, and whether the bucket goes in the path or in the host name. The stored signature is
 * AES-decrypted with a key derived from SignatureHelper.SecretKey before it is placed in the
 * query. GetRootUrl works in the other direction: it parses the host and bucket sections of a
 * string in the CacheKey format back into a base URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Taldetix.WebServices.Support.S3
{
    public class S3Resource
    {
        private readonly string _serverName;
        private readonly string _bucket;
        private readonly string _resourceKey;
        private readonly IEnumerable<KeyValuePair<string, string>> _properties;
        private readonly string _key;
        private readonly string _sign;
        private readonly decimal _expires;

        public S3Resource(string serverName, string bucket, string resourceKey, IEnumerable<KeyValuePair<string, string>> properties)
        {
            _serverName = serverName;
            _bucket = bucket;
            _resourceKey = resourceKey;
            _properties = properties;

            _key = FindProperty<string>("s3key");
            _sign = FindProperty<string>("s3sign");
            _expires = FindProperty<decimal>("s3expires");
            // HTTPS is the default when no https property is given; Port has to be read after Ssl
            // because DefaultPort depends on it.
            Ssl = FindProperty("https", true);
            Port = FindProperty("port", DefaultPort);
            // Only the exact value "inpath" selects path-style addressing.
            PathStyle = FindProperty<string>("bucket") == "inpath";
        }

        /// <summary>
        /// E.g. server s3.amazonaws.com, bucket b, key a%20b.pdf, HTTPS on 443 gives
        /// awsp/s3.amazonaws.com/b/a b.pdf, while HTTP on 8080 with inpath gives
        /// awsp/[http]s3.amazonaws.com[8080]/b[inpath]/a b.pdf.
        /// </summary>
        public string CacheKey
        {
            get
            {
                var sb = new StringBuilder();

                sb.Append("awsp/");

                if (!Ssl)
                {
                    sb.Append("[http]");
                }

                sb.Append(_serverName);

                if (Port != DefaultPort)
                {
                    sb.AppendFormat("[{0}]", Port);
                }

                sb.AppendFormat("/{0}", _bucket);

                if (PathStyle)
                {
                    sb.Append("[inpath]");
                }

                sb.AppendFormat("/{0}", HttpUtility.UrlDecode(_resourceKey));

                return sb.ToString();
            }
        }

        public int DefaultPort => Ssl ? 443 : 80;

        /// <summary>
        /// Uses the first property with the given key. A missing or empty value yields the default,
        /// and any other value goes through Convert.ChangeType, which throws on unparseable text
        /// such as port=abc.
        /// </summary>
        private T FindProperty<T>(string key, T def = default(T))
        {
            var val = _properties.FirstOrDefault(x => x.Key == key).Value;
            return string.IsNullOrEmpty(val) ? def : (T) Convert.ChangeType(val, typeof (T));
        }

        public Uri Uri
        {
            // Virtual-hosted style puts the bucket in the host name (b.server/key); path style
            // keeps the server as host and puts the bucket before the key (server/b/key).
            get { return new UriBuilder(Scheme, Hostname, Port, Path, Query).Uri; }
        }

        private string Scheme
        {
            get { return Ssl ? "https" : "http"; }
        }

        private string Hostname
        {
            get { return PathStyle ? _serverName : string.Format("{0}.{1}", _bucket, _serverName); }
        }

        private string Path
        {
            get { return PathStyle ? string.Format("{0}/{1}", _bucket, _resourceKey) : _resourceKey; }
        }

        private string Query
        {
            // Expires and the key id are inserted as given; only the signature is decrypted and
            // then URL-encoded.
            get { return string.Format("?Expires={0}&AWSAccessKeyId={1}&Signature={2}", _expires, _key, Decrypt(_sign)); }
        }

        public bool Ssl { get; private set; }

        public int Port { get; private set; }

        public bool PathStyle { get; private set; }

        private static string Decrypt(string signature)
        {
            // Accepts URL-safe base64 using "-" and "_", but the input must still carry its "="
            // padding, because none is added before decoding.
            return HttpUtility.UrlEncode(Convert.ToBase64String(Decrypt(Convert.FromBase64String(signature.Replace("-", "+").Replace("_", "/")))));
        }

        /// <summary>
        /// The first 16 bytes are the IV and the rest is ciphertext. The AES-256 key is the SHA-256
        /// hash of the ASCII secret key. A wrong key or bad padding makes TransformFinalBlock
        /// throw.
        /// </summary>
        private static byte[] Decrypt(byte[] encryptedData)
        {
            var aes = new AesManaged();
            aes.KeySize = 256;
            aes.Key = SHA256.Create().ComputeHash(Encoding.ASCII.GetBytes(GetAesKey()));
            aes.IV = encryptedData.Take(16).ToArray();
            aes.Padding = PaddingMode.PKCS7;

            using (var decrypter = aes.CreateDecryptor())
            {
                return decrypter.TransformFinalBlock(encryptedData, 16, encryptedData.Length - 16);
            }
        }

        private static string GetAesKey()
        {
            return SignatureHelper.SecretKey;
        }

        /// <summary>
        /// Reads the second and third "/"-separated sections and splits each on brackets, e.g.
        /// "[http]host[8080]" gives scheme http, host host and port 8080.
        /// </summary>
        public static string GetRootUrl(string storageKey)
        {
            var parts = storageKey.Split('/');
            var builder = new UriBuilder();
            var server_bits = parts[1].Split(new[] {'[', ']'}, StringSplitOptions.RemoveEmptyEntries);
            switch (server_bits.Length)
            {
                // A bare host means HTTPS on the scheme's default port.
                case 1:
                    builder.Host = server_bits[0];
                    builder.Scheme = "https";
                break;
                
                case 2:
                    // Two parts mean either a leading scheme ("[http]host") or a trailing port
                    // ("host[8080]", which uses HTTPS).
                    if (parts[1].StartsWith("["))
                    {
                        builder.Host = server_bits[1];
                        builder.Scheme = server_bits[0];
                    }
                    else
                    {
                        builder.Host = server_bits[0];
                        builder.Scheme = "https";
                        builder.Port = int.Parse(server_bits[1]);
                    }
                break;
                
                case 3:
                    builder.Scheme = server_bits[0];
                    builder.Host = server_bits[1];
                    builder.Port = int.Parse(server_bits[2]);
                break;

                default:
                    throw new ArgumentException("Invalid storageKey - host section has unknown format", nameof(storageKey));
            }

            var path_bits = parts[2].Split(new[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
            switch (path_bits.Length)
            {
                // Without an [inpath] marker the URL is virtual-hosted style, so the bucket
                // becomes a host prefix, e.g. bucket b on host h gives b.h.
                case 1:
                    builder.Host = path_bits[0] + "." + builder.Host;
                break;

                case 2:
                    if (path_bits[1] == "inpath")
                    {
                        // Path style keeps the host as it is and puts the bucket in the path,
                        // followed by a trailing slash.
                        builder.Path = path_bits[0] + "/";
                    }
                break;

                default:
                    throw new ArgumentException("Invalid storageKey - bucket section has unknown format", nameof(storageKey));
            }

            return builder.ToString();
        }
    }
}
