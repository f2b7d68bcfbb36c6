/*
 * Drives the web service's controllers and comparison runners directly, without hosting them. With
 * no licence installed, each comparison path is expected to end in an ErrorResponse with status
 * 500 and "licen" in its reason phrase, which AssertLicenceRefusal checks. The viewer tests first
 * call StoreComparison, which fills MemoryStorage under a UIComparisonRunner's Id with sources,
 * document info, a .docx redline and RedlineML. They then call ComparisonActions on that id.
 * RecordingCapture keeps whatever the form parsing hands to the capture hook, so tests can check
 * which file was taken as original and which as modified.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using CompareProxy;
using CompareProxy.Controllers.API;
using CompareProxy.HealthChecks;
using CompareProxy.Support;
using NUnit.Framework;
using Taldetix.Document.Services.Compare;

namespace TestCompareProxy
{
    /// <summary>
    /// The web service's endpoints as its controllers and runners join them. Every comparison ends
    /// in the product licence refusal; the viewer actions run on a comparison stored the way the
    /// UI runner stores one.
    /// </summary>
    [TestFixture]
    public class CompareProxyEndpointTests
    {
        /// <summary>
        /// Two one-paragraph RTF sources that differ only in the last word, Monday against Tuesday.
        /// </summary>
        private static readonly byte[] OriginalRtf = Encoding.ASCII.GetBytes("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Times New Roman;}}\\f0\\fs24\n\\pard The parties meet every Monday.\\par\n}\n");
        private static readonly byte[] ModifiedRtf = Encoding.ASCII.GetBytes("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Times New Roman;}}\\f0\\fs24\n\\pard The parties meet every Tuesday.\\par\n}\n");

        [Test]
        public void TestVersionSaysCompareServerCannotBeReached()
        {
            var controller = new VersionController { Request = new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1/api/Version") };
            var text = controller.Get().Content.ReadAsStringAsync().Result;

            StringAssert.Contains("Application Name=CompareProxy", text);
            // This is the text expected when no comparison server answers the version query.
            StringAssert.Contains("CompositorVersion=Failed to contact Compare Server", text);
        }

        [Test]
        public void TestServerIdEndsInLicenceRefusal()
        {
            var e = Assert.Catch(() => new ServerController().Id());
            // The match is on "licen" without regard to case, so both the "licence" and "license"
            // spellings pass. The exception's text is shown when the match fails.
            Assert.IsTrue(e.All().Any(x => x.Message.IndexOf("licen", StringComparison.OrdinalIgnoreCase) >= 0), e.ToString());
        }

        [Test]
        public void TestLicenceHealthCheckIsUnhealthy()
        {
            // The health check must report unhealthy and give a reason, because no licence is
            // installed.
            var status = new LicenseCheck().Evaluate();
            Assert.IsFalse(status.healthy);
            Assert.IsNotEmpty(status.message);
        }

        [Test]
        public void TestComparePostReadsTheFormAndAnswersTheRefusal()
        {
            var notMultipart = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1/api/Compare") { Content = new StringContent("x") };
            // Content that is not multipart is answered with 415 UnsupportedMediaType.
            Assert.AreEqual(HttpStatusCode.UnsupportedMediaType, new ApiComparisonRunner(null).DoComparePost("http://127.0.0.1/", notMultipart).Result.GetStatusCode());

            // Both files use the form name "file", so their order decides which is the original.
            // OriginalDescription is a plain field.
            var form = new MultipartFormDataContent
            {
                { new ByteArrayContent(OriginalRtf), "file", "one.rtf" },
                { new ByteArrayContent(ModifiedRtf), "file", "two.rtf" },
                { new StringContent("Draft 1"), "OriginalDescription" }
            };
            var provider = new MyFormDataProvider(new Uri("http://127.0.0.1/"));
            // Wait makes sure the provider holds the parsed parts before ProcessFormDataCompare
            // reads them.
            form.ReadAsMultipartAsync(provider).Wait();
            var capture = new RecordingCapture();
            // The capture hook receives the sources before the comparison is refused, so they can
            // be checked even though the response is an error.
            var response = new ApiComparisonRunner(null).ProcessFormDataCompare(provider, null, null, capture, null);

            // The first file part is taken as the original, and the description field is attached
            // to it.
            Assert.AreEqual("one.rtf", capture.OriginalInfo.DocumentSource);
            Assert.AreEqual("Draft 1", capture.OriginalInfo.DocumentDescription);
            Assert.AreEqual("two.rtf", capture.ModifiedInfo.DocumentSource);
            // The modified bytes must arrive unchanged, byte for byte.
            CollectionAssert.AreEqual(ModifiedRtf, capture.Modified);
            AssertLicenceRefusal(response);
        }

        [Test]
        public void TestQueuedCompareServesTheStoredRefusal()
        {
            // The runner uses the storage shared through TestBackgroundRunner, which the
            // background jobs also write to.
            var runner = new QueuedComparisonRunner(TestBackgroundRunner.Storage);
            var accepted = runner.StartPost(new MockFormDataProvider(
                new AttachedFileInfo(new MemoryStream(OriginalRtf), "one.rtf", "first"),
                new AttachedFileInfo(new MemoryStream(ModifiedRtf), "two.rtf", "second")));
            Assert.AreEqual(HttpStatusCode.Accepted, accepted.GetStatusCode());
            // The id is the second-to-last path segment with its slash trimmed. For a Uri ending
            // in "/abc/x", the reversed segments are "x", "abc/", ..., so the result is "abc".
            var id = ((AcceptedResponse)accepted).Uri.Segments.Reverse().Skip(1).First().TrimEnd('/');
            // Status reads the stored outcome, so the background job must finish first.
            TestBackgroundRunner.WaitForJobsToFinish();

            AssertLicenceRefusal(runner.Status("http://127.0.0.1/", id).Result);
            // An id that was never stored gives 404 NotFound, not the refusal.
            Assert.AreEqual(HttpStatusCode.NotFound, runner.Status("http://127.0.0.1/", "no-such-id").Result.GetStatusCode());
        }

        [Test]
        public void TestUiComparePostKeepsSourcesAndAnswersTheRefusal()
        {
            var storage = new MemoryStorage();
            var runner = new UIComparisonRunner(storage);
            var response = runner.ExecutePost(new MockFormDataProvider(
                new AttachedFileInfo(new MemoryStream(OriginalRtf), "one.rtf", "first"),
                new AttachedFileInfo(new MemoryStream(ModifiedRtf), "two.rtf", "second")));

            AssertLicenceRefusal(response);
            // The UI runner stores the sources and their info before comparing, so the description
            // "second" is readable even after the refusal.
            var stored = new ComparisonStorage(storage, runner.Id);
            Assert.AreEqual("second", stored.GetInfo().ModifiedDocumentInfo.DocumentDescription);
            // No redline is stored when the comparison is refused.
            Assert.IsFalse(storage.Exists($"{runner.Id}/Redline.docx"));
        }

        [Test]
        public void TestViewerActionsOnAStoredComparison()
        {
            var storage = new MemoryStorage();
            var id = StoreComparison(storage);
            var actions = new ComparisonActions(storage, id);

            Assert.AreEqual("one.rtf", actions.GetInfo().OriginalDocumentInfo.DocumentSource);
            // The single ins element in StoreComparison's RedlineML gives one insertion.
            Assert.AreEqual(1, actions.ChangeCount().insertions);
            foreach (var format in new[] { "rtf", "docx" })
            {
                var download = actions.Download(format).ToHttpResponseMessage();
                Assert.AreEqual(HttpStatusCode.OK, download.StatusCode);
                // Quotes are trimmed because the Content-Disposition filename can arrive quoted.
                Assert.AreEqual($"Comparison.{format}", download.Content.Headers.ContentDisposition.FileName.Trim('"'));
                Assert.Greater(download.Content.ReadAsByteArrayAsync().Result.Length, 0);
            }
            // An unknown format is thrown as an HttpResponseException carrying 400, not returned
            // as a response.
            var unknown = Assert.Throws<System.Web.Http.HttpResponseException>(() => actions.Download("nonsense"));
            Assert.AreEqual(HttpStatusCode.BadRequest, unknown.Response.StatusCode);
            Assert.IsInstanceOf<NoContentResponse>(actions.PrepareDownload("docx"));

            // Resources live under "{id}/resource/", and the action takes the path below that
            // prefix.
            storage.Store($"{id}/resource/1_1/image1.png", new MemoryStream(new byte[] { 1, 2, 3 }));
            Assert.AreEqual(3, actions.Resource("1_1/image1.png").ToHttpResponseMessage().Content.ReadAsByteArrayAsync().Result.Length);
            // A path that climbs out with ".." is refused with 400 instead of reading another key.
            Assert.AreEqual(HttpStatusCode.BadRequest, actions.Resource("../other/info").GetStatusCode());
        }

        /// <summary>
        /// The rendering actions run behind the Words licence check: the tests' host policy
        /// (AppConfigSettings) lets a refused licence pass.
        /// </summary>
        [Test]
        public void TestViewerRendersPagesBehindTheLicenceCheck()
        {
            var storage = new MemoryStorage();
            var actions = new ComparisonActions(storage, StoreComparison(storage));

            // The redline is made from the one-paragraph modified RTF, so it renders to one page.
            Assert.AreEqual(1, actions.PageRatios().pages.Count);
            var pdf = actions.Download("pdf").ToHttpResponseMessage().Content.ReadAsByteArrayAsync().Result;
            // Only the first four bytes are checked, for the PDF signature.
            Assert.AreEqual("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
        }

        [Test]
        public void TestSwapOfAStoredComparisonAnswersTheRefusal()
        {
            var storage = new MemoryStorage();
            var id = StoreComparison(storage);

            AssertLicenceRefusal(new ComparisonActions(storage, id).Swap("http://127.0.0.1/"));
            // After a refused swap, no swap id may be recorded for the comparison.
            Assert.IsNull(new ComparisonStorage(storage, id).GetSwapId());
        }

        /// <summary>
        /// Stores a comparison the way UIComparisonRunner does after the comparer answers: the
        /// sources and their info, then the RedlineMlAndDocx zip unpacked into the redline and
        /// its RedlineML.
        /// </summary>
        private static string StoreComparison(MemoryStorage storage)
        {
            // The runner is only needed for its Id and its StoreComparison method. No comparison
            // is run.
            var runner = new UIComparisonRunner(storage);
            var stored = new ComparisonStorage(storage, runner.Id);
            stored.StoreSourceDocs(new MemoryStream(OriginalRtf), new MemoryStream(ModifiedRtf));
            stored.StoreInfo(new DocumentInfo { DocumentSource = "one.rtf", DocumentDescription = "first" },
                new DocumentInfo { DocumentSource = "two.rtf", DocumentDescription = "second" });

            var redline = new MemoryStream();
            // The redline .docx is the modified RTF converted with Aspose.Words, so a real
            // document exists for the download and render actions.
            new Aspose.Words.Document(new MemoryStream(ModifiedRtf)).Save(redline, Aspose.Words.SaveFormat.Docx);
            // The deleted "Monday" and the inserted "Tuesday" share change number 1 in the Body
            // part.
            var results = new CompareResults(new Comparer.ExecuteInfo
            {
                Redline = redline.ToArray(),
                RedlineMl = "<root><part type=\"Body\" id=\"1\"><p><t>The parties meet every </t><del n=\"1\">Monday</del><ins n=\"1\">Tuesday</ins><t>.</t></p></part></root>"
            });
            // RedlineMlAndDocX makes StoreComparison keep both the redline document and its
            // RedlineML.
            runner.StoreComparison(new ComparisonResponse(results, ResponseFormat.RedlineMlAndDocX));
            return runner.Id;
        }

        private static void AssertLicenceRefusal(IResponse response)
        {
            Assert.IsInstanceOf<ErrorResponse>(response);
            // The reason phrase is passed as the assertion message, so a different error shows its
            // own text.
            Assert.AreEqual(HttpStatusCode.InternalServerError, response.GetStatusCode(), ((ErrorResponse)response).ReasonPhrase);
            StringAssert.Contains("licen", ((ErrorResponse)response).ReasonPhrase.ToLowerInvariant());
        }

        /// <summary>
        /// Capture casts both streams to MemoryStream, so it works only when the runner passes
        /// memory streams.
        /// </summary>
        private class RecordingCapture : ICaptureSourceDocuments
        {
            public byte[] Original, Modified;
            public DocumentInfo OriginalInfo, ModifiedInfo;

            public void Capture(Stream originalFileStream, Stream modifiedFileStream, DocumentInfo diOrig, DocumentInfo diMod)
            {
                Original = ((MemoryStream)originalFileStream).ToArray();
                Modified = ((MemoryStream)modifiedFileStream).ToArray();
                OriginalInfo = diOrig;
                ModifiedInfo = diMod;
            }
        }
    }
}
