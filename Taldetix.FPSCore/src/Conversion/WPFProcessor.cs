/*
 * Serves "wpf" documents by leasing a cached WPFProxy and asking it for the page count, page
 * ratio, page images or a PDF. Calls are wrapped in the AsposeInfoTimeLimit job. GetPageInfo gives
 * every page the document's one ratio. ConvertFormat handles only "pdf": it prints to a temporary
 * file in the environment's temp folder, or the system one, and returns the file's bytes in
 * memory. SVG, per-page PDF and appending are not offered, and the ratings advertise only PNG/JPEG
 * pages and whole-document PDF.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using FPSBase;
using FPSBase.Classes;
using FPSBase.Classes.Conversion;
using FPSBase.Classes.RenderCaching;
using FPSBase.Interfaces;

namespace Taldetix.FPSCore.Classes.Conversion
{
    public class WPFProcessor : DocProcessorBase
    {
        /// <summary>
        /// Null when the four-argument constructor is used, which makes CreateTempFileName fall
        /// back to Path.GetTempPath.
        /// </summary>
        private readonly IEnvironment _environment;

        public WPFProcessor(RenderSourceRequest provider, IStreamContentCache cache, 
            IExceptionReporting exceptionReporting, ISettings settings, IEnvironment environment)
            : base(provider, cache, exceptionReporting, settings)
        {
            _environment = environment;
        }

        public WPFProcessor(RenderSourceRequest provider, IStreamContentCache cache,
            IExceptionReporting exceptionReporting, ISettings settings)
            : base(provider, cache, exceptionReporting, settings)
        {
            _environment = null;
        }

        public override IEnumerable<string> GetSupportedExtensions()
        {
            // Lower case without a dot, the same form IsHandledType compares against.
            yield return "wpf";
        }

        public override DocumentPageInfo GetPageInfo()
        {
            using (var docLease = CacheLayer.GetRenderingObject<WPFProxy>(_request, _exceptionReporting, _settings))
            {
                var doc = docLease.Target;
                //Determine the total number of pages and pages ratios off of main thread
                var numPages = TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeInfoTimeLimit, docLease, () => doc.NumberOfPages, true);
                var pageInfo = new DocumentPageInfo();
                pageInfo.TotalPages = numPages;
                pageInfo.PageRatios = new List<FPSBase.CommonObjects.page_ratio>();
                //assume that all pages are the same ratio as it simplifies many things!
                var defaultRatio = doc.GetPageRatio();
                // Pages are numbered from 1: 3 pages with ratio 0.7 give (1, 0.7), (2, 0.7), (3,
                // 0.7).
                for (int i = 0; i < numPages; i++)
                {
                    pageInfo.PageRatios.Add(new FPSBase.CommonObjects.page_ratio { page = i + 1, ratio = defaultRatio });
                }
                return pageInfo;
            }
        }

        public override Image GetImage(IImagePageRenderParams pageParams)
        {
            using (var docLease = CacheLayer.GetRenderingObject<WPFProxy>(_request, _exceptionReporting, _settings))
            {
                // pageParams.PageNumber is 1-based; WPFProxy.GetImage subtracts one when it asks
                // for the page.
                return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeInfoTimeLimit, docLease, () => docLease.Target.GetImage(pageParams), true);
            }
        }

        public override Stream ConvertFormat(string toType, Action<object> configureSaveOptions)
        {
            // Lower-cased so that "PDF" and "pdf" both match. Any other type falls through to
            // NotImplementedException.
            var type = toType.ToLower();
            if (type == "pdf")
            {
                using (var docLease = CacheLayer.GetRenderingObject<WPFProxy>(_request, _exceptionReporting, _settings))
                {
                    var doc = docLease.Target;
                    var temp = CreateTempFileName();
                    // Deleted before printing so PrintPdf writes to a path with no file on it. It
                    // is deleted again in finally, whether the read succeeds or throws.
                    Alphaleonis.Win32.Filesystem.File.Delete(temp);
                    try
                    {
                        doc.PrintPdf(temp);
                        // The whole file is read into memory before finally deletes it, so the
                        // returned stream does not need the file.
                        return new MemoryStream(Alphaleonis.Win32.Filesystem.File.ReadAllBytes(temp));
                    }
                    finally
                    {
                        Alphaleonis.Win32.Filesystem.File.Delete(temp);
                    }
                }
            }
            
            throw new NotImplementedException();
        }

        private string CreateTempFileName()
        {
            // The constructor without an environment leaves _environment null; the system temp
            // path is used then.
            var tempFolder = _environment != null ? _environment.GetTempPath() : Path.GetTempPath();
            // Creates the folder when missing so that PrintPdf has somewhere to write.
            if (!Alphaleonis.Win32.Filesystem.Directory.Exists(tempFolder))
            {
                Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(tempFolder);
            }

            // A new GUID for each call gives each conversion its own file name.
            var tempFile = Guid.NewGuid() + ".pdf";
            var temp =
                Alphaleonis.Win32.Filesystem.Path.Combine(tempFolder, tempFile);
            return temp;
        }

        public override Stream GetSvg(int pageNum)
        {
            throw new NotImplementedException();
        }

        public override Stream GetPdf(int pageNum)
        {
            throw new NotImplementedException();
        }

        public override Stream AppendContent(Dictionary<string, object> content)
        {
            throw new NotImplementedException();
        }

        public static bool IsHandledType(string extension)
        {
            // Leading and trailing dots are trimmed, so ".WPF" and "wpf" both match.
            return extension.ToLower().Trim('.') == "wpf";
        }

        public override int GetRatingForOutputFormatSinglePages(string mimeType)
        {
            // PNG and JPEG pages are rated 7. HTML, SVG and every other type get -1.
            switch (mimeType)
            {
                case "image/png":
                case "image/jpeg":
                    return 7;
                case "text/html":
                    return -1;
                case "image/svg+xml":
                    return -1;
                default:
                    return -1;
            }
        }

        public override int GetRatingForOutputFormatWholeDocument(string mimeType)
        {
            // Only whole-document PDF is rated, at 5, matching the one type ConvertFormat
            // supports.
            return mimeType == "application/pdf" ? 5 : -1;
        }
    }
}
