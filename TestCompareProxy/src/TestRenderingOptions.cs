/*
 * Runs end-to-end comparisons of one pair of RTF sample documents through ApiComparisonRunner with
 * different rendering option strings, then checks which options took effect. The returned HTTP
 * body is loaded as a Word document and checked by page count, and in two tests by its text. A
 * one-time setup fixes the sample folder, and the per-test setup skips every test when no
 * comparison server is available. Each test builds a fresh runner, sends the same original and
 * modified files, copies the response body into memory, rewinds it and parses it. Page counts are
 * the signal: 17 with no options, 16 with the statistics and summary turned off, and about 21 with
 * both turned on.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using Aspose.Words;
using CompareProxy;
using CompareProxy.Support;
using NUnit.Framework;
using Taldetix.Document.Services.Compare;
using Taldetix.FCS.Base;

namespace TestCompareProxy
{
    [TestFixture]
    public class TestRenderingOptions
    {
        /// <summary>
        /// A static constructor runs once before the type is first used, so the license is set
        /// before any Document is built from a comparison result.
        /// </summary>
        static TestRenderingOptions()
        {
            var license = new License();
            license.SetLicense("Aspose.Total.lic");
        }

        /// <summary>
        /// Set once in SetupFixture and read by LoadFile, so it is null until the one-time setup
        /// has run.
        /// </summary>
        private string _dataFolder;

        [OneTimeSetUp]
        public void SetupFixture()
        {
            // CodeBase is a file URI for the assembly, and LocalPath turns it into a file system
            // path before its folder is taken.
            var assemblyDirectory = Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            // The sample documents sit three directories above the test assembly output folder
            // (bin/Debug/net48); moving the build output depth breaks every LoadFile call.
            _dataFolder = Path.Combine(assemblyDirectory, "..", "..", "..", "Test Documents");
        }

        [SetUp]
        public void Setup()
        {
            // Throwing IgnoreException from SetUp makes NUnit report each test as ignored, not
            // failed, when comparisons cannot run.
            if (!ComparerFactory.CanRunComparisons)
            {
                throw new IgnoreException("No Compare Server installed, cannot run this test");
            }
        }


        [Test]
        public void TestNone()
        {
            // Both DocumentInfo arguments are null and the options string is empty, which gives
            // the baseline output that the other tests are measured against.
            var response = new ApiComparisonRunner(null).DoCompare(
                LoadFile(@"AllRtf\Original.rtf"),
                LoadFile(@"AllRtf\Modified.rtf"),
                "Rtf",
                "", //<-- no options
                null,
                null
                ).ToHttpResponseMessage();

            Assert.AreEqual(HttpStatusCode.OK, response.StatusCode);
            var content = (StreamContent)response.Content;
            var ms = new MemoryStream();
            // Wait blocks until the whole response body has been copied, so the test stays
            // synchronous.
            content.CopyToAsync(ms).Wait();

            // The copy leaves the stream positioned at its end, and rewinding lets Document read
            // from the first byte.
            ms.Position = 0;
            Document doc = new Document(ms);

            // This is the delta overload, so it passes for 16, 17 or 18 pages.
            Assert.AreEqual(17, doc.PageCount, 1);
        }

        [Test]
        public void TestDisableSummary()
        {
            // The options are newline-separated key=value pairs, and turning off both the
            // statistics and the summary is expected to remove exactly one page from the baseline
            // of 17.
            var response = new ApiComparisonRunner(null).DoCompare(
                LoadFile(@"AllRtf\Original.rtf"),
                LoadFile(@"AllRtf\Modified.rtf"),
                "Rtf",
                "Include Redline Statistics=0\nInclude Redline Comparison Summary=0",  //<-- options
                null,
                null
                ).ToHttpResponseMessage();

            Assert.AreEqual(HttpStatusCode.OK, response.StatusCode);
            var content = (StreamContent)response.Content;
            var ms = new MemoryStream();
            content.CopyToAsync(ms).Wait();

            ms.Position = 0;
            Document doc = new Document(ms);

            Assert.AreEqual(16, doc.PageCount);
        }

        [Test]
        public void TestDoesntAcceptsColonSeparated()
        {
            // The pairs are joined by colons and led by an unknown key, Bla. The assertion expects
            // the same 17 pages as with no options, so this string does not turn the summary pages
            // on.
            var response = new ApiComparisonRunner(null).DoCompare(
                LoadFile(@"AllRtf\Original.rtf"),
                LoadFile(@"AllRtf\Modified.rtf"),
                "Rtf",
                @"Bla=1:Include Redline Statistics=1:Include Redline Comparison Summary=1", //<-- colon separated options
                null,
                null
                ).ToHttpResponseMessage();

            Assert.AreEqual(HttpStatusCode.OK, response.StatusCode);
            var content = (StreamContent)response.Content;
            var ms = new MemoryStream();
            content.CopyToAsync(ms).Wait();

            ms.Position = 0;
            Document doc = new Document(ms);

            Assert.AreEqual(17, doc.PageCount);
        }

        [Test]
        public void TestAcceptsSemicolonSeparated()
        {
            // With semicolons between the pairs, both sections are turned on, and the test expects
            // 21 pages, plus or minus one, which is four more than the baseline.
            var response = new ApiComparisonRunner(null).DoCompare(
                LoadFile(@"AllRtf\Original.rtf"),
                LoadFile(@"AllRtf\Modified.rtf"),
                "Rtf",
                "Include Redline Statistics=1;Include Redline Comparison Summary=1", //<-- semi-colon separated options
                null,
                null
                ).ToHttpResponseMessage();

            Assert.AreEqual(HttpStatusCode.OK, response.StatusCode);
            var content = (StreamContent)response.Content;
            var ms = new MemoryStream();
            content.CopyToAsync(ms).Wait();

            ms.Position = 0;
            Document doc = new Document(ms);


            Assert.AreEqual(21,doc.PageCount,1);
        }

        [Test]
        public void TestRenderingSetNameAndDescriptions()
        {
            // The descriptions and sources are distinctive strings so that they can be searched
            // for in the rendered text.
            var docInfoA = new DocumentInfo { DocumentDescription = "desc1", DocumentSource = @"c:\source1.doc" };
            var docInfoB = new DocumentInfo { DocumentDescription = "desc2", DocumentSource = @"c:\source2.doc" };
            var response = new ApiComparisonRunner(null).DoCompare(
                LoadFile(@"AllRtf\Original.rtf"),
                LoadFile(@"AllRtf\Modified.rtf"),
                "Rtf",
                "Include Redline Statistics=1;Rendering Set Name=Hippogriffs", //<-- options             
                docInfoA,
                docInfoB
                ).ToHttpResponseMessage();

            Assert.AreEqual(HttpStatusCode.OK, response.StatusCode);
            var content = (StreamContent) response.Content;
            var ms = new MemoryStream();
            content.CopyToAsync(ms).Wait();

            ms.Position = 0;
            Document doc = new Document(ms);

            Assert.AreEqual(17, doc.PageCount);
            // GetText flattens the whole document, so the name and the document info can be found
            // wherever they are rendered.
            string text = doc.GetText();

            //did it work?
            if (new ApiComparisonRunner(null).CanSetRenderingSetNameAndDocInfo())
            {
                // These checks run only when the runner reports that it can apply the rendering
                // set name and document info. Otherwise the test rests on the page count alone.
                StringAssert.Contains("Hippogriffs", text, "Failed to find rendering set name");
                StringAssert.Contains("desc1", text, "Failed to find original description");
                StringAssert.Contains(@"c:\source1.doc", text, "Failed to find original source");
                StringAssert.Contains("desc2", text, "Failed to find modified description");
                StringAssert.Contains(@"c:\source2.doc", text, "Failed to find modified source");
            }
        }

        [Test]
        public void TestRenderingSetNameAndDescriptionsViaJson()
        {
            var docInfoA = new DocumentInfo { DocumentDescription = "desc1", DocumentSource = @"c:\source1.doc" };
            var docInfoB = new DocumentInfo { DocumentDescription = "desc2", DocumentSource = @"c:\source2.doc" };
            string opts = "Include Redline Statistics=1;Rendering Set Name=Hippogriffs"; //<-- options             
            // These are the same options as in the previous test, but they are parsed into
            // CompareOptions and sent as JSON. The same assertions must hold for this form.
            var response = new ApiComparisonRunner(null).DoCompare(
                LoadFile(@"AllRtf\Original.rtf"),
                LoadFile(@"AllRtf\Modified.rtf"),
                "Rtf",
                CompareOptions.Parse(opts).ToJson(),
                docInfoA,
                docInfoB
                ).ToHttpResponseMessage();

            Assert.AreEqual(HttpStatusCode.OK, response.StatusCode);
            var content = (StreamContent) response.Content;
            var ms = new MemoryStream();
            content.CopyToAsync(ms).Wait();

            ms.Position = 0;
            Document doc = new Document(ms);

            Assert.AreEqual(17, doc.PageCount);
            string text = doc.GetText();

            //did it work?
            if (new ApiComparisonRunner(null).CanSetRenderingSetNameAndDocInfo())
            { 
                StringAssert.Contains("Hippogriffs", text, "Failed to find rendering set name");
            
                StringAssert.Contains("desc1", text, "Failed to find original description");
                StringAssert.Contains(@"c:\source1.doc", text, "Failed to find original source");
                StringAssert.Contains("desc2", text, "Failed to find modified description");
                StringAssert.Contains(@"c:\source2.doc", text, "Failed to find modified source");
            }
        }

        /// <summary>
        /// Reads the whole file into memory, so the returned stream does not depend on the file and
        /// starts at position 0. Backslashes in the relative path become the platform separator.
        /// </summary>
        private MemoryStream LoadFile(string path)
        {
            string fullPath = Path.Combine(_dataFolder, path.Replace('\\', Path.DirectorySeparatorChar));
            var ms = new MemoryStream(File.ReadAllBytes(fullPath));
            return ms;
        }
    }
}
