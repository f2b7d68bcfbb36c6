/*
 * Renders spreadsheet formats through Aspose.Cells, treating each worksheet as one page: page N is
 * Worksheets[N - 1], rendered with OnePagePerSheet. Each operation leases a cached Workbook from
 * CacheLayer, loaded with CSV or ODS load options when the extension calls for them. The Aspose
 * work runs under one of the info, render or convert time limits in settings. Single pages come
 * out as images, SVG through AsposeSvgHelper, HTML or PDF. Whole documents convert to PDF, XPS or
 * CSV text. For a one-sheet PDF the other sheets are hidden during the save and their visibility
 * is put back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using FPSBase;
using FPSBase.Classes;
using FPSBase.Classes.Conversion;
using FPSBase.Classes.RenderCaching;
using static FPSBase.CommonObjects;
using FPSBase.Interfaces;

namespace Taldetix.FPSCore.Classes.Conversion
{
    public class XLSXProcessor : DocProcessorBase
    {
        /// <summary>
        /// Compared with extensions that are lower-cased and have their dots trimmed. "xml" is
        /// listed, so XML files also route here.
        /// </summary>
        private static readonly string[] handledExtensions = new[]
        {
            "xls", "xlt", "xml", "xlsx", "xlsb", "xlsm", "xltm", "xltx", "ods", "csv"
        };

        public XLSXProcessor(RenderSourceRequest provider, IStreamContentCache cache,  IExceptionReporting exceptionReporting, ISettings settings)
            : base(provider, cache, exceptionReporting, settings)
        {
        }

        public static bool IsHandledType(string extension)
        {
            return handledExtensions.Contains(extension.ToLowerInvariant().Trim('.'));
        }

        public override IEnumerable<string> GetSupportedExtensions()
        {
            return handledExtensions;
        }

        public override DocumentPageInfo GetPageInfo()
        {
            int totalPages;
            // The workbook is leased twice, once for the count and once for the ratios. The count
            // returned through totalPages is dropped because xlsxPageNum already holds it.
            int xlsxPageNum = GetPageNumberFromXLSX(_request);
            var etInfo = new DocumentPageInfo
            {
                TotalPages = xlsxPageNum,
                PageRatios = GetPageRatiosFromXLSX(_request, 1, xlsxPageNum, out totalPages)
            };
            return etInfo;
        }

        public override Image GetImage(IImagePageRenderParams pageParams)
        {
            return ExtractImageFromXLSX(_request, pageParams);
        }

        public override Stream ConvertFormat(string fileType, Action<object> configureSaveOptions)
        {
            // configureSaveOptions is ignored; fileType alone chooses the output format.
            return ConvertToFileTypeFromXLSX(_request, fileType);
        }

        public override Stream GetSvg(int pageNum)
        {
            return AsposeSvgHelper.ExtractSvgFromXLSX(_request, _exceptionReporting, _settings, pageNum);
        }

        public override Stream GetPdf(int pageNum)
        {
            using (var wbLease = GetRenderingObject(_request))
            {
                return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeRenderTimeLimit, wbLease, () =>
                {
                    //http://www.aspose.com/community/forums/thread/379391/aspose-cells-plot-the-sheet-to-an-empty-graphics-object-with-no-data/
                    var pdfStream = new MemoryStream();
                    var wb = wbLease.Target;
                    // pageNum is 1-based, so page 3 is Worksheets[2]. Making the sheet active
                    // points the export at it.
                    var sheet = wb.Worksheets[pageNum - 1];
                    wb.Worksheets.ActiveSheetIndex = sheet.Index;
                    // Records each sheet's visibility before it changes so that finally can
                    // restore it.
                    var worksheetVisibility = new Dictionary<Worksheet, bool>();
                    worksheetVisibility[sheet] = sheet.IsVisible;
                    sheet.IsVisible = true;
                    try
                    {
                        // Hides every other sheet so that the PDF save holds only this one.
                        foreach (var asheet in wb.Worksheets.Where(asheet => !ReferenceEquals(sheet, asheet)))
                        {
                            worksheetVisibility[asheet] = asheet.IsVisible;
                            asheet.IsVisible = false;
                        }
                        //we need to ensure that it is visible as that is the way Aspose does it from the desktop.
                        //This change is to see if it eliminates the odd overlaying that does occasionally happen.
                        sheet.IsVisible = true;
                        wb.Save(pdfStream, SaveFormat.Pdf);
                    }
                    finally
                    {
                        //restore visibility
                        foreach (var asheet in wb.Worksheets)
                        {
                            asheet.IsVisible = true;
                        }

                        foreach (var sheetToOriginalVisibility in worksheetVisibility)
                        {
                            sheetToOriginalVisibility.Key.IsVisible = sheetToOriginalVisibility.Value;
                        }
                    }
                    return pdfStream;
                });
            }
        }

        public override Stream AppendContent(Dictionary<string, object> content)
        {
            // Spreadsheets do not support appending; callers get OperationNotImplementedException
            // with this message.
            throw new OperationNotImplementedException("Cannot append content to XLSX files");
        }

        public Image ExtractImageFromXLSX(RenderSourceRequest request, IImagePageRenderParams pageParams)
        {
            using (var wbLease = GetRenderingObject(request))
            {
                return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeRenderTimeLimit, wbLease, () =>
                {
                    var doc = wbLease.Target;
                    const float defaultInchResolution = 96;
                    // PageNumber is 1-based, as in GetPdf.
                    var sheet = doc.Worksheets[pageParams.PageNumber - 1];
                    ImageOrPrintOptions printOptions = new ImageOrPrintOptions
                    {
                        OnePagePerSheet = true,
                        ImageFormat = ImageFormat.Png
                    };
                    // This first render at the default 96 dpi serves only to measure page 0.
                    var sheetRender = new SheetRender(sheet, printOptions);

                    //Check how many pages/images are there
                    if (sheetRender.PageCount > 0)
                    {
                        // Reached only when the sheet produced at least one page; otherwise the
                        // placeholder below is drawn.
                        var renderSize = sheetRender.GetPageSize(0);

                        //Determine how much to scale the size
                        System.Drawing.Size linkSize = DocProcessorBase.GetSize(pageParams.Fixing, 
                            pageParams.MaxSize, (float)renderSize.Width, (float)renderSize.Height);

                        //Determine Scale
                        float scale = (float) linkSize.Width/renderSize.Width;

                        //Change Print Options
                        printOptions.HorizontalResolution = (int) (defaultInchResolution*scale);
                        // Resolution is 96 dpi times target width over natural width. A page 800
                        // wide fitted to 400 gives scale 0.5 and 48 dpi both ways, which keeps the
                        // aspect ratio.
                        printOptions.VerticalResolution = printOptions.HorizontalResolution;

                        // Rebuilt with the scaled options, and page 0 is drawn from it.
                        sheetRender = new SheetRender(sheet, printOptions);
                        var image = sheetRender.ToImage(0);
                        return image;
                    }
                    // A sheet with no pages gets a white 24-bit bitmap sized by GetSize from a 150
                    // by 100 base, so it still follows the requested fixing and max size.
                    System.Drawing.Size renderSize2 = DocProcessorBase.GetSize(pageParams.Fixing, pageParams.MaxSize, 150f, 100f);
                    Bitmap result = new Bitmap(renderSize2.Width, renderSize2.Height, 
                        PixelFormat.Format24bppRgb);
                    using (Graphics graphics = Graphics.FromImage(result))
                    {
                        graphics.FillRectangle(Brushes.White, 0, 0, (float)renderSize2.Width, (float)renderSize2.Height);

                        //create a centred string message
                        using (var font = new System.Drawing.Font("Arial", ((float)(int)pageParams.MaxSize) / 60f))
                        {
                            // The font size is MaxSize as a number divided by 60, so 1200 gives
                            // 20.
                            var noneMessage = "No visible content on this sheet.";
                            var messageSize = graphics.MeasureString(noneMessage, font);
                            // The message is drawn in black from the top-left corner.
                            graphics.DrawString(noneMessage, font, Brushes.Black, 0, 0, StringFormat.GenericDefault);
                            // Returned from inside the usings: the font and the Graphics are
                            // disposed, but the bitmap is not.
                            return result;
                        }
                    }
                });
            }
        }

        private static object[] ExtraParamsFromExtension(RenderSourceRequest request)
        {
            // Only CSV and ODS get explicit LoadOptions; other extensions pass an empty array.
            var loadFormat = GetFileFormatForExension(request.FileProvider.Extension);
            if (loadFormat != null)
            {
                return new object[] { new LoadOptions(loadFormat.Value)};
            }
            return new object[0];
        }

        private static LoadFormat? GetFileFormatForExension(string extension)
        {
            // Trims dots and lower-cases, so ".CSV" maps to LoadFormat.CSV.
            switch (extension.Trim('.').ToLower())
            {
                case "csv":
                    return LoadFormat.CSV;
                case "ods":
                    return LoadFormat.Ods;
                default:
                    return null;;
            }
        }

        /// <summary>
        /// This is done here as we use it in several places.
        /// </summary>
        /// <returns>The list of page ratios; the number of sheets is returned in totalPages</returns>
        public List<FPSBase.CommonObjects.page_ratio> GetPageRatiosFromXLSX(RenderSourceRequest request, int fromPage, int toPage, out int totalPages)
        {
            var ratios = new List<FPSBase.CommonObjects.page_ratio>();
            using (var wbLease = GetRenderingObject(request))
            {
                var tagetTotalPageAndRatios =
                    TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeInfoTimeLimit, wbLease, () =>
                    {
                        var doc = wbLease.Target;
                        var sheetNum = doc.Worksheets.Count;

                        ImageOrPrintOptions printOptions = new ImageOrPrintOptions
                        {
                            OnePagePerSheet = true,
                            ImageFormat = ImageFormat.Png
                        };
                        // Clamped to the sheet count: pages 1–10 of a 4-sheet workbook yield
                        // ratios for 1–4. If fromPage is past lastPage, the list is empty.
                        var lastPage = toPage <= sheetNum ? toPage : sheetNum;
                        for (var i = (int)fromPage; i <= lastPage; i++)
                        {
                            var sheetRender = new SheetRender(doc.Worksheets[i - 1], printOptions);
                            decimal ratio = default(decimal);
                            // The ratio is width over height only when the sheet renders to
                            // exactly one page. Any other count leaves it at 0.
                            if (sheetRender.PageCount == 1)
                            {
                                var renderSize = sheetRender.GetPageSize(0);
                                // For example, 800 by 400 gives 2.
                                ratio = Convert.ToDecimal(renderSize.Width)/Convert.ToDecimal(renderSize.Height);
                            }

                            ratios.Add(new FPSBase.CommonObjects.page_ratio{page = i, ratio = ratio});
                        }
                        // Returns the sheet count and the ratios from one timed call. ratios is
                        // declared outside the lambda but filled only inside it.
                        return Tuple.Create(sheetNum, ratios);
                    });
                totalPages = tagetTotalPageAndRatios.Item1;
                return tagetTotalPageAndRatios.Item2;
            }
        }

        private Lease<Workbook> GetRenderingObject(RenderSourceRequest request)
        {
            // The extension-based load options travel with the request, so CSV and ODS files open
            // in their own formats.
            return CacheLayer.GetRenderingObject<Workbook>(request, _exceptionReporting, _settings, ExtraParamsFromExtension(request));
        }

        public int GetPageNumberFromXLSX(RenderSourceRequest request)
        {
            using (var docLease = GetRenderingObject(request))
            {
                var doc = docLease.Target;
                // The page count is the number of worksheets, whether visible or not.
                return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeInfoTimeLimit, docLease, () => doc.Worksheets.Count);
            }
        }

        public Stream ConvertToFileTypeFromXLSX(RenderSourceRequest request, string fileType)
        {
            using (var wbLease = GetRenderingObject(request))
            {
                return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeConvertTimeLimit, wbLease, () =>
                {
                    var wb = wbLease.Target;
                    var readerStream = new MemoryStream();
                    var type = fileType.ToLower();
                    switch (type)
                    {
                        // "txt" is written as CSV text.
                        case "txt":
                            wb.Save(readerStream, SaveFormat.CSV);
                            break;
                        // pdf, xps and any unknown type all end here. Only "xps" picks Xps; every
                        // other type gets Pdf.
                        case "pdf":
                        case "xps":
                        default:
                            SaveFormat saveFormat = type == "xps"
                                ? SaveFormat.Xps
                                : SaveFormat.Pdf;

                            // PdfSaveOptions carries the chosen format. OnePagePerSheet prints
                            // each sheet on one page, and IgnoreBlank skips blank pages.
                            PdfSaveOptions saveOpts = new PdfSaveOptions(saveFormat)
                            {
                                OnePagePerSheet = true,
                                PrintingPageType = PrintingPageType.IgnoreBlank
                            };
                            wb.Save(readerStream, saveOpts);
                            break;
                    }
                    return readerStream;
                });
            }
        }

        public override Stream GetHtml(int pageNum)
        {
            using (var wbLease = GetRenderingObject(_request))
            {
                return TimeLimitJob.ExecuteWithTimeLimit(_settings.AsposeRenderTimeLimit, wbLease, () =>
                {
                    Stream ms = new MemoryStream();
                    var wb = wbLease.Target;
                    var sheet = wb.Worksheets[pageNum - 1];
                    // Only the active sheet is exported, so setting ActiveSheetIndex before Save
                    // picks the page. Images are embedded as base64, so the one stream is
                    // self-contained.
                    var htmlOptions = new HtmlSaveOptions
                    {
                        ExportActiveWorksheetOnly = true,
                        ImageOptions =
                        {
                            IsCellAutoFit = true,
                            OnePagePerSheet = true
                        },
                        ExportImagesAsBase64 = true
                    };
                    wb.Worksheets.ActiveSheetIndex = sheet.Index;
                    wb.Save(ms, htmlOptions);
                    return ms;
                });
            }
        }

        public override int GetRatingForOutputFormatSinglePages(string mimeType)
        {
            // Images rank highest at 7, HTML and SVG at 6, PDF at 5, and anything else gets -1.
            switch (mimeType)
            {
                case "application/pdf":
                    return 5;
                case "image/png":
                case "image/jpeg":
                    return 7;
                case "text/html":
                    return 6;
                case "image/svg+xml":
                    return 6;
                default:
                    return -1;
            }
        }

        public override int GetRatingForOutputFormatWholeDocument(string mimeType)
        {
            // Whole-document PDF is rated 5 and plain text 1, which comes from the CSV save under
            // "txt". Everything else gets -1.
            switch (mimeType)
            {
                case "application/pdf":
                    return 5;
                case "text/plain":
                    return 1;
                default:
                    return -1;
            }
        }
    }
}
