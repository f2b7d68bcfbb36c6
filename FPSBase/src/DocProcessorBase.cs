/*
 * Base for per-format document processors. Derived classes implement page info, images, SVG, PDF,
 * appending and format conversion. This class turns their per-MIME-type ratings into the list of
 * output formats offered to clients and picks the preferred one. Both results are cached per
 * concrete processor type for the life of the AppDomain, so a rating that varied by document would
 * be ignored after the first one. Deriving from AsposeLicensing applies the Aspose licenses before
 * the first processor is built. Static helpers size a page image and find the application's binary
 * folder.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Caching;
using FPSBase.Classes.Conversion;
using FPSBase.Interfaces;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace FPSBase
{
    /// <summary>
    /// Call most methods 'Impl' because they just implement functionality - we add the caching layer over them.
    /// </summary>
    public abstract class DocProcessorBase : AsposeLicensing, IDocProcessor
    {
        protected readonly RenderSourceRequest _request;
        protected readonly IStreamContentCache _cache;
        protected readonly IExceptionReporting _exceptionReporting;
        protected readonly ISettings _settings;

        /// <summary>
        /// Keyed by the runtime type, so each derived processor class gets its own entry, shared by
        /// all its instances.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, List<CommonObjects.converted_format>> _availableFormatsCache = new ConcurrentDictionary<Type, List<CommonObjects.converted_format>>();
        private static readonly ConcurrentDictionary<Type, CommonObjects.converted_format> _preferredFormatCache = new ConcurrentDictionary<Type, CommonObjects.converted_format>();

        protected DocProcessorBase(RenderSourceRequest provider, IStreamContentCache cache, IExceptionReporting exceptionReporting, ISettings settings)
        {
            _request = provider;
            _cache = cache;
            _exceptionReporting = exceptionReporting;
            _settings = settings;
        }

        public abstract Classes.RenderCaching.DocumentPageInfo GetPageInfo();

        public abstract Image GetImage(IImagePageRenderParams pageParams);

        public abstract Stream ConvertFormat(string toType, Action<object> configureSaveOptions);

        public abstract Stream GetSvg(int pageNum);

        public abstract Stream GetPdf(int pageNum);

        public abstract Stream AppendContent(Dictionary<string, object> content);

        public virtual Stream GetHtml(int pageNum)
        {
            throw new NotImplementedException();
        }

        public abstract IEnumerable<string> GetSupportedExtensions();

        //An implementation which determines the best available format for this document (we will use this if the client doesn't specify)
        public CommonObjects.converted_format GetPreferredFormat()
        {
            // First throws InvalidOperationException if no format has a positive rating.
            // OrderByDescending is stable, so among equal ratings the format listed earliest in
            // GetAllFormatInfo wins.
            return _preferredFormatCache.GetOrAdd(GetType(), type =>
                GetAvailableFormats().OrderByDescending(x => x.rating).First()
            );
        }

        public abstract int GetRatingForOutputFormatSinglePages(string mimeType);
        public abstract int GetRatingForOutputFormatWholeDocument(string mimeType);

        /// <summary>
        /// All file types should be able to be rendered
        /// </summary>
        /// <returns></returns>
        public List<CommonObjects.converted_format> GetAvailableFormats()
        {
            // Every caller for a type receives the same list instance, so it must not be modified.
            // Under concurrency the factory may run more than once, but only one result is stored.
            return _availableFormatsCache.GetOrAdd(GetType(), type =>
                                                              GetAvailableFormatsImpl().ToList());
        }

        /// <summary>
        /// When the current document processor uses open a stream, it will not allow concurrent reading of the stream.
        /// To prevent this, set "QueueBackgroundPages" to false, which will cause the regular "blocking" GetImage method to be used.
        /// </summary>
        public virtual bool QueueBackgroundPages
        {
            get { return true; }
        }

        protected IEnumerable<CommonObjects.converted_format> GetAvailableFormatsImpl()
        {
            foreach (var format in GetAllFormatInfo())
            {
                // Split formats ask for a single-page rating and whole-document formats for a
                // whole-document rating; PDF appears in both forms and can be rated separately.
                int rating = format.split_by_page ? GetRatingForOutputFormatSinglePages(format.mime_type) : GetRatingForOutputFormatWholeDocument(format.mime_type);
                // A rating of zero or less hides the format; a positive rating replaces the
                // default rating written in GetAllFormatInfo.
                if (rating > 0)
                {
                    format.rating = rating;
                    yield return format;
                }
            }
        }

        IEnumerable<CommonObjects.converted_format> GetAllFormatInfo()
        {
            // A fresh list is built on each call, so the ratings written onto these objects never
            // leak into later calls.
            return new List<CommonObjects.converted_format>
                   {
                       new CommonObjects.converted_format { mime_type = "application/pdf", split_by_page = false, url_template = "api/pdfs/{filename}.pdf", rating = 5 },
                       new CommonObjects.converted_format { mime_type = "image/png", split_by_page = true, url_template = "api/images/page/{page}/{fixing}/{size}/{filename}.png", rating = 7 },
                       new CommonObjects.converted_format { mime_type = "image/jpeg", split_by_page = true, url_template = "api/images/page/{page}/{fixing}/{size}/{filename}.jpg", rating = 7 },
                       new CommonObjects.converted_format { mime_type = "text/html", split_by_page = true, url_template = "api/html/page/{page}/{filename}", rating = 9 },
                       new CommonObjects.converted_format { mime_type = "text/plain", split_by_page = false, url_template = "api/text/{filename}.txt", rating = 1 },
                       new CommonObjects.converted_format { mime_type = "image/svg+xml", split_by_page = true, url_template = "api/svg/page/{page}/{filename}.svg", rating = 5 },
                       new CommonObjects.converted_format { mime_type = "application/pdf", split_by_page = true, url_template = "api/pdfpage/{page}/{filename}",	rating = 5 }
                   };
        }


        //'fixing' value passed in from http request
        public static Size GetSize(string fixing, int maxSize, float slideWidth, float slideHeight)
        {
            // A null fixing throws here.
            fixing = fixing.ToLowerInvariant();
            int width;
            int height;

            var ratio = slideWidth / slideHeight;
            // "width" always fixes the width, "size" fixes the longer side and "minsize" the
            // shorter side. Any other value, or a square page, fixes the height. For example,
            // maxSize 1000 on an 800x600 page (ratio 1.333) gives 1000x750 for "size" and
            // 1333x1000 for "minsize".
            if (fixing == "width" || (fixing == "size" && ratio > 1) || (fixing == "minsize" && ratio < 1))
            {
                width = maxSize;
                // Convert.ToInt32 rounds to the nearest integer, with ties going to even, rather
                // than truncating.
                height = Convert.ToInt32(maxSize / ratio);
            }
            else
            {
                width = Convert.ToInt32(maxSize * ratio);
                height = maxSize;
            }

            return new Size(width, height);
        }

        public string GetAppPath()
        {
            return GetAppPath(_settings);
        }

        public static string GetAppPath(ISettings settings)
        {
            // even if HttpContect.Current is null, CodeBase may retrun the URI of
            // calling application.
            if (System.Web.HttpContext.Current == null)
            {
                // Outside a web request, returns the folder of the executing assembly's CodeBase
                // path.
                return Path.GetDirectoryName
                    (new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            } 
            else
            {          
                // Inside a request, the configured BinPath is used instead.
                return settings.BinPath;
            }
        }
    }
}
