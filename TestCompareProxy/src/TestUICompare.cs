/*
 * Integration tests that drive comparisons through the UI-facing runner and check what lands in an
 * in-memory store. Each test creates a fresh MemoryStorage and submits two documents, either as
 * URLs through ExecuteGet or as form files through ExecutePost. It then reads the result back by
 * the runner's Id, using ComparisonStorage for raw items and ComparisonActions for derived views
 * such as counts, summaries, locations, downloads and HTML. The one-time setup must create a
 * comparer first; if the compare service cannot be reached, every test is skipped rather than
 * failed. The expected counts depend on the exact sample documents, so the numbers change whenever
 * those files do.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using CompareProxy.ChangeSummary;
using CompareProxy.Support;
using NUnit.Framework;
using Taldetix.Document.Services.Compare;
using Taldetix.FPSCore.Classes;
using Taldetix.FPSCore.Classes.Conversion;
using Taldetix.RedlineML.ObjectModel;

namespace TestCompareProxy
{
    /// <summary>
    /// Tests share no state: each builds its own MemoryStorage and runner, so they can run in any
    /// order. Every successful comparison is expected to leave exactly five items in storage, so a
    /// change in what a run stores breaks all of these tests at once.
    /// </summary>
    [TestFixture]
    public class TestUICompare : TestCompareBase
    {
        /// <summary>
        /// Runs once before any test in the fixture. Because it throws IgnoreException, NUnit marks
        /// the whole fixture as ignored instead of reporting failures when no service is available.
        /// </summary>
        [OneTimeSetUp]
        public void Setup()
        {
            // The comparer itself is thrown away; creating it only proves the endpoint is
            // reachable with the settings in the configuration file.
            try
            {
                // The false argument is passed through as it stands; the call is made for its
                // exceptions, not its result.
                CompareProxy.ComparerFactory.CreateComparer(ConfigurationManager.AppSettings, false);
            }
            catch (System.ServiceModel.EndpointNotFoundException)
            {
                // A missing endpoint is reported as a skip with a readable reason.
                throw new IgnoreException("Compare service is not running");
            }
            catch (FileNotFoundException)
            {
                // A FileNotFoundException raised while creating the comparer is treated the same
                // way as a missing endpoint.
                throw new IgnoreException("Compare service is not running");
            }
        }

        /// <summary>
        /// Checks the swap-id slot of ComparisonStorage on its own, without running a comparison.
        /// </summary>
        [Test]
        public void TestSwapIdStorage()
        {
            // A fresh GUID is used as the comparison id, so nothing is stored under it yet.
            var storage = new MemoryStorage();

            var id = Guid.NewGuid().ToString();
            var cs = new ComparisonStorage(storage, id);

            // Before any set, the swap id reads back as null rather than an empty string.
            Assert.IsNull(cs.GetSwapId());

            cs.SetSwapId("ldksfjsldkfj");

            Assert.AreEqual("ldksfjsldkfj", cs.GetSwapId());

            // A second set replaces the first value instead of adding to it.
            cs.SetSwapId("iorweoiru");

            Assert.AreEqual("iorweoiru", cs.GetSwapId());
        }

        /// <summary>
        /// Submits two documents by URL with every optional argument empty and checks the defaults
        /// that get recorded.
        /// </summary>
        [Test]
        public void TestCompareTwoDocsViaGet()
        {
            var storage = new MemoryStorage();
            var runner = new UIComparisonRunner(storage);

            // The eight string arguments are the base URI, the original URL, the modified URL, the
            // options, then the source and description for the original and for the modified
            // document, as the options test below shows.
            var result = runner.ExecuteGet(
                "http://localhost",
                "http://install.example/compare/SampleOriginal.doc", "http://install.example/compare/SampleModified.doc", "", "", "", "", "");

            // A successful run returns a CreatedResponse, and runner.Id then holds the id under
            // which the five items were stored.
            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);
            var id = runner.Id;

            var cs = new ComparisonStorage(storage, id);
            Assert.IsNotNull(cs.GetOriginal());
            Assert.IsNotNull(cs.GetModified());
            var info = cs.GetInfo();
            Assert.IsNotNull(info);
            Assert.IsNotNull(info.OriginalDocumentInfo);
            Assert.IsNotNull(info.ModifiedDocumentInfo);

            // With empty source and description arguments, the test expects the source to stay
            // empty while the descriptions fall back to the fixed labels checked here.
            Assert.AreEqual("", info.OriginalDocumentInfo.DocumentSource);
            Assert.AreEqual("", info.ModifiedDocumentInfo.DocumentSource);
            Assert.AreEqual("Original Document", info.OriginalDocumentInfo.DocumentDescription);
            Assert.AreEqual("Modified Document", info.ModifiedDocumentInfo.DocumentDescription);
        }

        /// <summary>
        /// Same URL path, now with option text and explicit document info, then opens the produced
        /// docx to check the rendered content.
        /// </summary>
        [Test]
        public void TestCompareTwoDocsViaGetWithOptions()
        {
            var storage = new MemoryStorage();
            var runner = new UIComparisonRunner(storage);
            // These two DocumentInfo objects only hold the values to pass in and to look for
            // later; they are never stored themselves.
            var info1 = new DocumentInfo
            {
                DocumentDescription = "desc1",
                DocumentSource = @"c:\source1.doc"
            };
            var info2 = new DocumentInfo
            {
                DocumentDescription = "desc2",
                DocumentSource = @"c:\source2.doc"
            };
            // Options use the semicolon-separated name=value form; the rendering set name is a
            // distinctive word so it can be found in the output text.
            var options = "Include Redline Statistics=1;Rendering Set Name=Hippogriffs";

            var result = runner.ExecuteGet(
                "http://localhost",
                "http://install.example/compare/SampleOriginal.doc", "http://install.example/compare/SampleModified.doc",
                options,
                info1.DocumentSource, info1.DocumentDescription, info2.DocumentSource, info2.DocumentDescription);

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);
            var id = runner.Id;

            var cs = new ComparisonStorage(storage, id);
            Assert.IsNotNull(cs.GetOriginal());
            Assert.IsNotNull(cs.GetModified());
            var info = cs.GetInfo();
            Assert.IsNotNull(info);
            Assert.IsNotNull(info.OriginalDocumentInfo);
            Assert.IsNotNull(info.ModifiedDocumentInfo);

            // Picks the first stored key ending in docx; First throws if none exists, so a run
            // with no docx output fails here.
            var docxStream = storage.Get(storage.List("").First(x => x.EndsWith("docx")));
            var ms = new MemoryStream();
            // The copy is waited on synchronously, and Position is reset to 0 afterwards, because
            // Aspose.Words reads from the current position and would otherwise start at the end of
            // the copied data.
            docxStream.CopyToAsync(ms).Wait();
            ms.Position = 0;
            var doc = new Aspose.Words.Document(ms);
            // Seventeen pages is what the sample pair yields; a different sample or rendering
            // changes this number.
            Assert.AreEqual(17, doc.PageCount);
            var text = doc.GetText();

            // The text checks run only when this capability check returns true; otherwise only the
            // page count is verified.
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
        /// Repeats the previous test but sends the options as JSON, so ExecuteGet is expected to
        /// accept both the semicolon form and JSON with the same result.
        /// </summary>
        [Test]
        public void TestCompareTwoDocsViaGetWithOptionsJson()
        {
            var storage = new MemoryStorage();
            var runner = new UIComparisonRunner(storage);
            var info1 = new DocumentInfo
            {
                DocumentDescription = "desc1",
                DocumentSource = @"c:\source1.doc"
            };
            var info2 = new DocumentInfo
            {
                DocumentDescription = "desc2",
                DocumentSource = @"c:\source2.doc"
            };
            var options = "Include Redline Statistics=1;Rendering Set Name=Hippogriffs";

            // CompareOptions.Parse turns the name=value text into an options object, and ToJson
            // serialises it, so both tests describe the same settings.
            var result = runner.ExecuteGet(
                "http://localhost",
                "http://install.example/compare/SampleOriginal.doc", "http://install.example/compare/SampleModified.doc",
                Taldetix.FCS.Base.CompareOptions.Parse(options).ToJson(),
                info1.DocumentSource, info1.DocumentDescription, info2.DocumentSource, info2.DocumentDescription);

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);
            var id = runner.Id;

            var cs = new ComparisonStorage(storage, id);
            Assert.IsNotNull(cs.GetOriginal());
            Assert.IsNotNull(cs.GetModified());
            var info = cs.GetInfo();
            Assert.IsNotNull(info);
            Assert.IsNotNull(info.OriginalDocumentInfo);
            Assert.IsNotNull(info.ModifiedDocumentInfo);

            var docxStream = storage.Get(storage.List("").First(x => x.EndsWith("docx")));
            var ms = new MemoryStream();
            docxStream.CopyToAsync(ms).Wait();
            ms.Position = 0;
            var doc = new Aspose.Words.Document(ms);
            Assert.AreEqual(17, doc.PageCount);
            var text = doc.GetText();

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
        /// Submits two files through the form path; each GetFile call supplies a file and the
        /// description given as its second argument.
        /// </summary>
        [Test]
        public void TestCompareTwoDocsViaPost()
        {
            var storage = new MemoryStorage();
            var runner = new UIComparisonRunner(storage);

            // MockFormDataProvider stands in for posted form data, so ExecutePost runs without an
            // HTTP request.
            var result = runner.ExecutePost(new MockFormDataProvider(
                GetFile("tetrisoriginal.docx", "original"),
                GetFile("tetrismodified.docx", "modified")));

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);

            var id = runner.Id;

            var cs = new ComparisonStorage(storage, id);
            Assert.IsNotNull(cs.GetOriginal());
            Assert.IsNotNull(cs.GetModified());
            var info = cs.GetInfo();
            Assert.IsNotNull(info);
            Assert.IsNotNull(info.OriginalDocumentInfo);
            Assert.IsNotNull(info.ModifiedDocumentInfo);
            // For posted files, the test expects each file name to become the document source and
            // the second GetFile argument to become the description.
            Assert.AreEqual("tetrisoriginal.docx", info.OriginalDocumentInfo.DocumentSource);
            Assert.AreEqual("tetrismodified.docx", info.ModifiedDocumentInfo.DocumentSource);
            Assert.AreEqual("original", info.OriginalDocumentInfo.DocumentDescription);
            Assert.AreEqual("modified", info.ModifiedDocumentInfo.DocumentDescription);
        }

        /// <summary>
        /// Same as the previous test, but the third GetFile argument is an empty string, and the
        /// recorded sources are expected to be empty as well.
        /// </summary>
        [Test]
        public void TestCompareTwoDocsViaPostEmptyFilenames()
        {
            var storage = new MemoryStorage();

            var runner = new UIComparisonRunner(storage);

            var result = runner.ExecutePost(new MockFormDataProvider(
                GetFile("tetrisoriginal.docx", "original", ""),
                GetFile("tetrismodified.docx", "modified", "")));

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);

            var id = runner.Id;

            var cs = new ComparisonStorage(storage, id);
            Assert.IsNotNull(cs.GetOriginal());
            Assert.IsNotNull(cs.GetModified());
            var info = cs.GetInfo();
            Assert.IsNotNull(info);
            Assert.IsNotNull(info.OriginalDocumentInfo);
            Assert.IsNotNull(info.ModifiedDocumentInfo);
            // Descriptions still come through when the file names are empty.
            Assert.AreEqual("", info.OriginalDocumentInfo.DocumentSource);
            Assert.AreEqual("", info.ModifiedDocumentInfo.DocumentSource);
            Assert.AreEqual("original", info.OriginalDocumentInfo.DocumentDescription);
            Assert.AreEqual("modified", info.ModifiedDocumentInfo.DocumentDescription);
        }

        /// <summary>
        /// Checks that a suggested change shows up both in the change summary tree and among the
        /// change locations.
        /// </summary>
        [Test]
        public void TestSuggestedChangeLocations()
        {
            var storage = new MemoryStorage();
            // The runner is named done here but is used exactly like the runner in the other
            // tests.
            var done = new UIComparisonRunner(storage);

            var result = done.ExecutePost(new MockFormDataProvider(
                GetFile(@"AllDoc\DeltaView Original Document.doc", "original"),
                GetFile(@"AllDoc\DeltaView Original Document_MC.doc", "modified")));

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);
            var id = done.Id;
            var act = new ComparisonActions(storage, id);

            var root = act.ChangeSummary();
            // The summary root is expected to have two groups, one of which has "Suggested" in its
            // name; First throws if no such group exists.
            Assert.AreEqual(2, root.children.Length);

            var footnoteTextNode = root.children.First(x => x.name.Contains("Suggested"));
            Assert.AreEqual(1, footnoteTextNode.children.Length);
            // The suggestion sits two levels below its group: the group's only child, then that
            // child's first child.
            var node = footnoteTextNode.children[0].children[0];
            Assert.IsInstanceOf<SummarySuggestionNode>(node);
            // The marked-up text pairs a del span and an ins span, each tagged with its own chnum,
            // for the replaced word.
            Assert.AreEqual(@"<span><span class=""del"" chnum=""1"">BONDS</span><span class=""ins"" chnum=""2"">NOTES</span></span>", (node as SummarySuggestionNode).MarkedUpChangeText);

            var suggestions = act.ChangeLocations();
            // Suggestions are told apart from ordinary changes by a negative ChangeNumber; here 15
            // locations are expected, one of them negative.
            Assert.AreEqual(15, suggestions.Changes.Count);
            Assert.AreEqual(1, suggestions.Changes.Count(x => x.ChangeNumber < 0));
            var sugg = suggestions.Changes.First(x => x.ChangeNumber < 0);
            Assert.IsNotNull(sugg.StartPos);
            Assert.IsNotNull(sugg.EndPos);
            // The suggestion is expected to start on page 1 with both a location and a paragraph
            // box filled in.
            Assert.AreEqual(1, sugg.StartPos.PageNumber);
            Assert.IsNotNull(sugg.StartPos.Location);
            Assert.IsNotNull(sugg.StartPos.ParagraphBox);
        }

        /// <summary>
        /// Like the previous test, but the sample pair produces two suggestions grouped under a
        /// single summary node.
        /// </summary>
        [Test]
        public void TestTwoSuggestedChangeLocations()
        {
            var storage = new MemoryStorage();
            var done = new UIComparisonRunner(storage);

            var result = done.ExecutePost(new MockFormDataProvider(
                GetFile(@"AllDoc\DeltaView Original Document_MoreBonds.doc", "original"),
                GetFile(@"AllDoc\DeltaView Original Document_MC2.doc", "modified")));

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);
            var id = done.Id;
            var act = new ComparisonActions(storage, id);

            var root = act.ChangeSummary();
            Assert.AreEqual(2, root.children.Length);

            var footnoteTextNode = root.children.First(x => x.name.Contains("Suggested"));
            Assert.AreEqual(1, footnoteTextNode.children.Length);
            var node0 = footnoteTextNode.children[0];
            // Here the group's child is a plain SummaryNode holding two suggestion nodes instead
            // of a single one.
            Assert.IsInstanceOf<SummaryNode>(node0);

            Assert.AreEqual(2, node0.children.Length);

            var node = node0.children[0];
            Assert.IsInstanceOf<SummarySuggestionNode>(node);
            Assert.AreEqual(@"<span><span class=""del"" chnum=""1"">BONDS</span><span class=""ins"" chnum=""2"">NOTES</span></span>", (node as SummarySuggestionNode).MarkedUpChangeText);

            var suggestions = act.ChangeLocations();
            // Eighteen locations in total, two of them with negative change numbers, one per
            // suggestion.
            Assert.AreEqual(18, suggestions.Changes.Count);
            Assert.AreEqual(2, suggestions.Changes.Count(x => x.ChangeNumber < 0));
            var sugg = suggestions.Changes.First(x => x.ChangeNumber < 0);
            Assert.IsNotNull(sugg.StartPos);
            Assert.IsNotNull(sugg.EndPos);
            Assert.AreEqual(1, sugg.StartPos.PageNumber);
            Assert.IsNotNull(sugg.StartPos.Location);
            Assert.IsNotNull(sugg.StartPos.ParagraphBox);
        }

        /// <summary>
        /// Checks that moved text is reported as a move, both in the RedlineML and in the change
        /// counts.
        /// </summary>
        [Test]
        public void TestWeGetMoves()
        {
            var storage = new MemoryStorage();
            var runner = new UIComparisonRunner(storage);

            var result = runner.ExecutePost(new MockFormDataProvider(
                GetFile(@"tetrisoriginal.docx", "original"),
                GetFile(@"tetrisoriginal_move.docx", "modified")));

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);

            var id = runner.Id;
            var act = new ComparisonActions(storage, id);

            var cs = new ComparisonStorage(storage, id);
            var redlineml = cs.GetRedlineML();
            // Descendants walks the whole RedlineML tree, and OfType keeps only Change elements,
            // in document order.
            var changes = redlineml.Descendants().OfType<Taldetix.RedlineML.ObjectModel.Change>().ToList();
            Assert.AreEqual(ChangeType.Move, changes[0].Type);

            var counts = act.ChangeCount();
            // The move is expected to count as two changes, and both of them count as moves.
            Assert.AreEqual(2, counts.total);
            Assert.AreEqual(2, counts.moves);
        }

        /// <summary>
        /// Checks that a header change appears in the summary under a group whose name contains
        /// "Header".
        /// </summary>
        [Test]
        public void TestHeaderLocations()
        {
            var storage = new MemoryStorage();
            var runner = new UIComparisonRunner(storage);

            var result = runner.ExecutePost(new MockFormDataProvider(
            GetFile("Header1.docx", "original"),
            GetFile("Header2.docx", "modified")));

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);

            var id = runner.Id;
            var actions = new ComparisonActions(storage, id);

            var cs = new ComparisonStorage(storage, id);
            var redlineml = cs.GetRedlineML();

            // HTML is requested for pages 1 to 2 before the summary and locations are read.
            actions.Html(@"http://localhost", 1, 2);

            var changes = redlineml.Descendants().OfType<Taldetix.RedlineML.ObjectModel.Change>().ToList();
            // The RedlineML for the header pair is expected to hold exactly two changes.
            Assert.AreEqual(2, changes.Count);
            var root = actions.ChangeSummary().children;
            SummaryNode headers = root.First(x => x.name.Contains("Header"));
            Assert.AreEqual(1, headers.children.Length);
            var allChanges = actions.ChangeLocations();
            // Links the summary to the locations through FirstChangeNumber; the cast yields null
            // for any other node type, and First throws when no location has that number.
            var header = allChanges.Changes.First(x => x.ChangeNumber == (headers.children[0] as SummaryChangeNode).FirstChangeNumber);
        }

        /// <summary>
        /// Checks where a footnote change is placed on the page.
        /// </summary>
        [Test]
        public void TestFootnoteLocations()
        {
            var storage = new MemoryStorage();
            var runner = new UIComparisonRunner(storage);

            var result = runner.ExecutePost(new MockFormDataProvider(
            GetFile("0 - flatworm.docx", "original"),
            GetFile("0a - flatworm.docx", "modified")));

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);

            var id = runner.Id;
            var actions = new ComparisonActions(storage, id);

            var cs = new ComparisonStorage(storage, id);
            var redlineml = cs.GetRedlineML();
            var changes = redlineml.Descendants().OfType<Taldetix.RedlineML.ObjectModel.Change>().ToList();
            // Nine changes in the RedlineML, two of which the summary places under a group whose
            // name contains "Footnote".
            Assert.AreEqual(9, changes.Count);
            var root = actions.ChangeSummary().children;
            SummaryNode footnotes = root.First(x => x.name.Contains("Footnote"));
            Assert.AreEqual(2, footnotes.children.Length);
            var allChanges = actions.ChangeLocations();
            // The first footnote summary entry is matched to its location by FirstChangeNumber.
            var footnote = allChanges.Changes.First(x => x.ChangeNumber == (footnotes.children[0] as SummaryChangeNode).FirstChangeNumber);
            Assert.AreEqual(1, footnote.StartPos.PageNumber);
            // The footnote change is expected on page 1, with a Top value of at least 0.86.
            Assert.GreaterOrEqual(footnote.StartPos.Location.Top, 0.86);
        }

        /// <summary>
        /// Checks that swapping creates a second comparison with the documents reversed, and that
        /// swapping that one returns to the first.
        /// </summary>
        [Test]
        public void TestSwap()
        {
            var storage = new MemoryStorage();
            var runner = new UIComparisonRunner(storage);

            var result = runner.ExecutePost(new MockFormDataProvider(
                GetFile(@"tetrisoriginal.docx", "original"),
                GetFile(@"tetrisoriginal_move.docx", "modified")));

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);

            var id = runner.Id;
            var act = new ComparisonActions(storage, id);
            // The original info is read before swapping, so it can be compared with the swapped
            // comparison afterwards.
            var info = act.GetInfo();
            var swapped = act.Swap(@"http://localhost");
            Assert.IsInstanceOf<CreatedResponse>(swapped);
            // The new comparison's id is the last path segment of the CreatedResponse URI.
            var swappedId = (swapped as CreatedResponse).Uri.ToString().Split('/').Last();
            Assert.IsNotNull(swappedId);
            Assert.IsNotEmpty(swappedId);
            var sca = new ComparisonActions(storage, swappedId);
            // PageRatios is only called on the swapped comparison; its result is not checked.
            sca.PageRatios();
            var origInfo = info.OriginalDocumentInfo;
            var modInfo = info.ModifiedDocumentInfo;
            // Sources are expected to trade places: the first comparison's original becomes the
            // swapped comparison's modified, and the reverse.
            Assert.AreEqual(origInfo.DocumentSource, sca.GetInfo().ModifiedDocumentInfo.DocumentSource);
            Assert.AreEqual(modInfo.DocumentSource, sca.GetInfo().OriginalDocumentInfo.DocumentSource);
            // Swapping the swapped comparison is expected to give back the first id rather than
            // create a third comparison, which relies on the swap id kept in storage.
            Assert.AreEqual((sca.Swap(@"http://localhost") as CreatedResponse).Uri.ToString().Split('/').Last(), id);
        }

        /// <summary>
        /// Checks that three deleted paragraphs give three separate delete changes, each with its
        /// own summary entry.
        /// </summary>
        [Test]
        public void TestDeleteSeveralParas()
        {
            var storage = new MemoryStorage();

            var runner = new UIComparisonRunner(storage);

            var result = runner.ExecutePost(new MockFormDataProvider(
                GetFile(@"tetrisoriginal.docx", "original"),
                GetFile(@"tetrisoriginal_del3.docx", "modified")));

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);

            var id = runner.Id;
            var act = new ComparisonActions(storage, id);

            var cs = new ComparisonStorage(storage, id);
            var redlineml = cs.GetRedlineML();
            var changes = redlineml.Descendants().OfType<Taldetix.RedlineML.ObjectModel.Change>().ToList();
            // The first change in document order must be a deletion, and there must be three
            // changes in total.
            Assert.AreEqual(ChangeType.Delete, changes[0].Type);
            Assert.AreEqual(3, changes.Count);

            var counts = act.ChangeCount();
            Assert.AreEqual(3, counts.total);
            Assert.AreEqual(3, counts.deletions);

            // The first summary group is expected to list all three deletions as separate
            // children.
            var node = act.ChangeSummary().children[0];
            Assert.AreEqual(3, node.children.Length);
        }

        /// <summary>
        /// The pair from the delete test in the opposite order: the shorter document goes first, so
        /// the missing paragraphs appear as three insertions.
        /// </summary>
        [Test]
        public void TestInsertSeveralParas()
        {
            var storage = new MemoryStorage();
            var runner = new UIComparisonRunner(storage);

            var result = runner.ExecutePost(new MockFormDataProvider(
                GetFile(@"tetrisoriginal_del3.docx", "modified"),
                GetFile(@"tetrisoriginal.docx", "original")));

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);

            var id = runner.Id;
            var act = new ComparisonActions(storage, id);

            var cs = new ComparisonStorage(storage, id);
            var redlineml = cs.GetRedlineML();
            var changes = redlineml.Descendants().OfType<Taldetix.RedlineML.ObjectModel.Change>().ToList();
            Assert.AreEqual(ChangeType.Insert, changes[0].Type);
            Assert.AreEqual(3, changes.Count);

            var counts = act.ChangeCount();
            Assert.AreEqual(3, counts.total);
            Assert.AreEqual(3, counts.insertions);

            var node = act.ChangeSummary().children[0];
            // The three insertions give three children in the first summary group, as the three
            // deletions did above.
            Assert.AreEqual(3, node.children.Length);
        }

        /// <summary>
        /// A larger pair in which most changes are insertions; the last summary group is expected
        /// to hold at least six entries.
        /// </summary>
        [Test]
        public void TestMergedChangesOdd()
        {
            var storage = new MemoryStorage();
            var runner = new UIComparisonRunner(storage);

            var result = runner.ExecutePost(new MockFormDataProvider(
                GetFile(@"orig_big_odd.docx", "modified"),
                GetFile(@"mod_big_odd.docx", "original")));

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);

            var id = runner.Id;
            var act = new ComparisonActions(storage, id);

            var cs = new ComparisonStorage(storage, id);
            var redlineml = cs.GetRedlineML();
            var changes = redlineml.Descendants().OfType<Taldetix.RedlineML.ObjectModel.Change>().ToList();
            // The RedlineML change count and ChangeCount's total must agree, at 32.
            Assert.AreEqual(32, changes.Count);

            var counts = act.ChangeCount();
            Assert.AreEqual(32, counts.total);
            Assert.AreEqual(27, counts.insertions);
            // 27 insertions plus 5 deletions make up all 32 changes, so no other change type is
            // expected.
            Assert.AreEqual(5, counts.deletions);

            var node = act.ChangeSummary().children.Last();
            Assert.GreaterOrEqual(node.children.Length, 6);
        }

        /// <summary>
        /// Like the insert test, but the second document has numbered paragraphs, which produces
        /// many more changes.
        /// </summary>
        [Test]
        public void TestInsertSeveralParasNumbered()
        {
            var storage = new MemoryStorage();
            var runner = new UIComparisonRunner(storage);

            var result = runner.ExecutePost(new MockFormDataProvider(
                GetFile(@"tetrisoriginal_del3.docx", "modified"),
                GetFile(@"tetrismodified_nums.docx", "original")));

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);

            var id = runner.Id;
            var act = new ComparisonActions(storage, id);

            var cs = new ComparisonStorage(storage, id);
            var redlineml = cs.GetRedlineML();
            var changes = redlineml.Descendants().OfType<Taldetix.RedlineML.ObjectModel.Change>().ToList();
            Assert.AreEqual(ChangeType.Insert, changes[0].Type);
            Assert.AreEqual(31, changes.Count);

            var counts = act.ChangeCount();
            Assert.AreEqual(31, counts.total);
            // 28 of the 31 changes are insertions, so three are of some other type; the first
            // summary group is expected to have 22 entries.
            Assert.AreEqual(28, counts.insertions);

            var node = act.ChangeSummary().children[0];
            Assert.AreEqual(22, node.children.Length);
        }

        /// <summary>
        /// Runs the main ComparisonActions calls on one comparison: counts, locations, summary,
        /// each download format, HTML, page ratios, track changes and a resource.
        /// </summary>
        [Test]
        public void TestComparisonActions()
        {
            var storage = new MemoryStorage();
            var runner = new UIComparisonRunner(storage);

            var result = runner.ExecutePost(new MockFormDataProvider(
                GetFile(@"tetrisoriginal.docx", "original"),
                GetFile(@"tetrismodified.docx", "modified")));

            Assert.IsInstanceOf<CreatedResponse>(result);
            Assert.AreEqual(5, storage.Count);

            var id = runner.Id;
            var act = new ComparisonActions(storage, id);

            var count = act.ChangeCount();
            // The sample pair has three changes, and ChangeLocations is expected to return one
            // location for each.
            Assert.AreEqual(3, count.total);

            var locs = act.ChangeLocations();
            Assert.IsNotNull(locs);
            Assert.AreEqual(3, locs.Changes.Count);

            var summ = act.ChangeSummary();
            Assert.IsNotNull(summ);
            Assert.AreEqual(1, summ.children.Length);
            

            // Each download is checked by its content disposition and by its file signature: PDF
            // starts with %PDF, RTF with {\rtf, and docx, being a ZIP package, with PK.
            var cr = (act.Download(@"pdf") as CompressedStreamResponse);
            Assert.IsNotNull(cr);
            Assert.IsTrue(cr.ContentDisposition.Contains(".pdf"));
            Assert.IsTrue(ReadFromStream(cr.Stream, 4) == @"%PDF");

            var cr3 = (act.Download(@"rtf") as CompressedStreamResponse);
            Assert.IsNotNull(cr3);
            Assert.IsTrue(cr3.ContentDisposition.Contains(".rtf"));
            Assert.IsTrue(ReadFromStream(cr3.Stream, 5) == @"{\rtf");

            var cr2 = (act.Download(@"docx") as CompressedStreamResponse);
            Assert.IsNotNull(cr2);
            Assert.IsTrue(cr2.ContentDisposition.Contains(".docx"));
            
            Assert.IsTrue(ReadFromStream(cr2.Stream, 2) == @"PK");

            // The doubled braces in the interpolated string produce a literal {id} placeholder in
            // the URL; the page range 1 to Int32.MaxValue asks for every page.
            var htmlStream = (act.Html($@"http://localhost:1234/api/comparison/{{id}}", 1, Int32.MaxValue) as CompressedStreamResponse);
            Assert.IsNotNull(htmlStream);
            // Inline HTML is expected to have no content disposition and a text/html content type,
            // with an html tag somewhere in its first 1024 characters.
            Assert.IsNull(htmlStream.ContentDisposition);
            Assert.AreEqual(@"text/html", htmlStream.ContentType);
            Assert.IsTrue(ReadFromStream(htmlStream.Stream, 1024).Contains("<html"));

            var pr = act.PageRatios();
            Assert.IsNotNull(pr);
            // The sample renders to four pages, so four page ratios are expected.
            Assert.AreEqual(4, pr.pages.Count);

            // TrackChanges is expected to return a docx, checked by its extension and its ZIP
            // signature.
            var ti = (act.TrackChanges() as CompressedStreamResponse);
            Assert.IsNotNull(ti);
            Assert.IsTrue(ti.ContentDisposition.Contains(".docx"));
            Assert.IsTrue(ReadFromStream(ti.Stream, 2) == @"PK");

            // The resource path starts with the same 1 and Int32.MaxValue range as the Html call
            // above; the returned stylesheet must contain the .awspan class.
            var res = act.Resource("1_2147483647/styles.css");
            var css = (res as CompressedStreamResponse);
            Assert.IsNotNull(css);
            Assert.IsTrue(ReadFromStream(css.Stream, 1024).Contains(".awspan"));
        }
    }
}
