/*
 * Drives FileProcessor over a three-page DOCX built in memory and checks page ratios, PNG page
 * images, PDF conversion, fixed HTML for a page range, change locations, and the replay of a
 * cached failure. SetUp gives each test a fresh SimpleCache. CreateProcessor wraps a new copy of
 * the generated document under a cache key, so processors that share a key share cache entries.
 * The failure test depends on that sharing. Two resource callbacks stand in for the host's
 * resource store: one keeps each resource's text in memory, and the other writes to a folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Words.Saving;
using CompareProxy.FPSSupport;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using FPSBase;
using FPSBase.Classes;
using FPSBase.Classes.Conversion;
using FPSBase.Classes.RenderCaching;
using FPSBase.Interfaces;
using NUnit.Framework;
using Taldetix.FPSCore.Classes;
using Taldetix.FPSCore.Classes.Conversion;
using Taldetix.FPSCore.Classes.StorageProviders;

namespace TestCompareProxy
{
    /// <summary>
    /// The viewer's rendering jobs through FileProcessor and DOCXProcessor, behind the Words
    /// licence check: the host policy (AppConfigSettings) lets processing go on after the licence is refused.
    /// </summary>
    [TestFixture]
    public class FileProcessorTests
    {
        /// <summary>
        /// Shared by every processor a test creates. It is replaced before each test so cached
        /// renders or failures from one test never reach another.
        /// </summary>
        private SimpleCache _cache;

        [SetUp]
        public void NewCache()
        {
            // Memory-backed storage, so cached output is not written to disk between runs.
            _cache = new SimpleCache(new MemoryStorage(), new CacheFailureStrategy());
        }

        /// <summary>
        /// Three A4 pages, split by page breaks; each page starts with "Page N". Page 1's struck
        /// words are directly followed by underlined ones, as a replacement shows in a redline.
        /// </summary>
        private static byte[] MakeDocx()
        {
            var ms = new MemoryStream();
            // The package must be disposed before ms.ToArray so its parts are flushed into the
            // stream; that is why the return sits after the using block.
            using (var doc = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document))
            {
                var body = new Body();
                for (int page = 1; page <= 3; page++)
                {
                    // The break goes before pages 2 and 3 only, giving three pages rather than a
                    // trailing empty fourth.
                    if (page > 1)
                    {
                        body.AppendChild(new Paragraph(new Run(new Break { Type = BreakValues.Page })));
                    }
                    body.AppendChild(new Paragraph(new Run(new Text($"Page {page} text"))));
                    // Every page gets a struck run, and only page 1 also gets an underlined run.
                    // That makes four marked runs: two on page 1 and one each on pages 2 and 3, as
                    // ChangeLocationsGivePagesAndPlaces expects.
                    var marked = body.AppendChild(new Paragraph(new Run(new RunProperties(new Strike()), new Text("removed words"))));
                    if (page == 1)
                    {
                        marked.AppendChild(new Run(new RunProperties(new Underline { Val = UnderlineValues.Single }), new Text("added words")));
                    }
                }
                // A4 in twips (twentieths of a point): 11906 wide by 16838 high, a width/height
                // ratio of about 0.7071.
                body.AppendChild(new SectionProperties(new PageSize { Width = 11906, Height = 16838 }));
                doc.AddMainDocumentPart().Document = new DocumentFormat.OpenXml.Wordprocessing.Document(body);
            }
            return ms.ToArray();
        }

        private FileProcessor CreateProcessor(string outputExtension, string key = null)
        {
            // Without a key, each processor gets a unique GUID path and so its own cache entry.
            var provider = new StreamFileProvider(new MemoryStream(MakeDocx()), "docx", key ?? Guid.NewGuid() + "/Redline.docx", "Redline.docx");
            return new FileProcessor(new RenderSourceRequest(provider), outputExtension, _cache, new TestReporting(), null, new TestSettings());
        }

        [Test]
        public void PageRatiosGivePageCountAndPageShape()
        {
            // Asking from page 1 up to int.MaxValue covers every page, so the pagination total
            // equals the document's page count.
            var ratios = CreateProcessor("").GetPageRatios(1, int.MaxValue);

            Assert.AreEqual(3, ratios.pagination.total_entries);
            Assert.AreEqual(3, ratios.pages.Count);
            // pages[1] is the second page; its ratio is width over height, 11906 / 16838 ≈ 0.7071.
            Assert.AreEqual(11906.0 / 16838.0, (double)ratios.pages[1].ratio, 0.001);
            Assert.AreEqual("text/html", ratios.preferred_format.mime_type);
        }

        [Test]
        public void PageImageIsPngOfRequestedWidth()
        {
            // Renders page 2, scaled so that its width is 400 pixels.
            using (var png = CreateProcessor("png").ExtractImageFromOfficeDocument(new ImagePageRenderParams(new TestSettings(), 2, "width", 400)))
            using (var image = Image.FromStream(png))
            {
                Assert.AreEqual(ImageFormat.Png, image.RawFormat);
                Assert.AreEqual(400, image.Width);
                // The height follows the page shape: 400 × 16838 / 11906 ≈ 565.7, which is
                // accepted as 566 ± 1.
                Assert.AreEqual(566, image.Height, 1);
            }
        }

        [Test]
        public void WholeDocumentConvertsToPdf()
        {
            using (var pdf = CreateProcessor("pdf").ConvertToFileTypeFromOfficeDocument())
            {
                // The whole PDF is read as ASCII. The assertions expect the page-tree count and
                // the page text literal to appear in readable form.
                var text = Encoding.ASCII.GetString(new BinaryReader(pdf).ReadBytes((int)pdf.Length));
                StringAssert.StartsWith("%PDF-", text);
                StringAssert.Contains("/Count 3", text);
                StringAssert.Contains("(Page 3 text)", text);
            }
        }

        [Test]
        public void FixedHtmlForPageRangeHandsResourcesToCallback()
        {
            var resources = new ResourceRecorder();
            string html;
            using (var output = CreateProcessor("html").ConvertToFileTypeFromOfficeDocument(opts =>
                   {
                       // The cast holds because an "html" processor hands the callback fixed-HTML
                       // save options.
                       var options = (HtmlFixedSaveOptions)opts;
                       // PageIndex is zero-based, so 1 means page 2. PageCount 5 runs past the
                       // end, and the output stops at page 3.
                       options.PageIndex = 1;
                       options.PageCount = 5;
                       options.ResourceSavingCallback = resources;
                   }))
            {
                html = new StreamReader(output).ReadToEnd();
            }

            // Single() requires exactly one saved resource, the stylesheet.
            Assert.AreEqual("styles.css", resources.Saved.Single().Key);
            StringAssert.Contains(".awpage", resources.Saved.Single().Value);
            // The link uses the URI the recorder set, not a file path.
            StringAssert.Contains("href=\"res/styles.css\"", html);
            StringAssert.Contains("Page 2 text", html);
            StringAssert.Contains("Page 3 text", html);
            StringAssert.DoesNotContain("Page 1 text", html);
        }

        [Test]
        public void ChangeLocationsGivePagesAndPlaces()
        {
            // A search suggestion anchored to change 2, looking for "Page 3 text".
            var suggestion = new SearchInfo { ReferenceChangeNumber = 2, OffsetFromChangeStart = 20, SearchText = "Page 3 text" };
            var changes = CreateProcessor("").GetChangeLocations(new List<SearchInfo> { suggestion }).Changes;

            // The four marked runs are numbered 1 to 4 in document order, and the suggestion comes
            // last as -1.
            CollectionAssert.AreEqual(new[] { 1, 2, 3, 4, -1 }, changes.Select(c => c.ChangeNumber));
            CollectionAssert.AreEqual(new[] { 1, 1, 2, 3, 3 }, changes.Select(c => c.StartPos.PageNumber));
            // changes[2] is the struck run on page 2. Its box must have positive height and end
            // within the top fifth, which treats locations as fractions of the page.
            var removed = changes[2].StartPos;
            Assert.That(removed.Location.Top, Is.GreaterThan(0).And.LessThan(removed.Location.Bottom));
            Assert.That(removed.Location.Bottom, Is.LessThan(0.2));
            // The suggestion matches the first line of page 3, so it sits higher on its page than
            // page 2's struck run, which follows that page's first line.
            Assert.Less(changes[4].StartPos.Location.Top, removed.Location.Top);
        }

        /// <summary>
        /// The host's resource store fails deep inside the save (its folder is missing); the cached
        /// failure, full stack and all, must come back as the same error on the next request.
        /// </summary>
        [Test]
        public void FailedPageRethrowsFirstError()
        {
            // Both requests use this key, so the second finds the failure the first left in the
            // cache.
            var key = Guid.NewGuid() + "/Redline.docx";
            // A random folder name that is never created, so File.Create in the callback throws
            // DirectoryNotFoundException.
            var missingFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Func<Stream> request = () => CreateProcessor("html", key).ConvertToFileTypeFromOfficeDocument(opts =>
                ((HtmlFixedSaveOptions)opts).ResourceSavingCallback = new FolderResources(missingFolder));

            // Catch accepts any exception type; the test then compares the two exceptions
            // directly.
            var first = Assert.Catch(() => request());
            var second = Assert.Catch(() => request());

            Assert.AreEqual(first.GetType(), second.GetType());
            Assert.AreEqual(first.Message, second.Message);
            // The raised exception wraps the original IO error as its InnerException.
            Assert.IsInstanceOf<DirectoryNotFoundException>(second.InnerException);
        }

        private class FolderResources : IResourceSavingCallback
        {
            private readonly string _folder;

            public FolderResources(string folder)
            {
                _folder = folder;
            }

            public void ResourceSaving(ResourceSavingArgs args)
            {
                // The saver writes the resource into this new file stream.
                args.ResourceStream = File.Create(Path.Combine(_folder, args.ResourceFileName));
            }
        }

        private class ResourceRecorder : IResourceSavingCallback
        {
            public readonly Dictionary<string, string> Saved = new Dictionary<string, string>();

            public void ResourceSaving(ResourceSavingArgs args)
            {
                // The text is captured when the saver closes the stream. Saved is indexed rather
                // than added to, so a repeated resource name overwrites its earlier entry.
                var stream = new RecordingStream(text => Saved[args.ResourceFileName] = text);
                args.ResourceStream = stream;
                args.ResourceFileUri = "res/" + args.ResourceFileName;
                // False lets the saver close the stream after writing, which fires the recording.
                args.KeepResourceStreamOpen = false;
            }
        }

        private class RecordingStream : MemoryStream
        {
            private readonly Action<string> _onClose;

            public RecordingStream(Action<string> onClose)
            {
                _onClose = onClose;
            }

            /// <summary>
            /// Stream.Dispose calls Close, so this runs whether the saver closes or disposes the
            /// stream.
            /// </summary>
            public override void Close()
            {
                // Reads the bytes before base.Close marks the stream closed.
                _onClose(Encoding.UTF8.GetString(ToArray()));
                base.Close();
            }
        }
    }

    /// <summary>Host reporting and settings for the FileProcessor fixtures.</summary>
    internal class TestReporting : IExceptionReporting
    {
        public Exception CreateForbiddenHttpResponseException(string message = null) => new UnauthorizedAccessException(message);
        /// <summary>
        /// Reports are dropped, so a failure reaches the test only through the exception thrown.
        /// </summary>
        public void Report(Exception e) { }
        public void Report(Exception e, Dictionary<string, string> parameters) { }
        /// <summary>
        /// Thumbnail exceptions pass through unchanged.
        /// </summary>
        public Exception HandleThumbnailException(Exception exception) => exception;
        public Exception CreateNoThumbnailContentException() => new InvalidOperationException("no thumbnail");
    }

    internal class TestSettings : ISettings
    {
        public string MapPath(string source) => source;
        public string BinPath => AppDomain.CurrentDomain.BaseDirectory;
        public bool ThumbnailMode { get; set; }
        /// <summary>
        /// Caching stays on, so the fixture's SimpleCache is used.
        /// </summary>
        public bool NoCache => false;
        public TimeSpan AsposeLoadTimeLimit => TimeSpan.FromSeconds(30);
        public TimeSpan BackgroundRenderingDelay => TimeSpan.Zero;
        public TimeSpan AsposeConvertTimeLimit => TimeSpan.FromSeconds(30);
        public TimeSpan AsposeRenderTimeLimit => TimeSpan.FromSeconds(30);
        public int ThumbnailMaxSizePixels => 300;
        public int XpdfPageInfoTimeOut => 30000;
        public int XpdfConvertTimeOut => 30000;
        public string TempPath => Path.GetTempPath();
        public TimeSpan AsposeInfoTimeLimit => TimeSpan.FromSeconds(30);
        public TimeSpan AsposeAppendTimeLimit => TimeSpan.FromSeconds(30);
        public int ImageMagickIdentifyTimeOut => 30000;
        public int ImageMagickConvertTimeOut => 30000;
        public int ThumbnailVideoDelaySeconds => 30;
        public TimeSpan ThumbnailVideoGenerateTimeLimit => TimeSpan.FromSeconds(30);
        /// <summary>
        /// 256 × 1024 × 1024 = 268,435,456 bytes, computed in int and widened to long.
        /// </summary>
        public long SourceFileMaxSizeBytes => 256 * 1024 * 1024;
        public string FilesPath => Path.GetTempPath();
        public string PerfLogPath => Path.GetTempPath();
        public bool AllowFileURLs => false;
        public string ThumbnailDefaultImageLocation => "";
        public TimeSpan ThumbnailSpritingTimeLimit => TimeSpan.FromSeconds(30);
        public int MaximumPNGSizeBytes => 256 * 1024;
        public bool DisableBackground { get; set; } = true;
    }
}
