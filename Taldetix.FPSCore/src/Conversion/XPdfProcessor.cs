/*
 * Serves PDF files mainly by running command-line tools found under GetAppPath against a temporary
 * copy of the source: pdfinfo for page sizes and rotation, pdftoppm then pnmtojpeg for page
 * images, pdftotext for plain text and pdf2htmlex for one-page HTML. Each tool call maps failures
 * the same way, turning password and copy-protection messages into forbidden responses and
 * anything else into ConversionFailedException. GetImage depends on GetPageInfo, through a page
 * info cache, to pick its resolution. Single-page PDF extraction uses Aspose.Pdf through a cached
 * wrapper, and appending content is handed to XPSProcessor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Pdf;
using Aspose.Pdf.Devices;
using Aspose.Pdf.Text;
using FPSBase;
using FPSBase.Classes;
using FPSBase.Classes.Conversion;
using FPSBase.Classes.RenderCaching;
using static FPSBase.CommonObjects;
using FPSBase.Interfaces;
using Taldetix.FPSCore.Classes.RenderCaching;
using File = System.IO.File;
using Image = System.Drawing.Image;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace Taldetix.FPSCore.Classes.Conversion
{
    public class XPdfProcessor : DocProcessorBase
    {
        public XPdfProcessor(RenderSourceRequest provider, IStreamContentCache cache, IExceptionReporting exceptionReporting, ISettings settings) : base(provider, cache, exceptionReporting, settings)
        {
        }

        public static bool IsHandledType(string extension) => (extension.ToLowerInvariant().Trim('.') == "pdf");

        public override IEnumerable<string> GetSupportedExtensions()
        {
            yield return ("pdf");
        }

        public override DocumentPageInfo GetPageInfo()
        {
            // The content is written to a read-only temp file named with the deck id, because the
            // tool takes a file path rather than a stream.
            using (var sourceFile = new ReadOnlyTempFile(_settings.TempPath, "xpdf_info_" + _request.DeckId, _request.FileProvider.GetContent()))
            {
                var result = new DocumentPageInfo();
                result.PageRatios = new List<page_ratio>();

                // Example output:
                // Page    1 size: 595 x 841 pts (rotated 0 degrees)

                using (var proc = new ProcessRunner
                {
                    Command = Path.Combine(GetAppPath(), "pdfinfo.exe"),
                    Arguments = string.Format("\"{1}\" -f 1 -l {0}", 9999999, sourceFile.FilePath)
                })
                    try
                    {
                        // The range -f 1 -l 9999999 makes pdfinfo print a size line and a rot line
                        // for each page in the file; the run is bounded by XpdfPageInfoTimeOut.
                        proc.Execute(_settings.XpdfPageInfoTimeOut);
                        foreach (var line in proc.StandardOutput.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (line.Contains("size:") && line.StartsWith("Page"))
                            {
                                // For "Page    1 size: 595 x 841 pts" (poppler pads with more
                                // spaces), the captured value splits into "1","size:","595","x","841",
                                // so indexes 0, 2 and 4 hold page, width and height.
                                var dimensions = MatchRegex(@"^Page\s+(?<value>.*?)$", line).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                var pageNumber = int.Parse(dimensions[0]);
                                // Width and height are parsed with the invariant culture, so a
                                // value like "595.28" reads the same under any server locale;
                                // width is kept in points for the dpi step in GetScaleOptions.
                                var width = double.Parse(dimensions[2], CultureInfo.InvariantCulture);
                                var height = double.Parse(dimensions[4], CultureInfo.InvariantCulture);
                                result.PageRatios.Add(new page_ratio
                                {
                                    page = pageNumber,
                                    width = (decimal)(width),
                                    ratio = (decimal)(width / height)
                                });
                            }
                            if (line.Contains("rot:") && line.StartsWith("Page"))
                            {
                                // For a line such as "Page    1 rot:  90", the captured value
                                // splits on spaces and tabs into "1", "rot:", "90", so index 2
                                // holds the angle.
                                var rotation = double.Parse(MatchRegex(@"^Page\s+(?<value>.*?)$", line).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[2]);
                                if (rotation == 90 || rotation == 270)
                                {
                                    // The rotation is applied to the most recently added entry, so
                                    // this relies on each page's size line coming before its rot
                                    // line.
                                    var entry = result.PageRatios.Last();
                                    // A quarter turn swaps width and height: for 595 x 842 the
                                    // ratio 0.707 becomes about 1.415, and the width 595 times
                                    // that gives about 842, the unrotated height.
                                    entry.ratio = decimal.One / entry.ratio;
                                    entry.width = entry.width * entry.ratio;
                                }
                            }
                        }
                    }
                    catch (ExternalCommandFailedException ex)
                    {
                        // The failure message is checked in this order: a password problem gives a
                        // plain forbidden response, a copy restriction gives a forbidden response
                        // with its own message, and anything else is wrapped as a conversion
                        // failure.
                        if (ex.Message.Contains("Incorrect password"))
                            throw _exceptionReporting.CreateForbiddenHttpResponseException();
                        if (ex.Message.Contains("Copying of text"))
                            throw _exceptionReporting.CreateForbiddenHttpResponseException("Document is protected against text extraction");
                        throw new ConversionFailedException("Could not calculate PDF page information", ex);
                    }
                // The page total is the number of size lines parsed, not a separate figure from
                // the tool.
                result.TotalPages = result.PageRatios.Count;
                return result;
            }
        }

        private string MatchRegex(string regex, string text)
        {
            // Returns the "value" group of the first match once carriage returns are stripped, or
            // null when nothing matches; with Multiline the anchors apply per line, and the
            // trailing $ makes the lazy capture run to the end of the line.
            var re = new Regex(regex, RegexOptions.Multiline);
            foreach (var match in re.Matches(text.Replace("\r", ""))) return ((Match)match).Groups["value"].Captures[0].Value;
            return null;
        }

        public override Image GetImage(IImagePageRenderParams pageParams)
        {
            // Scale options are worked out first, which may run GetPageInfo through the cache
            // before any temp files are created here.
            var scaleOptions = GetScaleOptions(pageParams);
            using (var sourceFile = new ReadOnlyTempFile(_settings.TempPath, "xpdf_image_" + _request.DeckId, _request.FileProvider.GetContent()))
            using (var outputFolder = new TempFolder(_settings.TempPath, "xpdf_image_" + _request.DeckId))
            {
                // Both -f and -l name the one requested page, and the last argument is the output
                // prefix, so pdftoppm writes a single PPM file starting with "pageimage" into the
                // temp folder.
                var arguments = $"\"{sourceFile.FilePath}\" -f {pageParams.PageNumber} -l {pageParams.PageNumber} {scaleOptions} \"{Path.Combine(outputFolder.FolderPath, "pageimage")}\"";
                using (var proc = new ProcessRunner { Arguments = arguments, Command = Path.Combine(GetAppPath(), "pdftoppm.exe") })
                    try
                    {
                        proc.Execute(_settings.XpdfConvertTimeOut);
                        // xpdf's pdftoppm pads the page number to six digits (pageimage-000012.ppm),
                        // poppler's to the digits of the page count (pageimage-12.ppm); the folder
                        // holds only the one page.
                        var pageFilePath = System.IO.Directory.GetFiles(outputFolder.FolderPath, "pageimage-*.ppm").Single();
                        // pnmtojpeg converts that PPM at quality 97 and writes the JPEG to
                        // standard output, whose raw bytes become the Bitmap; the memory stream is
                        // not disposed, as a Bitmap built from a stream needs it for as long as
                        // the image lives.
                        using (var proc2 = new ProcessRunner { Arguments = $"--quality 97 \"{pageFilePath}\"", Command = Path.Combine(GetAppPath(), "pnmtojpeg.exe") })
                        {
                            proc2.Execute(_settings.XpdfConvertTimeOut);
                            return new Bitmap(new MemoryStream(proc2.RawStandardOut));
                        }
                    }
                    catch (ExternalCommandFailedException ex)
                    {
                        if (ex.Message.Contains("Incorrect password"))
                            throw _exceptionReporting.CreateForbiddenHttpResponseException();
                        if (ex.Message.Contains("Copying of text"))
                            throw _exceptionReporting.CreateForbiddenHttpResponseException("Document is protected against text extraction");
                        throw new ConversionFailedException("Could not process PDF file to image", ex);
                    }
            }
        }

        string GetScaleOptions(IImagePageRenderParams pageParams)
        {
            // Page sizes come from the cached GetPageInfo result under the request's cache key,
            // blocking on Result; First throws if the requested page number has no entry.
            var pageRatio = new PageInfoCache(_cache).GetItem(CachePurpose.Preparation, _request.CacheKey, GetPageInfo, false, true).Result.PageRatios.First(x => x.page == pageParams.PageNumber);

            var size = GetSize(pageParams.Fixing, pageParams.MaxSize, (float)pageRatio.ratio, 1f);
            // The -r option is pixels per inch and a PDF point is 1/72 inch, so dpi = 72 × target
            // pixel width ÷ page width in points; a 595-point page wanted at 1190 pixels gives
            // 144. The value is rounded to one decimal and then truncated by the int cast, so
            // 143.96 gives 144 but 143.94 gives 143.
            var dpi = (int)Math.Round((decimal)(72 * size.Width) / pageRatio.width, 1);
            return $"-r {dpi}";
        }

        public override Stream ConvertFormat(string toType, Action<object> configureSaveOptions)
        {
            if (toType == "pdf")
            {
                // The source is already PDF, so the provider's stream is returned as is.
                return _request.FileProvider.GetContent();
            }
            if (toType == "txt")
            {
                return PdfToText();
            }
            throw new ConversionNotImplementedException("Cannot convert PDF to " + toType);
        }

        private Stream PdfToText()
        {
            using (var sourceFile = new ReadOnlyTempFile(_settings.TempPath, "xpdf_info_" + _request.DeckId, _request.FileProvider.GetContent()))
            using (var proc = new ProcessRunner { Command = Path.Combine(GetAppPath(), "pdftotext.exe"), Arguments = $"\"{sourceFile.FilePath}\" -enc UTF-8 -eol unix -" })
            {
                try
                {
                    // pdftotext writes UTF-8 with Unix line endings to standard output (the
                    // trailing "-"), and that text is encoded back to UTF-8 bytes for the returned
                    // stream.
                    proc.Execute(_settings.XpdfConvertTimeOut);
                    return new MemoryStream(Encoding.UTF8.GetBytes(proc.StandardOutput));
                }
                catch (ExternalCommandFailedException ex)
                {
                    if (ex.Message.Contains("Incorrect password"))
                        throw _exceptionReporting.CreateForbiddenHttpResponseException();
                    if (ex.Message.Contains("Copying of text"))
                        throw _exceptionReporting.CreateForbiddenHttpResponseException("Document is protected against text extraction");
                    throw new ConversionFailedException("Could not process PDF file to text", ex);
                }
            }
        }

        public override Stream GetHtml(int pageNum)
        {
            using (var sourceFile = new ReadOnlyTempFile(_settings.TempPath, "xpdf_html_" + _request.DeckId, _request.FileProvider.GetContent()))
            using (var tempFolder = new TempFolder(_settings.TempPath, "xpdf_html_" + _request.DeckId))
            {
                // pdf2htmlex gets a one-page range, JPEG backgrounds, the temp folder as
                // destination and this file name, so the HTML path is known before the run.
                var baseName = $"pagehtml_{pageNum}.html";
                var folderPath = tempFolder.FolderPath;
                var filePath = Path.Combine(folderPath, baseName);
                var arguments = $" -f {pageNum} -l {pageNum} --bg-format jpg --dest-dir \"{folderPath}\" --tmp-dir \"{_settings.TempPath}\" \"{sourceFile.FilePath}\" {baseName}";
                using (var proc = new ProcessRunner { Arguments = arguments, Command = Path.Combine(GetAppPath(), "pdf2htmlex.exe") })
                    try
                    {
                        proc.Execute(_settings.XpdfConvertTimeOut);
                        // The HTML is read fully into memory inside the using blocks, so the
                        // returned stream holds its own copy of the bytes.
                        return new MemoryStream(File.ReadAllBytes(filePath));
                    }
                    catch (ExternalCommandFailedException ex)
                    {
                        if (ex.Message.Contains("Incorrect password"))
                            throw _exceptionReporting.CreateForbiddenHttpResponseException();
                        if (ex.Message.Contains("Copying of text"))
                            throw _exceptionReporting.CreateForbiddenHttpResponseException("Document is protected against text extraction");
                        throw new ConversionFailedException("Could not process PDF file to HTML", ex);
                    }
            }
        }

        public override Stream GetPdf(int pageNum)
        {
            using (var doc = CacheLayer.GetRenderingObject<AsposePdfWrapper>(_request, _exceptionReporting, _settings))
            {
                // Pages are 1-based in Aspose.Pdf; the page from the cached document is added to a
                // new Document, which is saved on its own.
                var page = doc.Target.Doc.Pages[pageNum];
                var mStream = new MemoryStream();
                using (var d = new Document())
                {
                    d.Pages.Add(page);
                    d.Save(mStream);
                }
                return mStream;
            }
        }

        public override Stream GetSvg(int pageNum)
        {
            throw new ConversionNotImplementedException("Cannot convert PDF to SVG");
        }

        public override Stream AppendContent(Dictionary<string, object> content)
        {
            // A new XPSProcessor sharing this request, cache, reporting and settings adds the
            // key-value page and returns the whole document.
            return new XPSProcessor(_request, _cache, _exceptionReporting, _settings).AppendContent(content);
        }

        /// <summary>
        /// Holds an Aspose Document built over its own in-memory copy of the source stream, so
        /// later reads do not touch the source stream.
        /// </summary>
        class AsposePdfWrapper
        {
            private readonly Document _doc;

            public AsposePdfWrapper(Stream strSource)
            {
                var strTarget = new MemoryStream();
                strSource.CopyTo(strTarget);
                // Rewinds the copy so Document reads it from the first byte.
                strTarget.Position = 0;

                _doc = new Document(strTarget);
            }

            public Document Doc => _doc;
        }

        /// <summary>
        /// For single pages, PDF ranks above HTML, which ranks above PNG and JPEG; SVG gets -1, in
        /// line with GetSvg, which always throws.
        /// </summary>
        public override int GetRatingForOutputFormatSinglePages(string mimeType)
        {
            switch (mimeType)
            {
                case "application/pdf":
                    return 9;
                case "image/png":
                case "image/jpeg":
                    return 7;
                case "text/html":
                    return 8;
                case "image/svg+xml":
                    return -1;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// For whole documents only PDF, which is passed through from the source, and plain text,
        /// produced by pdftotext, get a rating; every other type gets -1.
        /// </summary>
        public override int GetRatingForOutputFormatWholeDocument(string mimeType)
        {
            switch (mimeType)
            {
                case "application/pdf":
                    return 9;
                case "text/plain":
                    return 1;
                default:
                    return -1;
            }
        }

        public override bool QueueBackgroundPages => false;
    }
}
