/*
 * Runs the comparison in this process by handing a ComparisonJob to CompositorHelper.Compose. The
 * tests then check the summary counts, the numbered RedlineML elements and the redline bytes for
 * RTF, DOCX and PDF output. Convert passes both inputs through
 * RtfConversion.ConvertToCompareCompatibleFormat, which records each input's file type and
 * conversion flags on its ConversionData entry. The last two tests confirm that Comparer.Execute
 * and the out-of-process helper both refuse without a licence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using CompareProxy.ChangeSummary;
using NUnit.Framework;
using Taldetix.Document.Services.Compare;
using Taldetix.Document.Services.Utilities;

namespace TestCompareProxy
{
    /// <summary>
    /// The comparison pipeline of Taldetix.Document.Services.Compare. No licence is installed, so EngineWorker.exe refuses at start (its Main
    /// constructs CompositorHelper, the licence check, before serving the pipe) and ComparisonJob.Run checks again.
    /// The comparison tests therefore start behind that check: they call CompositorHelper.Compose, the engine driving
    /// that the worker runs once the check has passed, in this process.
    /// </summary>
    [TestFixture]
    public class ComparisonPipelineTests
    {
        /// <summary>
        /// Builds an RTF document with one paragraph per string.
        /// </summary>
        private static byte[] Rtf(params string[] paragraphs) => RtfConversion.ToRtf(paragraphs);

        /// <summary>A .docx with a header (rId8) and one footnote (w:id 1), referenced at the end of the first paragraph.</summary>
        private static byte[] Docx(string header, string footnote, params string[] paragraphs)
        {
            // The w and r namespace declarations are placed on every part's root element.
            const string ns = "xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"";
            // Builds one paragraph with a single space-preserving run. Extra markup, such as the
            // footnote reference run, goes after that run inside the same paragraph.
            string P(string text, string extra = "") => $"<w:p><w:r><w:t xml:space=\"preserve\">{text}</w:t></w:r>{extra}</w:p>";
            var ms = new MemoryStream();
            // leaveOpen keeps ms usable after the archive is disposed, and disposing writes the
            // zip's central directory.
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                void Add(string name, string xml)
                {
                    using (var w = new StreamWriter(zip.CreateEntry(name).Open())) w.Write(xml);
                }
                Add("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/><Override PartName=\"/word/header1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.header+xml\"/><Override PartName=\"/word/footnotes.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.footnotes+xml\"/></Types>");
                Add("_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
                // The header must be rId8 and the footnotes rId9 here, because the document's
                // sectPr points at rId8.
                Add("word/_rels/document.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId8\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/header\" Target=\"header1.xml\"/><Relationship Id=\"rId9\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/footnotes\" Target=\"footnotes.xml\"/></Relationships>");
                Add("word/header1.xml", $"<w:hdr {ns}>{P(header)}</w:hdr>");
                // The separator footnote with id 0 comes first, so the real footnote can keep id
                // 1, which the body references.
                Add("word/footnotes.xml", $"<w:footnotes {ns}><w:footnote w:type=\"separator\" w:id=\"0\">{P("")}</w:footnote><w:footnote w:id=\"1\">{P(footnote)}</w:footnote></w:footnotes>");
                // The footnote reference sits after the text of paragraphs[0], so at least one
                // paragraph must be given.
                Add("word/document.xml", $"<w:document {ns}><w:body>" + P(paragraphs[0], "<w:r><w:footnoteReference w:id=\"1\"/></w:r>") + string.Concat(paragraphs.Skip(1).Select(p => P(p)))
                    + "<w:sectPr><w:headerReference w:type=\"default\" r:id=\"rId8\"/></w:sectPr></w:body></w:document>");
            }
            return ms.ToArray();
        }

        private static ComparisonJobResult Compare(byte[] original, byte[] modified, ResponseOptions options)
        {
            // OptionsSetPath points at Standard.set, and CompareOptions is left empty.
            return CompositorHelper.Compose(new ComparisonJob
            {
                Original = original,
                Modified = modified,
                ResultsOptions = options,
                OptionsSetPath = CompositorHelper.ResolveFilename("RenderingSets/Standard.set"),
                CompareOptions = ""
            });
        }

        private static List<ConversionData> Convert(byte[] original, byte[] modified)
        {
            var data = new List<ConversionData>
            {
                new ConversionData { Data = original, DataType = FileRole.Original },
                new ConversionData { Data = modified, DataType = FileRole.Modified }
            };
            // The conversion works on the list in place, replacing Data and setting the flags that
            // the tests read.
            RtfConversion.ConvertToCompareCompatibleFormat(data, false, 0);
            return data;
        }

        private static void AssertCounts(string summary, int insertions, int deletions, int moves)
        {
            // The int casts throw if an attribute is missing, which also fails the test.
            var changes = XDocument.Parse(summary).Root.Element("Changes");
            Assert.AreEqual(insertions, (int)changes.Attribute("insertions"), summary);
            Assert.AreEqual(deletions, (int)changes.Attribute("deletions"), summary);
            Assert.AreEqual(moves, (int)changes.Attribute("moves"), summary);
        }

        [Test]
        public void RtfComparisonGivesRedlineRedlineMlAndSummary()
        {
            var original = Rtf("The quick brown fox jumps over the lazy dog.", "Alpha beta gamma delta.", "Keep this line.");
            var modified = Rtf("The quick red fox jumps over the lazy dog.", "Keep this line.", "Alpha beta gamma delta.");

            // "brown" becomes "red", and the "Alpha" line moves below "Keep this line".
            var result = Compare(original, modified, ResponseOptions.RedlinMlAndRtfAndSummary);

            AssertCounts(result.Summary, 1, 1, 2);
            // Four elements with an n attribute match the 1 insertion, 1 deletion and 2 moves
            // counted above.
            Assert.AreEqual(4, XDocument.Parse(result.RedlineMl).Root.Descendants().Count(e => e.Attribute("n") != null));
            StringAssert.StartsWith(@"{\rtf", Encoding.ASCII.GetString(result.Redline));
        }

        [Test]
        public void DocxComparisonGivesDocxAndPdfRedlines()
        {
            var data = Convert(Docx("Draft 1", "See the prospectus.", "One two three.", "Four five six."), Docx("Draft 2", "See the revised prospectus.", "One two new three.", "Four six."));
            // OriginalFileType records "docx" for the original input.
            Assert.AreEqual("docx", data[0].OriginalFileType);
            Assert.IsTrue(data[1].IsConverted);

            var docx = Compare(data[0].Data, data[1].Data, ResponseOptions.DocXWithSummary | ResponseOptions.RedlinMl);
            // The header, footnote and body each change, with "five" removed from the body.
            AssertCounts(docx.Summary, 3, 2, 0);
            var parts = XDocument.Parse(docx.RedlineMl).Root.Elements("part").ToList();
            // Parts come out in this order: body first, then header, then footnote.
            CollectionAssert.AreEqual(new[] { "body", "header", "footnote" }, parts.Select(p => (string)p.Attribute("type")));
            // The header and footnote parts each hold exactly one ins element.
            CollectionAssert.AreEqual(new[] { 1, 1 }, parts.Skip(1).Select(p => p.Descendants("ins").Count()));
            var headings = ChangeInfoGenerator.GetComparisonSummaryTree(docx.RedlineMl).children.Select(x => x.name).ToList();
            Assert.IsTrue(new[] { "Header", "Footnote", "Main Document" }.All(h => headings.Any(x => x.Contains(h))), string.Join(", ", headings));
            using (var zip = new ZipArchive(new MemoryStream(docx.Redline)))
            using (var reader = new StreamReader(zip.GetEntry("word/document.xml").Open()))
                StringAssert.Contains("five", reader.ReadToEnd());

            var pdf = Compare(data[0].Data, data[1].Data, ResponseOptions.Pdf);
            // Eight bytes are decoded, but only the leading "%PDF" is checked.
            StringAssert.StartsWith("%PDF", Encoding.ASCII.GetString(pdf.Redline, 0, 8));
        }

        [Test]
        public void PdfInputIsConvertedByPdfToWord()
        {
            var pdf = new MemoryStream();
            // A one-page PDF is made from RTF with Aspose.Words, so the PDF input has known text.
            new Aspose.Words.Document(new MemoryStream(Rtf("Hippogriffs fly over the castle."))).Save(pdf, Aspose.Words.SaveFormat.Pdf);

            var data = Convert(pdf.ToArray(), Rtf("Hippogriffs fly."));

            Assert.AreEqual("pdf", data[0].OriginalFileType);
            Assert.IsTrue(data[0].IsConverted);
            // The converted data must carry the PDF's sentence as plain ASCII text.
            StringAssert.Contains("Hippogriffs fly over the castle.", Encoding.ASCII.GetString(data[0].Data));
            // RTF input needs no conversion.
            Assert.IsFalse(data[1].RequireConversion);
        }

        [Test]
        public void InputThatIsNoDocumentIsRefused()
        {
            // Three arbitrary bytes match no document type, so conversion throws
            // InvalidDataException.
            Assert.Throws<InvalidDataException>(() => Convert(new byte[] { 1, 2, 3 }, Rtf("text")));
        }

        [Test]
        public void UnlicensedComparerExecuteIsRefused()
        {
            // Comparer's static constructor applies the Aspose licence, which is refused, before the product's own check.
            var ex = Assert.Throws<TypeInitializationException>(() => new Comparer().Execute(Rtf("a b"), Rtf("a c"), ResponseOptions.Rtf, ""));
            // The inner exception's message names the licence file that was refused.
            StringAssert.Contains("Aspose.Total.lic", ex.InnerException.Message);
        }

        [Test]
        public void EngineWorkerRefusesWithoutLicence()
        {
            // The out parameters are discarded, because the call is expected to throw before
            // producing any of them.
            var helper = new OutOfProcessCompositorHelper { OptionsSetPath = CompositorHelper.ResolveFilename("RenderingSets/Standard.set") };
            var ex = Assert.Throws<InvalidOperationException>(() => helper.Execute(new ByteArrayInputBuffer(Rtf("a b")), new ByteArrayInputBuffer(Rtf("a c")), ResponseOptions.Rtf, "",
                out _, out _, out _, out _, out _, null, null));
            StringAssert.Contains("No Compare Server licence is installed", ex.Message);
        }
    }
}
