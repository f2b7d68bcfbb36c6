/*
 * Tests the comparison's change endpoints by putting a RedlineML file into in-memory storage under
 * the id "c1" and calling ComparisonActions on that id. StoredComparison copies a file from the
 * Test Documents folder into that storage. The track-changes tests also store "c1/original" and
 * "c1/modified" documents built by Docx, because TrackChanges reads them alongside the RedlineML.
 * Each track-changes result is opened with the Open XML SDK and checked for its deleted runs,
 * inserted runs and paragraph marks.
 */
using System.IO;
using System.Linq;
using System.Text;
using CompareProxy.ChangeSummary;
using CompareProxy.Support;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using NUnit.Framework;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace TestCompareProxy
{
    /// <summary>The viewer's change endpoints (changecount, changesummary, changelocations' search infos, trackchanges) on stored RedlineML.</summary>
    [TestFixture]
    public class ChangeEndpointTests
    {
        /// <summary>
        /// Resolved three directories above the test assembly, so it depends on the build output
        /// staying at that depth below the project.
        /// </summary>
        private static readonly string TestDocuments = Path.Combine(TestCompareBase.AssemblyDirectory, "..", "..", "..", "Test Documents");

        /// <summary>
        /// The storage key prefix "c1" must match the id passed to ComparisonActions, or the
        /// actions find no RedlineML. Storage is passed in so callers can add more keys for the
        /// same id.
        /// </summary>
        private static ComparisonActions StoredComparison(MemoryStorage storage, string redlineMl)
        {
            storage.Store("c1/RedlineML.xml", new MemoryStream(File.ReadAllBytes(Path.Combine(TestDocuments, redlineMl))));
            return new ComparisonActions(storage, "c1");
        }

        [Test]
        public void ChangeCountCountsEachKind()
        {
            // For this file the total of 14 equals 7 insertions plus 5 deletions plus 2 moves.
            var counts = StoredComparison(new MemoryStorage(), "RedlineMl.xml").ChangeCount();
            Assert.AreEqual(14, counts.total);
            Assert.AreEqual(7, counts.insertions);
            Assert.AreEqual(5, counts.deletions);
            Assert.AreEqual(2, counts.moves);
        }

        [Test]
        public void ChangeSummaryHasStoryHeadingsWithMarkedUpChanges()
        {
            var root = StoredComparison(new MemoryStorage(), "RedlineMl.xml").ChangeSummary();
            Assert.IsTrue(root.children.Any(x => x.name.Contains("Header")));
            Assert.IsTrue(root.children.Last().name.Contains("Main Document"));
            // Single is used at both levels, so the footnote heading must be unique and hold
            // exactly one child. The cast fails if that child is some other node type.
            var footnote = (SummaryChangeNode)root.children.Single(x => x.name.Contains("Footnote")).children.Single();
            Assert.AreEqual(11, footnote.FirstChangeNumber);
            // Each run is wrapped in a span. Only the inserted run gets class "ins", and its chnum
            // of 11 equals FirstChangeNumber above.
            Assert.AreEqual(@"<span><span>See the </span><span class=""ins"" chnum=""11"">final </span><span>offering circular.</span></span>", footnote.MarkedUpChangeText);
        }

        [Test]
        public void SearchInfoLocatesTheUnchangedOccurrence()
        {
            using (var stream = File.OpenRead(Path.Combine(TestDocuments, "RedlineMl_MC.xml")))
            {
                // Single requires this file to give exactly one search info.
                var info = ChangeInfoGenerator.GetSearchInfos(stream).Single();
                Assert.AreEqual(1, info.ReferenceChangeNumber);
                Assert.AreEqual("BONDS", info.SearchText);
                // "THE BONDSNOTES" + paragraph end, then "The issue price of the " before it.
                Assert.AreEqual(38, info.OffsetInRedlineML);
                // The change begins after "THE ", which is 4 characters, so 38 - 4 = 34.
                Assert.AreEqual(34, info.OffsetFromChangeStart);
            }
        }

        [Test]
        public void TrackChangesGivesTheChangesAsRevisions()
        {
            // TrackChanges needs the two source documents as well as the RedlineML, so both are
            // stored under the same "c1" prefix.
            var storage = new MemoryStorage();
            var act = StoredComparison(storage, "RedlineMl_MC.xml");
            // The second paragraph is the same in both sources, so its "BONDS" must come out
            // unmarked.
            storage.Store("c1/original", Docx("THE BONDS", "The issue price of the BONDS is 100 per cent.", "Interest is paid on 1 March."));
            storage.Store("c1/modified", Docx("THE NOTES", "The issue price of the BONDS is 100 per cent.", "Interest is paid each year on 1 March."));

            // The response is a stream holding a .docx, which is opened read-only below.
            var response = (CompressedStreamResponse)act.TrackChanges();
            using (var doc = WordprocessingDocument.Open(response.Stream, false))
            {
                var body = doc.MainDocumentPart.Document.Body;
                // Exactly one deleted run is expected. The unchanged "BONDS" of the second
                // paragraph must not appear here.
                CollectionAssert.AreEqual(new[] { "BONDS" }, body.Descendants<W.DeletedRun>().Select(x => x.InnerText));
                CollectionAssert.AreEqual(new[] { "NOTES", "each year " }, body.Descendants<W.InsertedRun>().Select(x => x.InnerText));
                // Deleted and inserted text sit side by side in the first paragraph: "THE " +
                // "BONDS" + "NOTES".
                Assert.AreEqual("THE BONDSNOTES", body.Elements<W.Paragraph>().First().InnerText);
            }
        }

        [Test]
        public void TrackChangesGivesAParagraphInsertedAfterARemovedOneItsOwnMark()
        {
            var storage = new MemoryStorage();
            // Inline RedlineML with a deleted paragraph (mark="del", change 1) followed directly
            // by an inserted one (mark="ins", change 2).
            storage.Store("c1/RedlineML.xml", new MemoryStream(Encoding.UTF8.GetBytes("<RedlineML><part type=\"body\"><p><t>Alpha one.</t></p><p mark=\"del\"><del n=\"1\">This clause will be removed.</del></p>"
                + "<p mark=\"ins\"><ins n=\"2\">A new clause is added here.</ins></p><p><t>Omega end.</t></p></part></RedlineML>")));
            storage.Store("c1/original", Docx("Alpha one.", "This clause will be removed.", "Omega end."));
            storage.Store("c1/modified", Docx("Alpha one.", "A new clause is added here.", "Omega end."));

            var response = (CompressedStreamResponse)new ComparisonActions(storage, "c1").TrackChanges();
            using (var doc = WordprocessingDocument.Open(response.Stream, false))
            {
                var inserted = doc.MainDocumentPart.Document.Body.Elements<W.Paragraph>().Single(p => p.InnerText == "A new clause is added here.");
                // The paragraph mark's run properties record whether the paragraph itself was
                // inserted or deleted.
                var mark = inserted.ParagraphProperties.ParagraphMarkRunProperties;
                // Exactly one w:ins and no w:del are allowed, so the inserted paragraph must not
                // take the mark of the removed paragraph before it.
                Assert.AreEqual(1, mark.Elements<W.Inserted>().Count());
                Assert.IsEmpty(mark.Elements<W.Deleted>());
            }
        }

        [Test]
        public void TrackChangesOnAComparisonOfPdfsGivesTheirText()
        {
            // The PDFs are read from the service project's Content folder, two levels above Test
            // Documents.
            var content = Path.Combine(TestDocuments, "..", "..", "CompareProxy", "Content");
            var storage = new MemoryStorage();
            // One paragraph with "Monday " deleted as change 1 and "Tuesday " inserted as change
            // 2. The sources stored next are PDFs, not .docx files.
            storage.Store("c1/RedlineML.xml", new MemoryStream(Encoding.UTF8.GetBytes("<RedlineML><part type=\"body\"><p><t>Sample agreement The parties agree to meet every </t>"
                + "<del n=\"1\">Monday </del><ins n=\"2\">Tuesday </ins><t>at ten. Payment is due within thirty days. This clause will be removed.</t></p></part></RedlineML>")));
            storage.Store("c1/original", new MemoryStream(File.ReadAllBytes(Path.Combine(content, "original.pdf"))));
            storage.Store("c1/modified", new MemoryStream(File.ReadAllBytes(Path.Combine(content, "modified.pdf"))));

            var response = (CompressedStreamResponse)new ComparisonActions(storage, "c1").TrackChanges();
            using (var doc = WordprocessingDocument.Open(response.Stream, false))
            {
                var body = doc.MainDocumentPart.Document.Body;
                // Only the two words are marked, so the text taken from the PDFs must line up with
                // the RedlineML around them.
                CollectionAssert.AreEqual(new[] { "Monday " }, body.Descendants<W.DeletedRun>().Select(x => x.InnerText));
                CollectionAssert.AreEqual(new[] { "Tuesday " }, body.Descendants<W.InsertedRun>().Select(x => x.InnerText));
            }
        }

        /// <summary>
        /// Builds a .docx with one paragraph per string, each a single run. Space is set to
        /// preserve so leading and trailing spaces survive.
        /// </summary>
        private static Stream Docx(params string[] paragraphs)
        {
            var ms = new MemoryStream();
            using (var doc = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document))
            {
                // Disposing the document at the end of this using block writes the package into
                // ms.
                doc.AddMainDocumentPart().Document = new W.Document(new W.Body(paragraphs.Select(p => new W.Paragraph(new W.Run(new W.Text(p) { Space = SpaceProcessingModeValues.Preserve })))));
            }
            // Rewound because writing leaves the position at the end, and readers of the stored
            // stream start from its current position.
            ms.Position = 0;
            return ms;
        }
    }
}
