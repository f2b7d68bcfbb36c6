/*
 * Adapts word-processing documents to the shared processor contract by leasing an Aspose.Words
 * Document from the cache layer and rendering or saving it. Most operations get a lease through
 * GetRenderingObject, run the Aspose work inside TimeLimitJob with a limit from settings, and
 * release the lease when their using block ends. Callers pass 1-based page numbers, which are
 * turned into Aspose's 0-based page indexes before each render or save. Raster pages are drawn
 * straight onto a white bitmap. A separate path records pages as EMF+ bytes, caches them and
 * replays them through the GDI enhanced-metafile functions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using Aspose.Words;
using Aspose.Words.Saving;
using FPSBase;
using FPSBase.Classes;
using FPSBase.Classes.Conversion;
using FPSBase.Classes.RenderCaching;
using static FPSBase.CommonObjects;
using FPSBase.Interfaces;
using Taldetix.FPSCore.Classes.RenderCaching;
using Taldetix.FPSCore.Classes.Conversion.ChangeFinding;

namespace Taldetix.FPSCore.Classes.Conversion
{
    public class DOCXProcessor : DocProcessorBase
    {

        public DOCXProcessor(RenderSourceRequest provider,
            IStreamContentCache cache,
            IExceptionReporting exceptionReporting,
            ISettings settings)
            : base(provider, cache, exceptionReporting, settings)
        {

            
        }

        /// <summary>
        /// Lowercase extensions without a leading dot; IsHandledType and GetSupportedExtensions
        /// both read this table.
        /// </summary>
        private static readonly string[] handledExtensions = new[] { "doc", "dot", "docx", "docm", "dotx", "dotm", "rtf", "txt", "text", "odt", "htm", "html", "mht", "mhtml" };
        public static bool IsHandledType(string extension)
        {
            // Lowercases the input and trims dots from both ends, so ".DOCX" and "docx." both
            // match the "docx" entry.
            return handledExtensions.Contains(extension.ToLowerInvariant().Trim(new[] { '.' }));
        }

        /// <summary>
        /// Builds an enhanced-metafile handle from raw EMF bytes; CreateMetafileFromStream hands
        /// the handle to a Metafile.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern IntPtr SetEnhMetaFileBits(uint cbBuffer, byte[] lpData);

        /// <summary>
        /// Called with a zero size and a null buffer, this returns the byte count needed;
        /// SaveMetafile then calls it again to fill the buffer.
        /// </summary>
        [DllImport("gdi32")]
        public static extern int GetEnhMetaFileBits(IntPtr hemf, int cbBuffer, byte[] lpbBuffer);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteEnhMetaFile(IntPtr hemf);

        public override IEnumerable<string> GetSupportedExtensions()
        {
            return handledExtensions;
        }

        public override DocumentPageInfo GetPageInfo()
        {
            // The page count and the per-page ratios come from two separate leases and
            // time-limited calls.
            var pageCount = GetPageNumberFromDOCX(_request);
            int height;
            // Asks for pages 1 through pageCount, so every page gets a ratio.
            var pageRatios = GetPageRatiosFromDOCX(_request, 1, pageCount, out height);
            return new DocumentPageInfo
            {
	            TotalPages = pageCount,
                PageRatios = pageRatios
            };
        }

        public override Image GetImage(IImagePageRenderParams pageParams)
        {
            return ExtractImageFromDOCX(_request, pageParams);
        }

        public override Stream GetHtml(int pageNum)
        {
            using (var docLease = GetRenderingObject(_request))
            {
                // The Save runs inside the render time limit while the lease keeps the Document in
                // use.
                var data = TimeLimitJob.ExecuteWithTimeLimit<MemoryStream, Document>(_settings.AsposeRenderTimeLimit, docLease, () =>
                {
                    var document = docLease.Target;
                    var ms = new MemoryStream();
                    // Embedding CSS, fonts, images and SVG puts the whole page into one stream
                    // with no side files; PageIndex is 0-based, so pageNum 1 saves index 0.
                    HtmlFixedSaveOptions hso = new HtmlFixedSaveOptions()
                    {
                        ExportEmbeddedCss = true,
                        ExportEmbeddedFonts = true,
                        ExportEmbeddedImages = true,
                        ExportEmbeddedSvg = true,
                        PageCount = 1,
                        PageIndex = pageNum - 1
                    };
                    document.Save(ms, hso);
                    return ms;
                });
                return data;
            }
        }

        public override Stream GetPdf(int pageNum)
        {
            using (var docLease = GetRenderingObject(_request))
            {
                var data = TimeLimitJob.ExecuteWithTimeLimit<MemoryStream, Document>(_settings.AsposeRenderTimeLimit, docLease, () =>
                {
                    var document = docLease.Target;
                    var ms = new MemoryStream();
                    PdfSaveOptions pso = new PdfSaveOptions
                    {
                        PageCount = 1,
                        PageIndex = pageNum - 1
                    };
                    document.Save(ms, pso);
                    // Rewinds the stream so the caller reads the PDF from its first byte rather
                    // than from where Save stopped.
                    ms.Position = 0;
                    return ms;
                });
                return data;
            }
        }

        /// <summary>
        /// Converts the file to another file type.
        /// </summary>
        /// <param name="fileType">Extension of the file to convert to.</param>
        /// <param name="configureSaveOptions"></param>
        /// <returns>
        /// Stream containing converted file stream.
        /// </returns>
        public override Stream ConvertFormat(string fileType, Action<object> configureSaveOptions)
        {
            // An Action<object> can be passed where an Action<SaveOptions> is expected because
            // delegate parameters are contravariant.
            return ConvertToFileTypeFromDOCX(_request, fileType, configureSaveOptions);
        }

        public override Stream GetSvg(int pageNum)
        {
            return AsposeSvgHelper.ExtractSvgFromDOCX(_request,_exceptionReporting,_settings, pageNum);
        }

        public override Stream AppendContent(Dictionary<string, object> content)
        {
            throw new OperationNotImplementedException("Cannot append content to DOCX files");
        }

        /// <summary>
        /// Collects the ranges found by ChangeLocationFinder.Execute, then appends text-search hits
        /// to the same Changes list when searchInfos is supplied.
        /// </summary>
        public ChangeRanges GetChangeLocations(List<SearchInfo> searchInfos = null)
        {
            using (var docLease = GetRenderingObject(_request))
            {
                var doc = docLease.Target;
                var finder = new ChangeLocationFinder(doc);
                var changeRangeGroup = finder.Execute();
                if (searchInfos != null)
                {
                    changeRangeGroup.Changes.AddRange(finder.FindText(searchInfos));
                }
                return changeRangeGroup;
            }
        }


        /// <summary>
        /// Each access returns a new DummyCache when render caching is switched off in settings;
        /// otherwise it returns the cache given to the constructor.
        /// </summary>
        IContentCache<Stream> RenderCache
        {
            get
            {
                if (!CacheUtils.UseCache(_settings, CachePurpose.Render))
                {
                    IStreamContentCache cache = new DummyCache();
                    return cache;
                }
                else
                {
                    return _cache;
                }
            }
        }

        
        /// <summary>
        /// Renders one page straight onto a bitmap, with no caching of the result.
        /// </summary>
        private Image ExtractImageFromDOCX(RenderSourceRequest request, IImagePageRenderParams pageParams)
        {
            using (var docLease = GetRenderingObject(request))
            {
                var data = TimeLimitJob.ExecuteWithTimeLimit<Bitmap, Document>(_settings.AsposeRenderTimeLimit, docLease, () =>
                {
                    float x_resolution = 96;
                    var document = docLease.Target;
                    var profile = document.GetPageInfo(pageParams.PageNumber - 1);
                    // The page size is measured at scale 1 and 96 DPI, so a page 8.5 inches wide
                    // measures 816 pixels.
                    var size = profile.GetSizeInPixels(1, x_resolution);
                    var newSize = GetSize(pageParams.Fixing, pageParams.MaxSize, size.Width, size.Height);
                    // Only the widths set the scale: if GetSize returns a width of 408 for an
                    // 816-pixel page, the factor is 0.5 and Aspose draws the page at half size.
                    var resizeFactor = (float)newSize.Width / (float)size.Width;
                    var preview = new Bitmap(newSize.Width, newSize.Height, PixelFormat.Format32bppArgb);
                    using (var g = Graphics.FromImage(preview))
                    {
                        // A new 32bpp ARGB bitmap starts fully transparent, so it is filled with
                        // white before the page is drawn over it.
                        g.Clear(Color.White);
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        document.RenderToScale(pageParams.PageNumber - 1, g, 0, 0, resizeFactor);
                    }
                    return preview;
                });
                return data;
            }
        }

        /// <summary>
        /// The lease returned here must be disposed by the caller, which every caller here does
        /// with using.
        /// </summary>
        private Lease<Document> GetRenderingObject(RenderSourceRequest request)
        {
            return CacheLayer.GetRenderingObject<Document>(request, _exceptionReporting, _settings);
        }


        /// <summary>
        /// Looks up the page's EMF bytes under the key "&lt;CacheKey&gt;-&lt;page&gt;.emf" and
        /// blocks on the result; CreateMetafileStream is the factory passed for that key.
        /// </summary>
        private Image ExtractImageFromDOCXViaMetafile(RenderSourceRequest request, IImagePageRenderParams pageParams)
        {
            var fileCacheKey = request.CacheKey + "-" + pageParams.PageNumber + ".emf";
            var file = RenderCache.GetItem(CachePurpose.Render, fileCacheKey, () =>
            {
                return CreateMetafileStream(fileCacheKey, request, pageParams);
            }, false).Result;

            var mfile = CreateMetafileFromStream(file);
            // The output bitmap is sized by fitting a fixed 10 by 15 proportion, and the metafile
            // is stretched over the whole of it.
            Size sz = new Size(10, 15);
            var newSize = GetSize(pageParams.Fixing, pageParams.MaxSize, sz.Width, sz.Height);
            var resizeFactor = (float)newSize.Width / (float)sz.Width;
            var preview = new Bitmap((int)(sz.Width * resizeFactor), (int)(sz.Height * resizeFactor), PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(preview))
            {
                g.Clear(Color.White);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                g.DrawImage(mfile, new Rectangle(0, 0, preview.Width, preview.Height));
            }
            return preview;
        }

        private static Metafile CreateMetafileFromStream(Stream metafilecontents)
        {
            Byte[] buffer = ReadStream(metafilecontents);
            // buffer holds raw bits of an EMF image
            IntPtr hEmf = SetEnhMetaFileBits((uint)buffer.Length, buffer);
            // Passing true gives the Metafile ownership of the handle, so the handle is deleted
            // when the Metafile is disposed.
            return new Metafile(hEmf, true);
        }

        private static byte[] ReadStream(Stream metafilecontents)
        {

            // ToArray copies a MemoryStream's whole contents whatever its Position; any other
            // stream must be seekable, since it is rewound to 0 before the copy.
            if (metafilecontents is MemoryStream)
                return (metafilecontents as MemoryStream).ToArray();

            MemoryStream ms = new MemoryStream();
            metafilecontents.Position = 0;
            metafilecontents.CopyTo(ms);
            return ms.ToArray();
        }

        /// <summary>
        /// Uses the same page sizing as ExtractImageFromDOCX but records the drawing into an EMF+
        /// metafile and returns its bytes as a stream.
        /// </summary>
        private Stream CreateMetafileStream(string fileCacheKey, RenderSourceRequest request, IImagePageRenderParams pageParams)
        {
            using (var docLease = GetRenderingObject(request))
            {
                var data = TimeLimitJob.ExecuteWithTimeLimit<Stream, Document>(_settings.AsposeRenderTimeLimit, docLease, () =>
                {
                    float x_resolution = 96;
                    var document = docLease.Target;
                    var profile = document.GetPageInfo(pageParams.PageNumber - 1);
                    var size = profile.GetSizeInPixels(1, x_resolution);
                    var newSize = GetSize(pageParams.Fixing, pageParams.MaxSize, size.Width, size.Height);
                    var resizeFactor = (float)newSize.Width / (float)size.Width;
                    var preview = CreateMetafile(newSize);
                    using (var g = Graphics.FromImage(preview))
                    {
                        g.Clear(Color.White);
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        document.RenderToScale(pageParams.PageNumber - 1, g, 0, 0, resizeFactor);
                    }
                    return SaveMetafile(preview);
                });
                return data;
            }
        }

        private static Stream SaveMetafile(Metafile mf)
        {
            IntPtr hMetafile = mf.GetHenhmetafile();
            try
            {
                // First call with a zero size and a null buffer returns the required length; the
                // second call copies that many bytes into the buffer.
                int length = GetEnhMetaFileBits(hMetafile, 0, null);
                Byte[] buffer = new Byte[length];
                int dataSize = GetEnhMetaFileBits(hMetafile, length, buffer);
                // A result of zero or less means the copy failed, so an exception is thrown
                // instead of returning an empty stream.
                if(dataSize <= 0)
                    throw new SystemException("DoTheTrick.GetEnhMetaFileBits");

                return new MemoryStream(buffer);
            }
            finally
            {
                // The handle is deleted in finally, whether the copy succeeds or throws.
                DeleteEnhMetaFile(hMetafile);
            }
            
        }

        public static Metafile CreateMetafile(Size sz)
        {
            Graphics g = null;
            var stream = new MemoryStream();
            // A Graphics for the screen (window handle zero) supplies the reference device context
            // the Metafile constructor needs; the context is released before the Graphics is
            // disposed.
            using (g = Graphics.FromHwndInternal(IntPtr.Zero))
            {
                IntPtr hdc = g.GetHdc();
                var rectMetaFile = new RectangleF(new Point(0, 0), sz);
                // The bounds are given in pixels and only EMF+ records are written. The
                // metafile records into the MemoryStream, which is left open for recording.
                var metafile = new Metafile(stream, hdc, rectMetaFile,MetafileFrameUnit.Pixel,EmfType.EmfPlusOnly);
                g.ReleaseHdc();
                return metafile;
            }
        }

        public List<page_ratio> GetPageRatiosFromDOCX(RenderSourceRequest request, int fromPage, int toPage, out int totalPages)
        {
            var ratios = new List<page_ratio>();

            var docLease = GetRenderingObject(request);
            using (docLease)
            {

                var countTuple = TimeLimitJob.ExecuteWithTimeLimit<Tuple<int, List<page_ratio>>, Document>(_settings.AsposeInfoTimeLimit, docLease, () =>
                {
                    var doc = docLease.Target;
                    int pageCount = doc.PageCount;
                    // Only the upper bound is clamped: asking for pages 1 to 50 of a 12-page
                    // document reads pages 1 to 12, and a fromPage past the end gives an empty
                    // list.
                    var toPageNumber = toPage > pageCount ? pageCount : toPage;
                    for (int page = fromPage; page <= toPageNumber; page++)
                    {
                        var profile = doc.GetPageInfo(page - 1);
                        // Width over height in points: a Letter page of 612 by 792 points gives
                        // about 0.7727.
                        var ratio = Convert.ToDecimal((float)profile.WidthInPoints / (float)profile.HeightInPoints);
                        ratios.Add(new page_ratio
                        {
                            page = page,
                            ratio = ratio
                        });
                    }
                    // The count and the ratio list leave the time-limited lambda together in one
                    // tuple, which is unpacked into the out parameter and the return value.
                    return Tuple.Create(pageCount, ratios);
                });

                totalPages = countTuple.Item1;
                return countTuple.Item2;
            }

        }

        public int GetPageNumberFromDOCX(RenderSourceRequest request)
        {
            using (var docLease = GetRenderingObject(request))
            {
                var doc = docLease.Target;
                // Reading PageCount can make Aspose lay out the document, so the read is bounded
                // by the info time limit.
                var pageCount = TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeInfoTimeLimit, docLease, () =>
                {
                    return doc.PageCount;
                });
                return pageCount;
            }

        }

        public Stream ConvertToFileTypeFromDOCX(RenderSourceRequest request, string fileType, Action<SaveOptions> configureSaveOptions)
        {
            // When the target type equals the stored extension, the original content is returned
            // without opening the document; the comparison is case-sensitive.
            if (request.FileProvider.Extension == fileType)
            {
               return request.FileProvider.GetContentDirect();
            }

            using (var docLease = GetRenderingObject(request))
            {
                var data = TimeLimitJob.ExecuteWithTimeLimit<MemoryStream, Document>(_settings.AsposeConvertTimeLimit, docLease, () =>
                {
                    var doc = docLease.Target;
                    var ms = new MemoryStream();
                    // An unsupported fileType throws here, before any save is attempted.
                    var saveOptions = GetSaveOptions(fileType);
                    configureSaveOptions?.Invoke(saveOptions);
                    if (saveOptions is FixedPageSaveOptions)
                    {
                        var fpsSaveOptions = (FixedPageSaveOptions)saveOptions;
                        // The page count is clamped first, while PageIndex still has its requested
                        // value: a 10-page document with index 8 and count 5 becomes count 2,
                        // index 8.
                        fpsSaveOptions.PageCount = Math.Min(fpsSaveOptions.PageCount, doc.PageCount - fpsSaveOptions.PageIndex);
                        fpsSaveOptions.PageIndex = Math.Min(fpsSaveOptions.PageIndex, doc.PageCount);
                    }

                    doc.Save(ms, saveOptions);
                    return ms;
                });
                return data;
            }
        }

        public SaveOptions GetSaveOptions(string fileType)
        {
            // Matching ignores case; "html" produces fixed-layout HTML options, the same kind
            // GetHtml uses.
            switch (fileType.ToLower())
            {
                case "xps":
                    return new XpsSaveOptions();
                case "txt":
                    return new TxtSaveOptions();
                case "html":
                    return new HtmlFixedSaveOptions();
                case "svg":
                    return new SvgSaveOptions();
                case "pdf":
                    return new PdfSaveOptions();
                default:
                    throw new NotImplementedException($"Converting to {fileType} is not implemented");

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
                case "text/html":
                    return 9;
                case "image/svg+xml":
                    return 6;
                default:
                    // Any mime type not listed gets -1.
                    return -1;
            }
        }

        public override int GetRatingForOutputFormatWholeDocument(string mimeType)
        {
            switch (mimeType)
            {
                case "application/pdf":
                    return 5;
                case "text/plain":
                    return 1;
                default:
                    // Any mime type other than PDF or plain text gets -1.
                    return -1;
            }
        }
    }

}
