/*
 * Serves XPS documents by loading them as Aspose.Pdf Documents with XpsLoadOptions, each call
 * taking a lease from CacheLayer.GetRenderingObject and releasing it at the end of a using block.
 * Page count and width-to-height ratios feed GetPageInfo, and single pages are rendered as PNG
 * images. The whole document can be saved out as PDF, and AppendContent adds a page of key-value
 * text; XPdfProcessor routes its own appends here too. Requests for SVG or single-page PDF always
 * throw ConversionNotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using FPSBase;
using FPSBase.Classes;
using FPSBase.Classes.Conversion;
using FPSBase.Classes.RenderCaching;
using static FPSBase.CommonObjects;
using FPSBase.Interfaces;
using Aspose.Pdf;
using Aspose.Pdf.Devices;
using Aspose.Pdf.Text;
using Image = System.Drawing.Image;

namespace Taldetix.FPSCore.Classes.Conversion
{
    [ExcludeFromCodeCoverage]
    class XPSProcessor : DocProcessorBase
    {
        public XPSProcessor(RenderSourceRequest provider, IStreamContentCache cache, IExceptionReporting exceptionReporting, ISettings settings) : base(provider, cache, exceptionReporting, settings)
        {
        }

        /// <summary>
        /// Accepts the extension in any case, with or without a leading dot, so ".XPS" and "xps"
        /// both match.
        /// </summary>
        public static bool IsHandledType(string extension) => (extension.ToLowerInvariant().Trim('.') == "xps");

        public override IEnumerable<string> GetSupportedExtensions()
        {
            yield return ("xps");
        }

        public override DocumentPageInfo GetPageInfo()
        {
            int totalPages;
            // Each of the two calls below takes its own document lease; the ratios are asked for
            // pages 1 through the count, so every page gets an entry.
            var totalPageCount = GetPageNumberFromPDF(_request);
            return new DocumentPageInfo
            {
                TotalPages = totalPageCount,
                PageRatios = GetPageRatiosFromPDF(_request, 1, totalPageCount, out totalPages)
            };
        }

        public override Image GetImage(IImagePageRenderParams pageParams)
        {
            return ExtractImageFromPDF(_request, pageParams);
        }

        public override Stream ConvertFormat(string fileType, Action<object> configureSaveOptions)
        {
            // Only "pdf" is produced: the XPS is loaded through the same cached Document and saved
            // as PDF, and any other type throws.
            if (fileType == "pdf")
            {
                using (var docLease = CacheLayer.GetRenderingObject<Document>(_request, _exceptionReporting, _settings, new XpsLoadOptions()))
                {
                    var pdfStream = new MemoryStream();
                    docLease.Target.Save(pdfStream);
                    // Rewinds so the caller reads the PDF from its first byte.
                    pdfStream.Position = 0;
                    return pdfStream;
                }
            }
            else
            {
                throw new ConversionNotImplementedException("Cannot convert PDF to " + fileType);
            }
        }

        public override Stream GetSvg(int pageNum)
        {
            throw new ConversionNotImplementedException("Cannot convert PDF to SVG");
        }

        public override Stream GetPdf(int pageNum)
        {
            throw new ConversionNotImplementedException("Cannot convert PDF to single page PDF");
        }

        public override Stream AppendContent(Dictionary<string, object> content)
        {
            // XPdfProcessor hands its PDFs on to here; they load without the XPS options.
            var loadOptions = XPdfProcessor.IsHandledType(_request.FileProvider.Extension) ? new object[0] : new object[] { new XpsLoadOptions() };
            using (var docLease = CacheLayer.GetRenderingObject<Document>(_request, _exceptionReporting, _settings, loadOptions))
            {
                // The edit and save run under the AsposeAppendTimeLimit setting, with the lease
                // handed to the job and no STA thread requested.
                return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeAppendTimeLimit, docLease, () =>
                {
                    var doc = docLease.Target;
                    // Add a new blank page
                    var page = doc.Pages.Add();
                    // Aspose.Pdf pages are 1-based, so after Add the new page sits at Count and
                    // Count-1 is the page that was last before it; the new page copies that page's
                    // width and height.
                    var prevPage = doc.Pages[doc.Pages.Count - 1];
                    page.SetPageSize(prevPage.Rect.Width, prevPage.Rect.Height);

                    // Use Aspose.Pdf.TextBuilder to add text
                    var textBuilder = new TextBuilder(page);

                    int yOffset = 20;
                    // Rows are 20 units apart, and the start is chosen so the last row lands at y
                    // = 120: with three entries startY is 160 and the rows go at 160, 140 and 120.
                    // PDF y grows upward, so the first dictionary entry is the top line, and every
                    // line starts at x = 120.
                    int startY = 100 + (yOffset * content.Count);
                    int index = 0;

                    foreach (var kvp in content)
                    {
                        var text = new TextFragment($"{kvp.Key}: {kvp.Value}");
                        text.Position = new Position(120, startY - (yOffset * index++));
                        textBuilder.AppendText(text);
                    }

                    // Save the updated document
                    var outputStream = new MemoryStream();
                    // The saved stream holds the whole document including the appended page; it is
                    // rewound below so callers read from the start.
                    doc.Save(outputStream);
                    outputStream.Position = 0;

                    return outputStream;
                }, needSTA:false);
            }
        }

        public Image ExtractImageFromPDF(RenderSourceRequest request, IImagePageRenderParams pageParams)
        {
            using (var docLease = CacheLayer.GetRenderingObject<Document>(request, _exceptionReporting, _settings, new XpsLoadOptions()))
            {
                // PageNumber is used directly as the 1-based Aspose page index.
                var pdfPage = docLease.Target.Pages[pageParams.PageNumber];
                // The page's width and height in points are rounded to whole numbers for GetSize,
                // and its result becomes the PNG's pixel size.
                var size = GetSize(pageParams.Fixing, pageParams.MaxSize, Convert.ToInt32(pdfPage.Rect.Width), Convert.ToInt32(pdfPage.Rect.Height));

                var imageDevice = new PngDevice(size.Width, size.Height);
                var imageStream = new MemoryStream();
                // Convert a particular page and save the image to stream
                imageDevice.Process(pdfPage, imageStream);
                imageStream.Position = 0;
                // The memory stream is left open because a System.Drawing image loaded from a
                // stream needs that stream for as long as the image lives.
                return Image.FromStream(imageStream);
            }
        }

        public List<page_ratio> GetPageRatiosFromPDF(RenderSourceRequest request, int fromPage, int toPage, out int totalPages)
        {
            var result = new List<page_ratio>();
            using (var docLease = CacheLayer.GetRenderingObject<Document>(request, _exceptionReporting, _settings, new XpsLoadOptions()))
            {
                var pdfDocument = docLease.Target;
                totalPages = pdfDocument.Pages.Count;
                // Clamps the end of the range to the page count, so asking for pages 1 to 9999 of
                // a 10-page file yields entries for pages 1 to 10.
                toPage = toPage > totalPages ? totalPages : toPage;
                for (var pageIndex = fromPage; pageIndex <= toPage; pageIndex++)
                {
                    var page = pdfDocument.Pages[pageIndex];
                    // Ratio is width over height as a decimal; an A4 portrait page of 595 by 842
                    // points gives about 0.707, stored with its 1-based page index.
                    var ratio = Convert.ToDecimal(page.Rect.Width) / Convert.ToDecimal(page.Rect.Height);

                    result.Add(new page_ratio { page = pageIndex, ratio = ratio });
                }
                return result;
            }
        }

        public int GetPageNumberFromPDF(RenderSourceRequest request)
        {
            using (var docLease = CacheLayer.GetRenderingObject<Document>(request, _exceptionReporting, _settings, new XpsLoadOptions()))
            {
                return docLease.Target.Pages.Count;
            }
        }
        /// <summary>
        /// Only PNG and JPEG single pages get a positive rating; PDF, plain text and any other type
        /// get -1, as does every whole-document request below.
        /// </summary>
        public override int GetRatingForOutputFormatSinglePages(string mimeType)
        {
            switch (mimeType)
            {
                case "application/pdf":
                    return -1;
                case "image/png":
                case "image/jpeg":
                    return 7;
                case "text/plain":
                    return -1;
                default:
                    return -1;
            }
        }

        public override int GetRatingForOutputFormatWholeDocument(string mimeType)
        {
            return -1;
        }
    }
}
