/*
 * Runs FileProcessor over PDF, PNG, TIFF, XLSX, PPTX, XPS and WDF sources, all built in code,
 * checking page counts, page ratios, rendered image sizes and the HTML, PDF and text outputs. Each
 * request gets a fresh FileProcessor over the same bytes and key. All of them share the test's
 * MemoryStorage through a SimpleCache, so a later request can reuse what an earlier one cached.
 * Fixture setup puts a pdf2htmlEX folder at the front of PATH. The TIFF test runs ImageMagick's
 * convert directly. The builders at the end write each input format by hand, so page sizes, texts
 * and counts are known exactly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using DocumentFormat.OpenXml.Packaging;
using FPSBase;
using FPSBase.Classes;
using FPSBase.Classes.BackgroundRendering;
using FPSBase.Classes.Conversion;
using FPSBase.Classes.RenderCaching;
using FPSBase.Interfaces;
using NUnit.Framework;
using OpenMcdf;
using Taldetix.FPSCore.Classes;
using Taldetix.FPSCore.Classes.Conversion;
using Taldetix.FPSCore.Classes.StorageProviders;
using CompareProxy.FPSSupport;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;
using S = DocumentFormat.OpenXml.Spreadsheet;

namespace TestCompareProxy
{
    /// <summary>
    /// FileProcessor over the source types other than DOCX, one converter each, behind the Aspose
    /// licence check: the host policy (AppConfigSettings) lets processing go on after the licence is refused. The
    /// external tools come from the PATH (poppler-utils, netpbm, imagemagick with PDF writing
    /// allowed, and the pdf2htmlex stand-in in stubs/pdf2htmlEX).
    /// </summary>
    [TestFixture]
    public class ConverterTests
    {
        /// <summary>
        /// Both are replaced before every test, so settings changes such as ThumbnailMode or
        /// DisableBackground and the cached renders don't carry over.
        /// </summary>
        private TestSettings _settings;
        private MemoryStorage _storage;

        [OneTimeSetUp]
        public void PutPdf2HtmlExOnPath()
        {
            var dir = new DirectoryInfo(TestContext.CurrentContext.TestDirectory);
            // Walks up from the test directory until it finds a directory that contains
            // stubs/pdf2htmlEX. If none is found, PATH stays as it was.
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "stubs", "pdf2htmlEX")))
            {
                dir = dir.Parent;
            }
            if (dir != null)
            {
                // The folder is prepended, so its pdf2htmlEX is found before any other on PATH.
                // The change lasts for the whole process.
                Environment.SetEnvironmentVariable("PATH", Path.Combine(dir.FullName, "stubs", "pdf2htmlEX") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            }
        }

        [SetUp]
        public void NewCache()
        {
            _settings = new TestSettings();
            _storage = new MemoryStorage();
        }

        /// <summary>A new processor over the same source (named by key) for each request, as the service makes them.</summary>
        private FileProcessor Processor(byte[] source, string extension, string key, string output)
        {
            // The provider's name is "{key}/source.{extension}". Requests that share a key
            // therefore refer to the same source, and their cache entries can meet.
            var provider = new StreamFileProvider(new MemoryStream(source), extension, key + "/source." + extension, "source." + extension);
            // The output string picks the target type. An empty output is used when only page
            // ratios are needed.
            return new FileProcessor(new RenderSourceRequest(provider), output, new SimpleCache(_storage, new CacheFailureStrategy()), new TestReporting(), null, _settings);
        }

        /// <summary>
        /// "N" format gives 32 hex digits without hyphens, so each test's cache keys stay apart.
        /// </summary>
        private static string Key() => Guid.NewGuid().ToString("N");

        private static Image PageImage(FileProcessor processor, int page, int width)
        {
            // "width" mode scales the page to the given width in pixels.
            return Image.FromStream(processor.ExtractImageFromOfficeDocument(new ImagePageRenderParams(new TestSettings(), page, "width", width)));
        }

        private static string Latin1(Stream stream)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            // Code page 28591 is ISO-8859-1, which maps every byte to one character. PDF bytes can
            // then be searched as text without losing any.
            return Encoding.GetEncoding(28591).GetString(ms.ToArray());
        }

        [Test]
        public void PdfGivesPagesImageHtmlAndItself()
        {
            // The pages are 612 by 792 points (portrait) and 792 by 612 points (landscape).
            var pdf = MakePdf(false, Tuple.Create(612, 792, "Hello page one"), Tuple.Create(792, 612, "Second page"));
            var key = Key();

            var ratios = Processor(pdf, "pdf", key, "").GetPageRatios(1, 10);
            Assert.AreEqual(2, ratios.pagination.total_entries);
            // A page's ratio is its width over its height: 612/792 ≈ 0.773.
            Assert.AreEqual(612.0 / 792, (double)ratios.pages[0].ratio, 0.001);
            Assert.AreEqual(792.0 / 612, (double)ratios.pages[1].ratio, 0.001);
            // Rendering page 1 at width 306 should give a height of 306 × 792 / 612 = 396, with 2
            // pixels allowed for rounding.
            using (var image = PageImage(Processor(pdf, "pdf", key, "png"), 1, 306))
            {
                Assert.AreEqual(306, image.Width, 2);
                Assert.AreEqual(396, image.Height, 2);
            }
            StringAssert.Contains("Second page", new StreamReader(Processor(pdf, "pdf", key, "html").ConvertPageToHtml(2)).ReadToEnd());
            // Converting a single page gives a PDF whose page tree counts one page.
            StringAssert.Contains("/Count 1", Latin1(Processor(pdf, "pdf", key, "pdf").ConvertPageToPdf(2)));
            // Converting a PDF to PDF must return the source unchanged. Asking for one byte more
            // than its length proves there is nothing extra, because ReadBytes stops at the end of
            // the stream.
            CollectionAssert.AreEqual(pdf, new BinaryReader(Processor(pdf, "pdf", key, "pdf").ConvertToFileTypeFromOfficeDocument()).ReadBytes(pdf.Length + 1));
        }

        [Test]
        public void PdfPageRatiosDoNotDependOnTheServerCulture()
        {
            // The replace works only because MakePdf writes the MediaBox literally as "[0 0 612
            // 792]". The new box uses decimals.
            var pdf = Encoding.ASCII.GetBytes(Encoding.ASCII.GetString(MakePdf(false, Tuple.Create(612, 792, "A4 page"))).Replace("[0 0 612 792]", "[0 0 595.276 841.89]"));
            var culture = Thread.CurrentThread.CurrentCulture;
            // In de-DE the comma is the decimal separator, so reading "595.276" with the current
            // culture would give a wrong value. The default thread culture is set too, so work on
            // other threads sees de-DE as well.
            Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The expected ratio is 595.276 / 841.89 ≈ 0.707.
                Assert.AreEqual(595.276 / 841.89, (double)Processor(pdf, "pdf", Key(), "").GetPageRatios(1, 10).pages[0].ratio, 0.001);
            }
            finally
            {
                // Both cultures are restored even when the assertion fails, so later tests run in
                // the original culture.
                Thread.CurrentThread.CurrentCulture = culture;
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }

        [Test]
        public void PdfAppendAddsStampPage()
        {
            var pdf = MakePdf(false, Tuple.Create(612, 792, "Hello page one"), Tuple.Create(792, 612, "Second page"));

            // Each dictionary entry is written as "key: value" on an added page, so the two-page
            // source becomes three pages.
            var appended = Latin1(Processor(pdf, "pdf", Key(), "pdf").AppendContentToDocument(new Dictionary<string, object> { ["Reviewed by"] = "Bob" }));

            StringAssert.StartsWith("%PDF", appended);
            StringAssert.Contains("/Count 3", appended);
            StringAssert.Contains("(Reviewed by: Bob)", appended);
        }

        [Test]
        public void PasswordProtectedPdfIsForbidden()
        {
            var pdf = MakePdf(true, Tuple.Create(612, 792, "Secret"));

            // The encrypted PDF is refused as soon as its page ratios are asked for.
            Assert.Throws<UnauthorizedAccessException>(() => Processor(pdf, "pdf", Key(), "").GetPageRatios(1, 10));
        }

        [Test]
        public void PngGivesOnePageAndConvertsToPdf()
        {
            // A 40×30 image gives a ratio of 4/3. At width 200 the height is 200 × 30 / 40 = 150.
            var png = MakePng(40, 30);
            var key = Key();

            var ratios = Processor(png, "png", key, "").GetPageRatios(1, 10);
            Assert.AreEqual(1, ratios.pagination.total_entries);
            Assert.AreEqual(40.0 / 30, (double)ratios.pages[0].ratio, 0.001);
            using (var image = PageImage(Processor(png, "png", key, "png"), 1, 200))
            {
                Assert.AreEqual(new Size(200, 150), image.Size);
            }
            StringAssert.StartsWith("%PDF", Latin1(Processor(png, "png", key, "pdf").ConvertToFileTypeFromOfficeDocument()));
        }

        [Test]
        public void MultiPageTiffGivesEachFrame()
        {
            // convert writes two frames to standard output as TIFF: 40×30 red and 20×60 blue.
            var tiff = RunTool("convert", "-size 40x30 xc:red -size 20x60 xc:blue tiff:-");
            var key = Key();

            var ratios = Processor(tiff, "tiff", key, "").GetPageRatios(1, 10);
            Assert.AreEqual(2, ratios.pagination.total_entries);
            // The second frame's ratio is 20/60. At width 100 its height is 100 × 60 / 20 = 300.
            Assert.AreEqual(20.0 / 60, (double)ratios.pages[1].ratio, 0.001);
            using (var image = PageImage(Processor(tiff, "tiff", key, "png"), 2, 100))
            {
                Assert.AreEqual(new Size(100, 300), image.Size);
            }
            var pdf = Latin1(Processor(tiff, "tiff", key, "pdf").ConvertToFileTypeFromOfficeDocument());
            StringAssert.StartsWith("%PDF", pdf);
            StringAssert.Contains("/Count 2", pdf);
        }

        [Test]
        public void XlsxGivesSheetsAsPages()
        {
            var xlsx = MakeXlsx();
            var key = Key();

            // Each of MakeXlsx's two sheets counts as a page.
            var ratios = Processor(xlsx, "xlsx", key, "").GetPageRatios(1, 10);
            Assert.AreEqual(2, ratios.pagination.total_entries);
            using (var image = PageImage(Processor(xlsx, "xlsx", key, "png"), 1, 256))
            {
                Assert.AreEqual(256, image.Width);
            }
            StringAssert.Contains("/Count 2", Latin1(Processor(xlsx, "xlsx", key, "pdf").ConvertToFileTypeFromOfficeDocument()));
        }

        [Test]
        public void PptxGivesSlidesAndCommentAuthors()
        {
            var pptx = MakePptx(3);
            var key = Key();

            var ratios = Processor(pptx, "pptx", key, "").GetPageRatios(1, 10);
            Assert.AreEqual(3, ratios.pagination.total_entries);
            // The 16:9 slide size from MakePptx gives 320 × 9 / 16 = 180 pixels high at width 320.
            Assert.AreEqual(16.0 / 9, (double)ratios.pages[2].ratio, 0.001);
            using (var image = PageImage(Processor(pptx, "pptx", key, "png"), 2, 320))
            {
                Assert.AreEqual(new Size(320, 180), image.Size);
            }
            StringAssert.Contains("/Count 3", Latin1(Processor(pptx, "pptx", key, "pdf").ConvertToFileTypeFromOfficeDocument()));
            var slide = Latin1(Processor(pptx, "pptx", key, "pdf").ConvertPageToPdf(2));
            StringAssert.Contains("/Count 1", slide);
            // The single-slide PDF for page 2 must contain that slide's title text.
            StringAssert.Contains("(Slide 2 title)", slide);
            // Text output lists the comments with their author names, so the comment on slide 1
            // appears as "Alice : Nice slide".
            StringAssert.Contains("Alice : Nice slide", new StreamReader(Processor(pptx, "pptx", key, "txt").ConvertToFileTypeFromOfficeDocument()).ReadToEnd());
        }

        [Test]
        public void XpsGivesPagesImageAndPdf()
        {
            var xps = MakeXps();
            var key = Key();

            var ratios = Processor(xps, "xps", key, "").GetPageRatios(1, 10);
            Assert.AreEqual(2, ratios.pagination.total_entries);
            // XPS pages are 816×1056 units of 1/96 inch, which is 8.5 by 11 inches.
            Assert.AreEqual(816.0 / 1056, (double)ratios.pages[0].ratio, 0.001);
            Assert.AreEqual(1056.0 / 816, (double)ratios.pages[1].ratio, 0.001);
            using (var image = PageImage(Processor(xps, "xps", key, "png"), 1, 300))
            {
                Assert.AreEqual(300, image.Width);
                // Width 300 gives a height of 300 × 1056 / 816 ≈ 388.2, checked to within 1 pixel.
                Assert.AreEqual(388, image.Height, 1);
            }
            var pdf = Latin1(Processor(xps, "xps", key, "pdf").ConvertToFileTypeFromOfficeDocument());
            StringAssert.StartsWith("%PDF", pdf);
            StringAssert.Contains("/Count 2", pdf);
        }

        [Test]
        public void WdfGivesItsRedline()
        {
            // The RTF is the redline kept inside the compare file. "removed" is struck through.
            var wdf = MakeWdf(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 Redline of the comparison \strike removed\strike0\par}");
            var key = Key();

            var ratios = Processor(wdf, "wdf", key, "").GetPageRatios(1, 10);
            Assert.AreEqual(1, ratios.pagination.total_entries);
            // Only a positive ratio is checked, because the page size comes from the renderer's
            // defaults for this RTF.
            Assert.Greater(ratios.pages[0].ratio, 0m);
            using (var image = PageImage(Processor(wdf, "wdf", key, "png"), 1, 200))
            {
                Assert.AreEqual(200, image.Width);
            }
            var pdf = Latin1(Processor(wdf, "wdf", key, "pdf").ConvertToFileTypeFromOfficeDocument());
            StringAssert.StartsWith("%PDF", pdf);
            // The phrase must appear as readable bytes, so the PDF's text can't be stored in a
            // form that hides these characters.
            StringAssert.Contains("Redline of the comparison", pdf);
        }

        [Test]
        public void ThumbnailModeGivesCroppedJpeg()
        {
            // Set before the processor is made, because Processor passes _settings in when it
            // builds the FileProcessor.
            _settings.ThumbnailMode = true;
            var processor = Processor(MakePptx(1), "pptx", Key(), "jpg");

            // "crop" mode at 100 gives a square 100×100 thumbnail, and the output type "jpg" makes
            // it a JPEG.
            using (var thumbnail = Image.FromStream(processor.ExtractThumbnailFromOfficeDocument(
                       new ImagePageRenderParams(_settings, 1, "crop", 100), new KeyValuePair<string, string>[0])))
            {
                Assert.AreEqual(ImageFormat.Jpeg, thumbnail.RawFormat);
                Assert.AreEqual(new Size(100, 100), thumbnail.Size);
            }
        }

        [Test]
        public void BackgroundRenderingCachesFollowingPages()
        {
            _settings.DisableBackground = false;
            // The controller takes the same settings object, so background work sees
            // DisableBackground as false.
            BackgroundRenderingController.Initialize(_settings);
            var key = Key();

            // Only page 1 is requested. Page 2 can only get into the cache by background
            // rendering.
            PageImage(Processor(MakeXlsx(), "xlsx", key, "png"), 1, 256).Dispose();

            // The check looks for a cache key ending in "-2-width-256.png", meaning page 2 at
            // width 256. SpinUntil returns false if 30 seconds pass, which fails the test.
            Assert.IsTrue(SpinWait.SpinUntil(() => _storage.List("").Any(k => k.EndsWith("-2-width-256.png")), TimeSpan.FromSeconds(30)));
        }

        private static byte[] MakePdf(bool encrypted, params Tuple<int, int, string>[] pages)
        {
            // Object numbers are list index + 1. The catalog is object 1, object 2 is left empty
            // until the kids are known, and the font is object 3.
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", "", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
            var kids = new List<int>();
            foreach (var page in pages)
            {
                // Text is placed 72 points from the left and 72 points below the top edge of the
                // page.
                var content = $"BT /F1 12 Tf 72 {page.Item2 - 72} Td ({page.Item3}) Tj ET";
                // When the page is added, objects.Count is n, so the page becomes object n+1 and
                // its content stream n+2. For the first page that is 4 and 5.
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {page.Item1} {page.Item2}] /Resources << /Font << /F1 3 0 R >> >> /Contents {objects.Count + 2} 0 R >>");
                // After the add, objects.Count equals the page's object number. For the first page
                // that is 4.
                kids.Add(objects.Count);
                // /Length is a character count. It equals the byte count only because the content
                // is ASCII.
                objects.Add($"<< /Length {content.Length} >>\nstream\n{content}\nendstream");
            }
            // The Pages object is filled in last, once every kid's object number is known.
            objects[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids.Select(k => k + " 0 R"))}] /Count {kids.Count} >>";
            if (encrypted)
            {
                // Standard security with owner and user keys that no password opens.
                objects.Add($"<< /Filter /Standard /V 1 /R 2 /O <{new string('1', 64)}> /U <{new string('2', 64)}> /P -4 >>");
            }
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                // StringBuilder length serves as a byte offset only while everything written is
                // ASCII, so page texts must be ASCII.
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            int xref = pdf.Length;
            // The xref has one entry per object plus the free entry 0. Each offset is padded to 10
            // digits, so every line takes the fixed 20 bytes that readers expect.
            pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n").Append(string.Concat(offsets.Select(o => o.ToString("D10") + " 00000 n \n")));
            // The encryption dictionary was added last, so its number is objects.Count. The
            // standard security handler also uses the file /ID.
            var encrypt = encrypted ? $" /Encrypt {objects.Count} 0 R /ID [<{new string('a', 32)}><{new string('a', 32)}>]" : "";
            // startxref gives the byte offset where the xref table begins.
            pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R{encrypt} >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        private static byte[] MakePng(int width, int height)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var ms = new MemoryStream())
            {
                // The Graphics object is disposed before saving, so the fill is finished when the
                // bitmap is written.
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.Green);
                }
                bitmap.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        private static byte[] RunTool(string tool, string arguments)
        {
            // Standard output is read to its end before WaitForExit, so the tool can't block on a
            // full pipe. The bytes returned are whatever the tool wrote there.
            using (var process = Process.Start(new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                var ms = new MemoryStream();
                process.StandardOutput.BaseStream.CopyTo(ms);
                process.WaitForExit();
                return ms.ToArray();
            }
        }

        /// <summary>Two sheets of one cell each.</summary>
        private static byte[] MakeXlsx()
        {
            var ms = new MemoryStream();
            // The package is written to ms when the document is disposed, which is why ms is read
            // only after the using block.
            using (var doc = SpreadsheetDocument.Create(ms, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                var workbook = doc.AddWorkbookPart();
                var sheets = new S.Sheets();
                workbook.Workbook = new S.Workbook(sheets);
                for (int i = 0; i < 2; i++)
                {
                    // Each sheet holds an inline string in A1, "Sheet 0" or "Sheet 1", so no
                    // shared-strings part is needed.
                    var cell = new S.Cell { CellReference = "A1", DataType = S.CellValues.InlineString, InlineString = new S.InlineString(new S.Text("Sheet " + i)) };
                    var sheet = workbook.AddNewPart<WorksheetPart>();
                    sheet.Worksheet = new S.Worksheet(new S.SheetData(new S.Row(cell) { RowIndex = 1 }));
                    // Sheet.Id is the relationship id of the worksheet part, which links the
                    // workbook entry to its sheet. SheetIds run 1 and 2.
                    sheets.Append(new S.Sheet { Id = workbook.GetIdOfPart(sheet), SheetId = (uint)i + 1, Name = "Sheet" + (i + 1) });
                }
            }
            return ms.ToArray();
        }

        /// <summary>16:9 slides with a title each; the first has a comment by Alice.</summary>
        private static byte[] MakePptx(int slides)
        {
            var ms = new MemoryStream();
            using (var doc = PresentationDocument.Create(ms, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
            {
                var presentation = doc.AddPresentationPart();
                var ids = new P.SlideIdList();
                // In EMUs of 914400 per inch, 12192000 × 6858000 is 13.333 by 7.5 inches, which is
                // 16:9.
                presentation.Presentation = new P.Presentation(ids, new P.SlideSize { Cx = 12192000, Cy = 6858000 }, new P.NotesSize { Cx = 6858000, Cy = 9144000 });
                // LastIndex 1 matches the Index of Alice's only comment. Author Id 0 is what the
                // comment's AuthorId refers to.
                presentation.AddNewPart<CommentAuthorsPart>().CommentAuthorList = new P.CommentAuthorList(new P.CommentAuthor { Id = 0, Name = "Alice", Initials = "A", LastIndex = 1, ColorIndex = 0 });
                for (int i = 1; i <= slides; i++)
                {
                    var slide = presentation.AddNewPart<SlidePart>();
                    // The group shape's properties use id 1 and the title shape uses id 2, so
                    // shape ids stay unique on each slide.
                    slide.Slide = new P.Slide(new P.CommonSlideData(new P.ShapeTree(
                        new P.NonVisualGroupShapeProperties(new P.NonVisualDrawingProperties { Id = 1, Name = "" }, new P.NonVisualGroupShapeDrawingProperties(), new P.ApplicationNonVisualDrawingProperties()),
                        new P.GroupShapeProperties(),
                        new P.Shape(
                            new P.NonVisualShapeProperties(new P.NonVisualDrawingProperties { Id = 2, Name = "Title" }, new P.NonVisualShapeDrawingProperties(), new P.ApplicationNonVisualDrawingProperties()),
                            new P.ShapeProperties(new A.Transform2D(new A.Offset { X = 914400, Y = 914400 }, new A.Extents { Cx = 8000000, Cy = 1000000 })),
                            new P.TextBody(new A.BodyProperties(), new A.Paragraph(new A.Run(new A.Text($"Slide {i} title"))))))));
                    // Only slide 1 gets a comments part.
                    if (i == 1)
                    {
                        slide.AddNewPart<SlideCommentsPart>().CommentList = new P.CommentList(
                            new P.Comment(new P.Position { X = 10, Y = 10 }, new P.Text("Nice slide")) { AuthorId = 0, Index = 1, DateTime = DateTime.UtcNow });
                    }
                    // Slide ids start at 256 (255 + 1), the lowest value PresentationML allows for
                    // a slide id.
                    ids.Append(new P.SlideId { Id = (uint)(255 + i), RelationshipId = presentation.GetIdOfPart(slide) });
                }
            }
            return ms.ToArray();
        }

        /// <summary>A portrait and a landscape page (1/96 inch units).</summary>
        private static byte[] MakeXps()
        {
            // Namespace shared by the sequence, document and page parts below.
            const string ns = "http://schemas.microsoft.com/xps/2005/06";
            var parts = new Dictionary<string, string>
            {
                ["[Content_Types].xml"] = "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                                          "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>" +
                                          "<Default Extension=\"fdseq\" ContentType=\"application/vnd.ms-package.xps-fixeddocumentsequence+xml\"/>" +
                                          "<Default Extension=\"fdoc\" ContentType=\"application/vnd.ms-package.xps-fixeddocument+xml\"/>" +
                                          "<Default Extension=\"fpage\" ContentType=\"application/vnd.ms-package.xps-fixedpage+xml\"/></Types>",
                ["_rels/.rels"] = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                                  "<Relationship Id=\"R1\" Type=\"http://schemas.microsoft.com/xps/2005/06/fixedrepresentation\" Target=\"/FixedDocSeq.fdseq\"/></Relationships>",
                ["FixedDocSeq.fdseq"] = $"<FixedDocumentSequence xmlns=\"{ns}\"><DocumentReference Source=\"Documents/1/FixedDoc.fdoc\"/></FixedDocumentSequence>",
                ["Documents/1/FixedDoc.fdoc"] = $"<FixedDocument xmlns=\"{ns}\"><PageContent Source=\"Pages/1.fpage\"/><PageContent Source=\"Pages/2.fpage\"/></FixedDocument>",
                ["Documents/1/Pages/1.fpage"] = $"<FixedPage xmlns=\"{ns}\" Width=\"816\" Height=\"1056\"/>",
                ["Documents/1/Pages/2.fpage"] = $"<FixedPage xmlns=\"{ns}\" Width=\"1056\" Height=\"816\"/>",
            };
            var ms = new MemoryStream();
            // leaveOpen keeps ms readable after the archive is disposed and its central directory
            // written.
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                foreach (var part in parts)
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(part.Key).Open()))
                    {
                        writer.Write(part.Value);
                    }
                }
            }
            return ms.ToArray();
        }

        /// <summary>
        /// A compare file: the root's index names the CompositeDoc storage, whose index names the
        /// BookmarkedFile stream: 6 header bytes, then the deflated RTF redline.
        /// </summary>
        private static byte[] MakeWdf(string rtf)
        {
            // The stream starts with six zero bytes, then the deflated RTF.
            var redline = new MemoryStream();
            redline.Write(new byte[6], 0, 6);
            // DeflateStream leaves redline open, and disposing it flushes the last compressed
            // block before redline is read.
            using (var deflate = new DeflateStream(redline, CompressionMode.Compress, true))
            {
                var bytes = Encoding.ASCII.GetBytes(rtf);
                deflate.Write(bytes, 0, bytes.Length);
            }
            var ms = new MemoryStream();
            // A version 3 compound file. LeaveOpen keeps ms usable after the root is disposed.
            using (var root = RootStorage.Create(ms, OpenMcdf.Version.V3, StorageModeFlags.LeaveOpen))
            {
                // The names "Storage0001" and "Stream0001" in the index entries must match the
                // storage and stream created below.
                Write(root.CreateStream("StorageIndex"), Encoding.ASCII.GetBytes("\u0001CompositeDoc\u0001Storage0001\u0001"));
                var composite = root.CreateStorage("Storage0001");
                Write(composite.CreateStream("StorageIndex"), Encoding.ASCII.GetBytes("\u0001BookmarkedFile\u0001Stream0001\u0001"));
                Write(composite.CreateStream("Stream0001"), redline.ToArray());
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Writes the bytes and then disposes the stream, closing each compound-file stream before
        /// the next one is created.
        /// </summary>
        private static void Write(Stream stream, byte[] bytes)
        {
            using (stream)
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
