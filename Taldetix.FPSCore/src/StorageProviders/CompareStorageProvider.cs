/*
 * Fetches a document comparison from a remote service that is described entirely by the filename.
 * The constructor parses the slash-separated filename into server, port, path, the two version ids
 * and source URLs, and an output format. It then builds the cache key from the version ids and
 * format, and creates the matching folder under the files path. FetchItem requests the URI from
 * GetUri and keeps the response so Dispose can close it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using FPSBase.Interfaces;
using Directory = System.IO.Directory;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace Taldetix.FPSCore.Classes.StorageProviders
{
    [KeyResolver(typeof(CompareStorageKeyResolver))]
    public class CompareStorageProvider : CachingStorageFileProvider
    {
        private string _storageType;
        private readonly string _serverName;
        private readonly int _port;
        private readonly string _path;
        private readonly string _origVerId;
        private readonly string _origUrl;
        private readonly string _modVerId;
        private readonly string _modUrl;
        private readonly string _outputFormat;
        private HttpWebResponse _response;

        public CompareStorageProvider(IStreamContentCache cacheInstance, IExceptionReporting exceptionReporting, ISettings settings, string filename, IEnumerable<KeyValuePair<string, string>> properties)
            : base(cacheInstance, exceptionReporting, settings)
        {
            List<string> parts = filename.Split('/').ToList();
            int originalIndex = parts.IndexOf("original");
            int modifiedIndex = parts.IndexOf("modified");
            // Requires at least two path segments before "original", exactly two segments between
            // "original" and "modified", and exactly three after "modified". For
            // compare/host/8080/api/redline/original/v1/u1/modified/v2/u2/pdf.x, "original" sits
            // at 5, "modified" at 8 and there are 12 parts, so it passes. IndexOf uses the first
            // occurrence of each word.
            if (parts.Count < 11 || originalIndex == -1 || modifiedIndex == -1 || modifiedIndex != originalIndex + 3 || parts.Count != modifiedIndex + 4 || originalIndex < 5)
            {
                throw new ArgumentException("The filename must have the following format: compare/server_name/port/path/original/[original verid]/[original url]/modified/[modified verid]/[modified url]/format", "filename");
            }

            _storageType = parts[0];
            _serverName = parts[1];
            _port = int.Parse(parts[2]);
            // In the example, this joins parts 3 and 4 into api/redline.
            _path = string.Join("/", parts.Skip(3).Take(originalIndex - 3));
            _origVerId = parts[originalIndex + 1];
            _origUrl = parts[originalIndex + 2];
            _modVerId = parts[modifiedIndex + 1];
            _modUrl = parts[modifiedIndex + 2];
            // Keeps only the text before the first dot, lowercased, so pdf.x gives pdf.
            _outputFormat = parts[modifiedIndex + 3].Split('.').First().ToLower();

            ShortFilename = "Comparison." + _outputFormat;
            // The key depends only on the version ids and format, not on the server or the source
            // URLs; the example gives compare/v1/v2/Comparison.pdf.
            CacheKey = string.Format("compare/{0}/{1}/{2}", _origVerId, _modVerId, ShortFilename);
            // Path.GetExtension keeps the dot, giving .pdf.
            Extension = Path.GetExtension(ShortFilename);

            // Creates the folder the key would occupy under FilesPath, for example
            // FilesPath/compare/v1/v2.
            string directory = Path.GetDirectoryName(Path.Combine(_settings.FilesPath, CacheKey));
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        protected override Stream FetchItem()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(GetUri());
            request.AllowAutoRedirect = true;
            _response = (HttpWebResponse)request.GetResponse();
            // In thumbnail mode, a response whose declared length is over SourceFileMaxSizeBytes
            // is refused before any body is read.
            if (_settings.ThumbnailMode && _response.ContentLength > _settings.SourceFileMaxSizeBytes)
            {
                throw new ArgumentOutOfRangeException("The content length exceeds the maximum specified size for thumbnail source documents");
            }
            return _response.GetResponseStream();
        }

        public override bool CanProvideUri
        {
            get { return true; }
        }

        public override string GetUri()
        {
            // Port 443 selects https and any other port selects http. The source URLs and format
            // are inserted as given into the originalSource, modifiedSource and redlineFormat
            // query values.
            return string.Format("{0}://{1}:{2}/{3}?originalSource={4}&modifiedSource={5}&redlineFormat={6}",
                _port == 443 ? "https" : "http", _serverName, _port, _path, _origUrl, _modUrl, _outputFormat);
        }

        protected override void Dispose(bool disposing)
        {
            if (_response != null)
            {
                _response.Dispose();
                _response = null;
            }
        }
    }

    /// <summary>
    /// Claims keys beginning compare/, which is how the constructor forms CacheKey, and reports no
    /// cache policy.
    /// </summary>
    public class CompareStorageKeyResolver : IStorageKeyResolver
    {
        public bool CanResolve(string key)
        {
            return key.StartsWith("compare/");
        }

        public string ResolveStorage(string key)
        {
            return "compare/";
        }

        public string FetchCachePolicy(string storage)
        {
            return null;
        }
    }
}
