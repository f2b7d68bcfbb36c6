/*
 * Drives document rendering for one source file: a constructor takes or builds the request and a
 * lower-cased source extension, then each public operation picks a format-specific processor by
 * extension and returns a stream for a page image, thumbnail, HTML or PDF page, whole-document
 * conversion, page info or change ranges. Page-level outputs go through RenderWithCaching, which
 * holds a named mutex per cache key so one render fills the content cache and later callers read
 * it from there. Fresh foreground renders may queue follow-on background rendering of this same
 * processor. CheckSourceFormat and CheckOutputFormat run before rendering and throw
 * ConversionNotImplementedException for unsupported extensions.
 */
using Alphaleonis.Win32.Filesystem;
using FPSBase;
using FPSBase.Classes;
using FPSBase.Classes.Conversion;
using FPSBase.Classes.RenderCaching;
using static FPSBase.CommonObjects;
using FPSBase.Interfaces;
using Taldetix.FPSCore.Classes.Conversion;
using Taldetix.FPSCore.Classes.RenderCaching;
using Taldetix.FPSCore.Classes.Thumbnailing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Net.Cache;
using Taldetix.FPSCore.Classes.StorageProviders;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace Taldetix.FPSCore.Classes
{
    public class FileProcessor : IFileProcessor
    {
        /// <summary>
        /// Shared with subclasses; its FileProvider can be replaced during thumbnail rendering and
        /// its Background flag set by SetBackground, so both affect every later call on this
        /// instance.
        /// </summary>
        protected readonly RenderSourceRequest _request;
        private readonly IStreamContentCache _cache;
        private readonly IExceptionReporting _exceptionReporting;
        private readonly IEnvironment _environment;
        /// <summary>
        /// Optional; used only when CreateStorageFileProvider finds no built-in prefix.
        /// </summary>
        private readonly IStorageFileProviderFactory _storageFileProviderFactory;
        private readonly ISettings _settings;
        private readonly IS3SecretKeyProvider _secretKeyProvider;

        public string Extension { get; set; }
        public string OutputExtension { get; set; }

        /// <summary>
        /// Takes a prepared request; Extension is lower-cased here so every later IsHandledType
        /// check sees one case. This overload does not initialize PerformanceContext.
        /// </summary>
        public FileProcessor(RenderSourceRequest request, string outputExtension, IStreamContentCache cache, IExceptionReporting exceptionReporting,
            IEnvironment environment, ISettings settings, IS3SecretKeyProvider secretKeyProvider = null,
            IStorageFileProviderFactory storageFileProviderFactory = null)
        {
            OutputExtension = outputExtension;
            _request = request;
            _cache = cache;
            _exceptionReporting = exceptionReporting;
            _environment = environment;
            _settings = settings;
            _secretKeyProvider = secretKeyProvider;
            _storageFileProviderFactory = storageFileProviderFactory;
            Extension = _request.FileProvider.Extension.ToLower();
            // SetCacheVersion is applied only when ImageMagickProcessor handles the extension.
            if (ImageMagickProcessor.IsHandledType(Extension)) ImageMagickProcessor.SetCacheVersion(_request);
        }

        /// <summary>
        /// Builds the request from a provider path and properties, then initializes
        /// PerformanceContext with the filename and source extension.
        /// </summary>
        public FileProcessor(string filename, IEnumerable<KeyValuePair<string, string>> properties, IStreamContentCache cache,
            IExceptionReporting exceptionReporting, IEnvironment environment, ISettings settings,
            IS3SecretKeyProvider secretKeyProvider,
            IStorageFileProviderFactory storageFileProviderFactory = null,
            bool includesOutputExtension = false)
        {
            _cache = cache;
            _exceptionReporting = exceptionReporting;
            _environment = environment;
            _settings = settings;
            _secretKeyProvider = secretKeyProvider;
            _storageFileProviderFactory = storageFileProviderFactory;
            // When the name carries a trailing output extension it is split off: "report.docx.png"
            // gives OutputExtension "png" and filename "report.docx", whose own extension then
            // decides the source type. Otherwise OutputExtension stays null.
            if (includesOutputExtension)
            {
                OutputExtension = Path.GetExtension(filename).Trim('.').ToLower();
                filename = Path.ChangeExtension(filename, null);
            }
            _request = new RenderSourceRequest(CreateStorageFileProvider(filename, properties));
            Extension = _request.FileProvider.Extension.ToLower();
            if (ImageMagickProcessor.IsHandledType(Extension)) ImageMagickProcessor.SetCacheVersion(_request);
            PerformanceContext.Current.Initialize(filename, Extension);
        }

        /// <summary>
        /// Chooses a provider from the text before the first '/', compared case-insensitively.
        /// "compare", "url" and "test" receive the whole name; "http", "https" and "file" drop that
        /// first segment and build a URI from the rest.
        /// </summary>
        public IStorageFileProvider CreateStorageFileProvider(string filename, IEnumerable<KeyValuePair<string, string>> properties)
        {
            switch (filename.Split('/')[0].ToLowerInvariant())
            {
                case "compare": return new CompareStorageProvider(_cache, _exceptionReporting, _settings, filename, properties);
                case "http":
                    filename = filename.Replace(";;;;", ":");
                    return new TestURLStorageProvider(_cache, _exceptionReporting, _settings, new Uri("http://" + filename.Substring(filename.IndexOf('/') + 1)));
                case "https":
                    filename = filename.Replace(";;;;", ":");
                    return new TestURLStorageProvider(_cache, _exceptionReporting, _settings, new Uri("https://" + filename.Substring(filename.IndexOf('/') + 1)));
                case "url": return new UrlStorageProvider(_cache, _exceptionReporting, _settings, _secretKeyProvider, filename, properties);
                case "file":
                    filename = filename.Replace(";;;;", ":");
                    Uri url = new Uri("file:///" + filename.Substring(filename.IndexOf('/') + 1));
                    return new LocalFileStorageProvider(_cache, _exceptionReporting, _settings, _environment, url.LocalPath);
                case "test": return new TestFileStorageProvider(filename);
                default:
                    // Unknown prefixes go to the optional factory; if it is absent or returns
                    // null, an ArgumentOutOfRangeException carrying the filename is thrown.
                    return _storageFileProviderFactory?.CreateFileProviderFor(filename, properties) ??
                           throw new ArgumentOutOfRangeException(nameof(filename), filename, "No file provider found.");
            }
        }

        public Stream DownloadFile()
        {
            return _request.FileProvider.GetContent();
        }
        
        /// <summary>
        /// The count comes from GetPageInfo, so it shares the PageInfo cache entry with
        /// GetPageRatios.
        /// </summary>
        public number_of_pages GetNumberOfPages()
        {
            return new number_of_pages { number = GetPageInfo().TotalPages };
        }

        public page_ratios GetPageRatios(int page, int limit)
        {
            PerformanceContext.Current.SetAction("PageRatios");

            var pageRatios = new page_ratios
            {
                pagination = new pagination()
                {
                    current_page = page,
                },                
            };

            // page is 1-based: page 2 with limit 10 gives firstPageToTake 11, skipping 10 ratios
            // and taking ratios 11 to 20. With 25 pages, total_pages is Ceiling(25 / 10) = 3. A
            // limit of 0 makes the decimal division throw DivideByZeroException.
            int firstPageToTake = (page - 1) * limit + 1;
            var pageInfo = GetPageInfo();
            pageRatios.pages = pageInfo.PageRatios
                .Skip(firstPageToTake - 1)
                .Take(limit)
                .ToList();
            pageRatios.pagination.total_entries = pageInfo.TotalPages;
            pageRatios.pagination.total_pages = (int)Math.Ceiling(Convert.ToDecimal(pageInfo.TotalPages) / Convert.ToDecimal(limit));
            // Each DocProcessor access builds a new processor, so these two calls use separate
            // instances chosen by the same extension.
            pageRatios.preferred_format = DocProcessor.GetPreferredFormat();
            pageRatios.available_formats = DocProcessor.GetAvailableFormats();

            return pageRatios;
        }

        public string DocumentCacheKey => _request.CacheKey;

        private DocumentPageInfo GetPageInfo()
        {
            // When settings enable page-info caching, results are stored in the shared content
            // cache under the request cache key; otherwise a DummyBackedCache stands in. The
            // lambda defers building a processor until the cache asks for the value.
            var cache = CacheUtils.UseCache(_settings, CachePurpose.PageInfo) ?
                new BackedCache<DocumentPageInfo>(_cache) : new DummyBackedCache<DocumentPageInfo>() as IContentCache<DocumentPageInfo>;
            return cache.GetItem(CachePurpose.PageInfo, _request.CacheKey, () => DocProcessor.GetPageInfo()).Result;
        }

        public Stream ExtractThumbnailFromOfficeDocument(IImagePageRenderParams pageParams, IEnumerable<KeyValuePair<string, string>> queryNameValuePairs)
        {
            PerformanceContext.Current.SetAction("Thumbnail");
            // Only a query pair fail=onerror disables the fallback; any other pairs leave
            // allowDefault true.
            bool allowDefault = !queryNameValuePairs.Any(x => x.Key == "fail" && x.Value == "onerror");
            try
            {
                // Any failure, including an unsupported output extension, reaches the catch below.
                CheckOutputFormat();
                return RenderWithCaching(pageParams, () => RenderPageThumbnail(pageParams, allowDefault), CachePurpose.Page);
            }
            catch (Exception exc)
            {
                // The fallback resizes the DefaultThumbnail bytes to the requested size; an
                // exception thrown by that resize is not caught here.
                if (allowDefault) 
                {
                    return RenderThumbnailToRequiredSize(pageParams, new MemoryStream(new DefaultThumbnail(_settings).Bytes));
                }

                throw _exceptionReporting.HandleThumbnailException(exc);
            }
        }

        /// <summary>
        /// Renders page 1 at ThumbnailMaxSizePixels with minsize fitting through
        /// ExtractImageFromOfficeDocument, so that intermediate image is cached under its own key
        /// before being resized to pageParams.
        /// </summary>
        private Stream RenderPageThumbnail(IImagePageRenderParams pageParams, bool allowDefault)
        {
            Stream thumbnailFromDoc = null;
            try
            {
                //try to get one of better resolution, so we only need to resize once here.
                thumbnailFromDoc = ExtractImageFromOfficeDocument(new ImagePageRenderParams(_settings,1, "minsize", _settings.ThumbnailMaxSizePixels));
            }
            catch (Exception e)
            { 
                //eat
                _exceptionReporting.Report(e);
            }

            // Extraction errors were reported and swallowed above, so a null result becomes the
            // no-content exception that ExtractThumbnailFromOfficeDocument catches.
            if (thumbnailFromDoc == null)
            {
                throw _exceptionReporting.CreateNoThumbnailContentException();
            }

            return RenderThumbnailToRequiredSize(pageParams, thumbnailFromDoc);
        }

        /// <summary>
        /// Takes ownership of source and disposes it. Crop mode scales with minsize fitting and
        /// then crops to a MaxSize by MaxSize square; other Fixing values get one size from
        /// GetSize, used as both scale and crop size.
        /// </summary>
        private Stream RenderThumbnailToRequiredSize(IImagePageRenderParams pageParams, Stream source)
        {
            using (source)
            using (System.Drawing.Image fromStream = new System.Drawing.Bitmap(source))
            {
                System.Drawing.Image resizedImage;
                if (pageParams.Fixing == "crop")
                {
                    var cropSize = DocProcessorBase.GetSize("minsize", pageParams.MaxSize, fromStream.Width, fromStream.Height);
                    resizedImage = ImageResizer.ResizeAndCrop(fromStream, cropSize, new System.Drawing.Size(pageParams.MaxSize, pageParams.MaxSize));
                }
                else
                {
                    var size = DocProcessorBase.GetSize(pageParams.Fixing, pageParams.MaxSize, fromStream.Width, fromStream.Height);
                    resizedImage = ImageResizer.ResizeAndCrop(fromStream, size, size);
                }

                if (resizedImage != null)
                {
                    using (resizedImage)
                    {
                        var resizedStream = new MemoryStream();
                        // Encoded with GetImageFormat, so JPEG in thumbnail mode; the position is
                        // rewound so callers read from the start.
                        resizedImage.Save(resizedStream, GetImageFormat());
                        resizedStream.Position = 0;
                        return resizedStream;
                    }
                }

                throw new InvalidOperationException("The thumbnail failed to render - no image result");
            }
        }

        public bool CanProcessUsingDirectThumbnailExtraction()
        {
            return DirectThumbnailProcessor.IsHandledType(Extension);
        }

        /// <summary>
        /// Requires an image output extension before rendering; on a cache miss the output comes
        /// from the virtual RenderPageImage.
        /// </summary>
        public Stream ExtractImageFromOfficeDocument(IImagePageRenderParams pageParams)
        {
            PerformanceContext.Current.SetAction("Image");

            CheckOutputFormat();
            //we now need to convert it into an image
            return RenderWithCaching(pageParams, () => RenderPageImage(pageParams), CachePurpose.Page);
        }

        /// <summary>
        /// Builds minimal page parameters (empty fixing, size 0) so HTML pages go through the same
        /// page cache and mutex path as images.
        /// </summary>
        public Stream ConvertPageToHtml(int pageNum)
        {
            PerformanceContext.Current.SetAction("Html");
            return RenderWithCaching(
                new ImagePageRenderParams(_settings, pageNum, "", 0),
                () => RenderPageToHtml(pageNum),
                CachePurpose.Page);
        }

        private Stream RenderPageToHtml(int pageNum)
        {
            return DocProcessor.GetHtml(pageNum);
        }

        /// <summary>
        /// No output-format check runs here, unlike image extraction; only the source format is
        /// checked inside RenderWithCaching.
        /// </summary>
        public Stream ConvertPageToPdf(int pageNum)
        {
            PerformanceContext.Current.SetAction("Pdf");
            return RenderWithCaching(
                new ImagePageRenderParams(_settings, pageNum, "", 0),
                () => RenderPageToPdf(pageNum),
                CachePurpose.Page);
        }

        private Stream RenderPageToPdf(int pageNum)
        {
            PerformanceContext.Current.SetAction("PdfPage");
            return DocProcessor.GetPdf(pageNum);
        }

        /// <summary>
        /// The source check runs before any waiting. The key joins the request cache key, the page
        /// parameters' text and OutputExtension, e.g. "abc-&lt;params&gt;.png"; it is passed
        /// through MD5Hash to name a system mutex, so concurrent callers sharing that name wait and
        /// then find the render the first one cached.
        /// </summary>
        private Stream RenderWithCaching(IImagePageRenderParams pageParams, Func<Stream> renderFunc, CachePurpose purpose)
        {
            PerformanceContext.Current.SetPageParams(pageParams.PageNumber, pageParams.MaxSize);
            CheckSourceFormat(); //throws if not possible to convert

            //make sure we only render it once
            var key = $"{_request.CacheKey}-{pageParams}.{OutputExtension}";
            using (var mutex = new Mutex(false, key.MD5Hash()))
            {
                try
                {
                    mutex.WaitOne();
                    // GetItem returns a CacheResult whose FromCache flag decides below whether
                    // follow-on background work is queued.
                    var cachedRender = _cache.GetItem(purpose, key, renderFunc, pageParams.CacheOnly, true);

                    if (ShouldQueueBackgroundFollowOnWork(cachedRender))
                    {
                        FPSBase.Classes.BackgroundRendering.BackgroundRenderingController.Instance.QueueBackgroundRendering(this, pageParams);
                    }
                    return cachedRender.Result;
                }
                finally
                {
                    // Released in finally so a throwing render does not leave the mutex held by
                    // this thread.
                    mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Queues work only for a fresh render of a foreground request with page caching enabled;
        /// SetBackground marks background requests, so their renders never queue more background
        /// work. Thumbnail mode, disabled background and processors with QueueBackgroundPages false
        /// opt out first.
        /// </summary>
        private bool ShouldQueueBackgroundFollowOnWork(CacheResult<Stream> result)
        {
            if (_settings.ThumbnailMode) { return false; } //no background for thumbnails
            if (_settings.DisableBackground) { return false; }
            if (DocProcessor.QueueBackgroundPages == false) { return false; }

            return
                _request.Background == false &&
                result.FromCache == false &&
                CacheUtils.UseCache(_settings, CachePurpose.Page);
        }

        /// <summary>
        /// Whole-document conversion is cached under InputConversion with the key CacheKey plus "."
        /// plus OutputExtension, e.g. "abc.pdf"; unlike page renders it takes no mutex and queues
        /// no background work.
        /// </summary>
        public Stream ConvertToFileTypeFromOfficeDocument(Action<object> configureSaveOptions = null)
        {
            PerformanceContext.Current.SetAction("Convert_" + OutputExtension);
            CheckSourceFormat(); //ensures that this is possible

            var key = _request.CacheKey + "." + OutputExtension;
            return _cache.GetItem(CachePurpose.InputConversion, key, () => RenderDocument(configureSaveOptions)).Result;
        }

        public Stream AppendContentToDocument(Dictionary<string, object> content)
        {
            PerformanceContext.Current.SetAction("Append");

            CheckSourceFormat(); //ensures that this is possible
            // The result is discarded; the call makes sure the source is fetched into the
            // InputCache entry for this cache key before AppendContent runs.
            _ = _cache.GetItem(CachePurpose.InputCache, _request.CacheKey, DownloadFile).Result;
            return DocProcessor.AppendContent(content);
        }

        /// <summary>
        /// Thumbnail mode always reports JPEG, matching GetImageFormat; otherwise the output
        /// extension, or the source extension when none was set, picks the MIME type.
        /// </summary>
        public string GetMimeType()
        {
            if (_settings.ThumbnailMode) return "image/jpeg";
            return MimeTypeMap.GetMimeType(OutputExtension ?? Extension);
        }

        #region Private methods        
        /// <summary>
        /// Builds a new processor on every access, checking types in this order and returning the
        /// first match, so an extension claimed by two processors goes to the earlier one.
        /// </summary>
        protected IDocProcessor DocProcessor
        {
            get
            {
                if (PPTProcessor.IsHandledType(Extension))
                {
                    return new PPTProcessor(_request, _cache, _exceptionReporting, _settings);
                }

                if (PPTXProcessor.IsHandledType(Extension))
                {
                    return new PPTXProcessor(_request, _cache, _exceptionReporting, _settings);
                }

                if (XPSProcessor.IsHandledType(Extension))
                {
                    return new XPSProcessor(_request, _cache, _exceptionReporting, _settings);
                }

                if (XPdfProcessor.IsHandledType(Extension))
                {
                    return new XPdfProcessor(_request, _cache, _exceptionReporting, _settings);
                }

                if (DOCXProcessor.IsHandledType(Extension))
                {
                    return new DOCXProcessor(_request, _cache, _exceptionReporting, _settings);
                }

                if (XLSXProcessor.IsHandledType(Extension))
                {
                    return new XLSXProcessor(_request, _cache, _exceptionReporting, _settings);
                }

                if (WPFProcessor.IsHandledType(Extension))
                {
                    return new WPFProcessor(_request, _cache, _exceptionReporting, _settings, _environment);
                }

                // Skipped when the output is PDF, so such a file falls through to
                // ImageMagickProcessor or WdfProcessor if either handles it, or else to the
                // exception.
                if (GdiPlusProcessor.IsHandledType(Extension) && OutputExtension != "pdf")
                {
                    return new GdiPlusProcessor(_request, _cache, _exceptionReporting, _settings);
                }

                if (ImageMagickProcessor.IsHandledType(Extension))
                {
                    return new ImageMagickProcessor(_request, _cache, _exceptionReporting, _settings);
                }

                if (WdfProcessor.IsHandledType(Extension))
                {
                    return new WdfProcessor(_request, _cache, _exceptionReporting, _settings);
                }

                throw new ConversionNotImplementedException("No conversion engine available for file of type " + Extension);
            }
        }

        /// <summary>
        /// In thumbnail mode, direct extraction is tried first and a null result falls back to the
        /// processor chosen by extension.
        /// </summary>
        protected virtual MemoryStream RenderPageImage(IImagePageRenderParams pageParams)
        {
            if (_settings.ThumbnailMode && CanProcessUsingDirectThumbnailExtraction())
            {
                var dtp = new DirectThumbnailProcessor(_request, _cache, _exceptionReporting, _settings);
                var result = RenderPageImage(pageParams, dtp);
                if (result != null)
                {
                    return result;
                }

                //before we drop through this, it's quite possible the source was a stream - which we progress
                //therefore if we have any stream information, put it back in where the source is defined
                if (dtp.RawSourceData != null)
                {
                    // Because DocProcessor is rebuilt from _request on each access, the fallback
                    // processor below reads this stream instead of the earlier provider;
                    // extension, cache key and short filename are carried over unchanged.
                    _request.FileProvider = new StreamFileProvider(dtp.RawSourceData, _request.FileProvider.Extension, _request.FileProvider.CacheKey, _request.FileProvider.ShortFilename);
                }
            }

            return RenderPageImage(pageParams, DocProcessor);
        }

        /// <summary>
        /// A null image from the processor is passed on as null so the caller can fall back; the
        /// decoded image is disposed once encoded with GetImageFormat.
        /// </summary>
        private MemoryStream RenderPageImage(IImagePageRenderParams pageParams, IDocProcessor dp)
        {
            var decodedImage = dp.GetImage(pageParams);
            if (decodedImage == null) { return null; }

            var imageBytes = new MemoryStream();
            using (decodedImage)
            {
                decodedImage.Save(imageBytes, GetImageFormat());
            }
            return imageBytes;
        }

        private Stream RenderDocument(Action<object> configureSaveOptions)
        {
            return DocProcessor.ConvertFormat(OutputExtension, configureSaveOptions);
        }

        /// <summary>
        /// "report.docx" with OutputExtension "pdf" gives "report.pdf"; with no output extension
        /// the stored short name is returned unchanged.
        /// </summary>
        public string GetShortFileNameWithRightExtension()
        {
            var returnVal = _request.FileProvider.ShortFilename;
            if (OutputExtension != null)
            {
                returnVal = Path.ChangeExtension(returnVal, OutputExtension);
            }

            return returnVal;
        }

        /// <summary>
        /// Returns when any listed processor handles the extension, or when thumbnail mode can use
        /// direct extraction; the order has no effect since each check only returns.
        /// </summary>
        private void CheckSourceFormat()
        {
            if (DOCXProcessor.IsHandledType(Extension))
                return;
            if (PPTProcessor.IsHandledType(Extension))
                return;
            if (PPTXProcessor.IsHandledType(Extension))
                return;
            if (XPdfProcessor.IsHandledType(Extension))
                return;
            if (XPSProcessor.IsHandledType(Extension))
                return;
            if (XLSXProcessor.IsHandledType(Extension))
                return;
            if (ImageMagickProcessor.IsHandledType(Extension))
                return;
            if (WPFProcessor.IsHandledType(Extension))
                return;
            if (WdfProcessor.IsHandledType(Extension))
                return;
            if (_settings.ThumbnailMode && CanProcessUsingDirectThumbnailExtraction())
                return;

            throw new ConversionNotImplementedException("The format of the file " + _request.CacheKey + " is not convertible to " + OutputExtension);
        }

        /// <summary>
        /// Only extensions in CommonObjects.ImageExtensions pass; the image and thumbnail paths
        /// call this, the HTML and PDF page paths do not.
        /// </summary>
        protected virtual void CheckOutputFormat()
        {
            if (!CommonObjects.ImageExtensions.Contains(OutputExtension))
            {
                throw new ConversionNotImplementedException("The format " + OutputExtension + " is not a valid to convert the file " + _request.CacheKey);
            }
        }

        /// <summary>
        /// Comparisons are case-sensitive, and OutputExtension is lower-cased only by the filename
        /// constructor. Anything other than jpeg, jpg or gif, e.g. "bmp" or "png", is saved as PNG.
        /// </summary>
        public System.Drawing.Imaging.ImageFormat GetImageFormat()
        {
            if (_settings.ThumbnailMode) return System.Drawing.Imaging.ImageFormat.Jpeg; //we always save the thumbnail as JPEG

            var format = System.Drawing.Imaging.ImageFormat.Png;
            if (OutputExtension == "jpeg" || OutputExtension == "jpg")
            {
                format = System.Drawing.Imaging.ImageFormat.Jpeg;
            }
            else if (OutputExtension == "gif")
            {
                format = System.Drawing.Imaging.ImageFormat.Gif;
            }

            return format;
        }
        #endregion

        /// <summary>
        /// Marks the request as background work so ShouldQueueBackgroundFollowOnWork returns false
        /// for its renders.
        /// </summary>
        public void SetBackground()
        {
            _request.Background = true;
        }

        /// <summary>
        /// Disposes the provider held by _request, which after a direct-thumbnail fallback is the
        /// StreamFileProvider built there.
        /// </summary>
        public void DisposeSource()
        {
            _request.FileProvider.Dispose();
        }

        /// <summary>
        /// Only documents handled by DOCXProcessor are supported; the processor built for this type
        /// check is the same instance that computes the ranges through the ChangeMapping cache,
        /// keyed by the request cache key.
        /// </summary>
        public ChangeRanges GetChangeLocations(List<SearchInfo> searchInfos = null)
        {
            PerformanceContext.Current.SetAction("ChangeLocations");

            if (!(DocProcessor is DOCXProcessor dp))
            {
                throw new NotImplementedException("Change information only supported for Redline Documents");
            }

            var cache = CacheUtils.UseCache(_settings, CachePurpose.ChangeMapping) ?
                new BackedCache<ChangeRanges>(_cache) : new DummyBackedCache<ChangeRanges>() as IContentCache<ChangeRanges>;
            return cache.GetItem(CachePurpose.ChangeMapping, _request.CacheKey, () => dp.GetChangeLocations(searchInfos)).Result;
        }
    }
}
