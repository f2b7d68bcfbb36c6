/*
 * Handles a wide range of image and font formats by writing the content to a temporary file and
 * running ImageMagick's identify.exe and convert.exe as external processes, then reading their
 * standard output. Page information comes from parsing the sizes that identify prints, one match
 * per frame. Rendering asks convert for one frame, scaled to a size derived from the cached page
 * information, as PNG bytes. Conversion supports PDF only, and each process run is bounded by a
 * timeout from settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using Alphaleonis.Win32.Filesystem;
using FPSBase;
using FPSBase.Classes;
using FPSBase.Classes.Conversion;
using FPSBase.Classes.RenderCaching;
using static FPSBase.CommonObjects;
using FPSBase.Interfaces;
using Taldetix.FPSCore.Classes.RenderCaching;
using File = System.IO.File;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace Taldetix.FPSCore.Classes.Conversion
{
    public class ImageMagickProcessor : DocProcessorBase
    {
        static readonly string[] handledExtensions = {"jpg","jpeg","png","bmp","gif", "psd", "eps", "tif",
        "tiff", "tga", "cr2","pjpeg", "ai", "otf", "crw","psb", "dfont", "arw", "cals", "cut",
        "dng", "fax", "fits","fts","gif","gif87", "group4", "mac", "miff","mng", "nef",
        "orf", "pbn", "pcd","pcx", "ptif", "raf", "ras",  "ttf","pct","ppm","pal","pix","sgi",
        "svg","wpg","xbm", "xpm", "xwd"};
        public ImageMagickProcessor(RenderSourceRequest provider
            ,IStreamContentCache cache
            ,IExceptionReporting exceptionReporting,
            ISettings settings)
            : base(provider, cache, exceptionReporting, settings)
        {
        }

        /// <summary>
        /// Keeps cached results from this processor separate from entries with other versions; set
        /// once per request, before its cache key is first used.
        /// </summary>
        public static void SetCacheVersion(RenderSourceRequest request)
        {
            request.SetCacheVersion(".2");
        }

        public override IEnumerable<string> GetSupportedExtensions()
        {
            return handledExtensions;
        }

        public static bool IsHandledType(string extension)
        {
            return handledExtensions.Contains(extension.ToLowerInvariant().Trim(new[] { '.' }));
        }

        public override DocumentPageInfo GetPageInfo()
        {
            // identify reads from a temporary copy of the content, and the copy is disposed
            // together with the process runner.
            using (var tempFile = new ReadOnlyTempFile(_settings.TempPath, "im_info_" + _request.DeckId, _request.FileProvider.GetContent()))
            using (var proc = new ProcessRunner
            {
                Command = Path.Combine(GetImageMagickPath(), "identify.exe"),
                Arguments = "\"" + tempFile.FilePath + "\""
            })
            {
                proc.Execute(_settings.ImageMagickIdentifyTimeOut);
                // Takes each whitespace-bounded token shaped like "640x480" from the output;
                // geometry such as "640x480+0+0" is not followed by whitespace and so does not
                // match.
                var sizes = MatchRegex(@"\s(?<value>[0-9]+x[0-9]+?)\s", proc.StandardOutput).ToList();
                // Output with no size token throws, and the raw output goes into the message.
                if (!sizes.Any())
                    throw new InvalidOperationException("Could not get image size from file : " + proc.StandardOutput);

                // The number of matched sizes becomes the page count, so a three-frame GIF that
                // prints three size lines reports three pages.
                var pageInfo = new DocumentPageInfo
                {
                    TotalPages = sizes.Count,
                    PageRatios = new List<page_ratio>()
                };
                var i = 1;
                foreach (var size in sizes)
                {
                    var split = size.Split('x');
                    var width = double.Parse(split[0]);
                    var height = double.Parse(split[1]);
                    // Pages are numbered from 1 in output order; a 640x480 match gives width 640
                    // and a ratio of about 1.333.
                    pageInfo.PageRatios.Add(new page_ratio { page = i++, width = (decimal)width, ratio = (decimal)(width / height) });
                }

                return pageInfo;
            }
        }

        private IEnumerable<string> MatchRegex(string regex, string text)
        {

            var r = new Regex(regex, RegexOptions.Multiline);

            // Carriage returns are stripped so that Windows line endings do not interfere with the
            // Multiline pattern.
            foreach (Match match in r.Matches(text.Replace("\r", "")))
            {
                yield return match.Groups["value"].Captures[0].Value;
            }
        }

        public override bool QueueBackgroundPages => false;

        protected virtual string GetImageMagickPath()
        {
            return Path.Combine(GetAppPath(), "ImageMagick");
        }
        public override Image GetImage(IImagePageRenderParams pageParams)
        {
            // This runs before the temporary file is created and may start its own identify run
            // through GetPageInfo when the page info is not yet cached.
            var scaleOptions = GetScaleOptions(pageParams);
            using (var tempFile = new ReadOnlyTempFile(_settings.TempPath, "im_image_" + _request.DeckId, _request.FileProvider.GetContent()))
            {
                //https://www.imagemagick.org/Usage/files/#img_number
                string arguments = string.Format("\"{0}\"[{2}] {1} png:-"
                        , tempFile.FilePath
                        , scaleOptions
                        , pageParams.PageNumber - 1);

                using (var proc = new ProcessRunner
                {
                    Arguments = arguments,
                    Command = Path.Combine(GetImageMagickPath(), "convert.exe")
                })
                {
                    proc.Execute(_settings.ImageMagickConvertTimeOut);

                    // The MemoryStream is left undisposed because a GDI+ Bitmap needs its source
                    // stream for as long as it lives.
                    var raw = new Bitmap(new MemoryStream(proc.RawStandardOut));
                    return raw;
                }
            }
        }

        public override Stream GetPdf(int pageNum)
        {
            // Only page 1 is supported, and it is produced by converting the whole file to PDF.
            if (pageNum != 1)
                throw new NotImplementedException();

            return ConvertFormat("pdf", null);
        }

        public override Stream AppendContent(Dictionary<string, object> content)
        {
            throw new OperationNotImplementedException("Cannot append content to images files");
        }

        string GetScaleOptions(IImagePageRenderParams pageParams)
        {
            // Page ratios are read through PageInfoCache under the request's cache key, with
            // GetPageInfo as the factory; a page number missing from the list makes First throw.
            var kv = new PageInfoCache(_cache).GetItem(CachePurpose.Converion, _request.CacheKey, GetPageInfo).Result.PageRatios
                .First(x => x.page == pageParams.PageNumber);
            // The page's aspect ratio is passed as a width against a height of 1, so the
            // proportion is the only size information given to GetSize.
            var newSize = GetSize(pageParams.Fixing, pageParams.MaxSize, (float)kv.ratio, 1);
            // Produces an argument such as "-resize 800x600" for convert.
            return "-resize " + $"{newSize.Width}x{newSize.Height}";
        }

        public override Stream ConvertFormat(string toType, Action<object> configureSaveOptions)
        {
            var toTypeLc = toType.ToLower();
            switch (toTypeLc)
            {
                case "pdf":
                {
                    using (var tempFile = new ReadOnlyTempFile(_settings.TempPath, "im_image_" + _request.DeckId, _request.FileProvider.GetContent()))
                    {
                        // PSD input gets "[0]" so only frame 0 goes into the PDF; for other types
                        // every frame is converted, and the scale slot is left empty.
                        string arguments = string.Format("\"{0}\"{2} {1} pdf:-"
                            , tempFile.FilePath
                            , "",_request.FileProvider.Extension.ToLower()=="psd"?"[0]":"");
                        using (var proc = new ProcessRunner
                        {
                            Arguments = arguments,
                            Command = Path.Combine(GetImageMagickPath(), "convert.exe")
                        })
                        {
                            proc.Execute(_settings.ImageMagickConvertTimeOut);
                            
                            return new MemoryStream(proc.RawStandardOut);
                        }
                    }
                }
                default:
                    // Any target other than pdf (compared in lowercase) throws.
                    throw new ConversionNotImplementedException("Cannot convert image type to " + toType);
            
            }
            
        }

        public override int GetRatingForOutputFormatSinglePages(string mimeType)
        {
            switch (mimeType)
            {
                case "application/pdf":
                    return 5;
                case "image/png":
                case "image/jpeg":
                    return 7;
                default:
                    return -1;
            }
        }

        public override Stream GetSvg(int pageNum)
        {
            throw new ConversionNotImplementedException("Cannot convert image type to SVG");
        }

        public override int GetRatingForOutputFormatWholeDocument(string mimeType)
        {
            // Only PDF gets a rating; every other mime type gets -1.
            return mimeType == "application/pdf" ? 5 : -1;
        }
    }
}
