/*
 * Fetches content from an arbitrary URL through the caching base class. The URL comes from the
 * source property, either as a URL-encoded http or https address or as base64url text that may
 * carry an encrypted address. The constructor rejects file URLs unless they are allowed and builds
 * a sanitized url/ cache key. It takes the short name and extension from a filename query
 * parameter, or else from the path. FetchItem opens the URL with WebClient.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using FPSBase.Interfaces;
using FileInfo = System.IO.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace Taldetix.FPSCore.Classes.StorageProviders
{
    [KeyResolver(typeof(URLStorageKeyResolver))]
    public class UrlStorageProvider : CachingStorageFileProvider
    {
        private readonly IS3SecretKeyProvider _secretKeyProvider;
        private readonly Uri _source;

        public UrlStorageProvider(IStreamContentCache cacheInstance, IExceptionReporting exceptionReporting, ISettings settings, IS3SecretKeyProvider secretKeyProvider, string filename, IEnumerable<KeyValuePair<string, string>> properties)
            : base(cacheInstance, exceptionReporting, settings)
        {
            _secretKeyProvider = secretKeyProvider;
            // If the source property is missing, the lookup throws KeyNotFoundException, and
            // duplicate property names make ToDictionary throw.
            string source = properties.ToDictionary(x => x.Key, x => x.Value)["source"];
            // Anything else, including text without ://, is treated as base64url.
            if (source.Contains("://") && source.StartsWith("http"))
            {
                _source = new Uri(HttpUtility.UrlDecode(source));
            }
            else
            {
                _source = new Uri(DecodeBase64(source));
            }
            if (_source.IsFile && !_settings.AllowFileURLs)
            {
                throw new InvalidOperationException("Local File URLs are not enabled");
            }

            // The query is left out of the key, so URLs that differ only in their query string
            // share one cache entry.
            string key = "url/" + string.Join("/", new[] { _source.Scheme, _source.Port.ToString(), _source.Host, _source.AbsolutePath });
            CacheKey = Sanitize(key);

            // A filename parameter of report.pdf gives a ShortFilename of report.pdf and an
            // Extension of pdf, without the dot.
            string queryFilename = _source.ParseQueryString()["filename"];
            if (!string.IsNullOrEmpty(queryFilename))
            {
                ShortFilename = Sanitize(queryFilename);
                Extension = new FileInfo(ShortFilename).Extension.Trim('.');
                return;
            }
            // Without a filename parameter, the path must contain a dot. The text after its last
            // dot becomes the extension and the short name is Unknown.
            if (_source.LocalPath.Contains("."))
            {
                Extension = _source.LocalPath.Split('.').Last();
                ShortFilename = "Unknown";
                return;
            }
            throw new NotSupportedException("Requires a filename para");
        }

        private string DecodeBase64(string base64)
        {
            // Converts base64url to standard base64 and restores the padding the length implies. A
            // length of 6 leaves remainder 2 and gets ==, and a remainder of 3 gets =. A remainder
            // of 1 is not valid base64 and makes FromBase64String throw.
            string normalized = base64.Replace('_', '/').Replace('-', '+');
            switch (base64.Length % 4)
            {
                case 2:
                    normalized += "==";
                    break;
                case 3:
                    normalized += "=";
                    break;
            }
            byte[] data = Convert.FromBase64String(normalized);
            byte[] prefix = Encoding.UTF8.GetBytes("encrypt://");
            if (data.Take(prefix.Length).SequenceEqual(prefix))
            {
                return Encoding.UTF8.GetString(Decrypt(data.Skip(prefix.Length).ToArray()));
            }
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// Expects a 16-byte IV followed by the ciphertext. The 256-bit key is the SHA-256 hash of
        /// the ASCII secret from the key provider, and decryption uses AesManaged's default CBC
        /// mode with PKCS7 padding.
        /// </summary>
        private byte[] Decrypt(byte[] encryptedData)
        {
            AesManaged aes = new AesManaged();
            aes.KeySize = 256;
            aes.Key = SHA256.Create().ComputeHash(Encoding.ASCII.GetBytes(GetAesKey()));
            aes.IV = encryptedData.Take(16).ToArray();
            aes.Padding = PaddingMode.PKCS7;
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                return decryptor.TransformFinalBlock(encryptedData, 16, encryptedData.Length - 16);
            }
        }

        private string GetAesKey()
        {
            return _secretKeyProvider.SecretKey;
        }

        /// <summary>
        /// Turns invalid file-name characters other than slashes into underscores, converts
        /// backslashes to slashes, collapses repeated slashes and trims outer ones.
        /// </summary>
        private static string Sanitize(string filepath)
        {
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
            {
                if (invalidChar == '/' || invalidChar == '\\')
                {
                    continue;
                }
                filepath = filepath.Replace(invalidChar, '_');
            }
            filepath = filepath.Replace("\\", "/");
            while (filepath.Contains("//"))
            {
                filepath = filepath.Replace("//", "/");
            }
            return filepath.Trim('/');
        }

        protected override Stream FetchItem()
        {
            WebClient client = new WebClient();
            return client.OpenRead(_source);
        }

        public override bool CanProvideUri
        {
            get { return true; }
        }

        public override string GetUri()
        {
            return _source.AbsoluteUri;
        }

        protected override void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// Claims keys beginning url/. Keys starting testurl/ do not match, because the prefix must be
    /// at the start of the key.
    /// </summary>
    public class URLStorageKeyResolver : IStorageKeyResolver
    {
        public bool CanResolve(string key)
        {
            return key.StartsWith("url/");
        }

        public string ResolveStorage(string key)
        {
            return "url/";
        }

        public string FetchCachePolicy(string storage)
        {
            return null;
        }
    }
}
