/*
 * Builds small .docx packages in memory as zip archives of WordprocessingML parts, runs the DOCX
 * Reader over them and checks the elements it hands to a collecting consumer. MakeDocx assembles
 * the package, Read wraps it in a DocumentSource and runs the Reader into a ListConsumer, and
 * Trace flattens the collected elements into a compact string that most assertions match against.
 * The shared Body markup exercises runs, a footnote, a table, tracked changes and a section header
 * in one document. A few tests construct the Reader directly to check the factory lookup, disposal
 * of an unused reader and the error for a missing source file.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using NUnit.Framework;
using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocObjects.WordProcessor;
using Taldetix.Fcs.DocXReader;

namespace TestCompareProxy
{
    /// <summary>
    /// The DOCX reader (Taldetix.FCS.DocXReader) on .docx packages built here in memory.
    /// </summary>
    [TestFixture]
    public class DocxReaderTests
    {
        /// <summary>
        /// Namespace declarations for the w, r and v prefixes, spliced into the root element of
        /// every part so the prefixed markup resolves.
        /// </summary>
        private const string W = "xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" xmlns:v=\"urn:schemas-microsoft-com:vml\"";
        /// <summary>
        /// Common prefix of the part content types; each override appends a suffix such as
        /// document.main+xml.
        /// </summary>
        private const string CT = "application/vnd.openxmlformats-officedocument.wordprocessingml.";

        /// <summary>
        /// The footnote reference id 1 matches the footnote with id 1 in MakeDocx, and rIdH matches
        /// the header relationship there, so reading Body pulls in both the note text and the
        /// header text.
        /// </summary>
        private const string Body =
            "<w:p><w:r><w:rPr><w:b/></w:rPr><w:t xml:space=\"preserve\">Bold </w:t></w:r><w:r><w:rPr><w:i/></w:rPr><w:t>italic</w:t></w:r>"
            + "<w:r><w:footnoteReference w:id=\"1\"/></w:r></w:p>"
            + "<w:tbl><w:tblPr/><w:tr><w:tc><w:p><w:r><w:t>Cell A</w:t></w:r></w:p></w:tc><w:tc><w:p><w:r><w:t>Cell B</w:t></w:r></w:p></w:tc></w:tr></w:tbl>"
            + "<w:p><w:ins w:id=\"1\" w:author=\"A\"><w:r><w:t>added</w:t></w:r></w:ins><w:del w:id=\"2\" w:author=\"A\"><w:r><w:delText>removed</w:delText></w:r></w:del></w:p>"
            + "<w:sectPr><w:headerReference w:type=\"default\" r:id=\"rIdH\"/></w:sectPr>";

        /// <summary>
        /// Records every element the Reader delivers, in arrival order; each callback simply
        /// returns true.
        /// </summary>
        private class ListConsumer : IConsumer
        {
            public readonly List<DocElement> Elements = new List<DocElement>();
            public bool Start() { return true; }
            public bool Finish() { return true; }
            public bool AddElement(DocElement element) { Elements.Add(element); return true; }
            public void Dispose() { }
        }

        /// <summary>
        /// A package with the main part, footnotes, comments and a header; settings, styles and font
        /// table only when asked for.
        /// </summary>
        private static byte[] MakeDocx(string body, bool optionalParts)
        {
            // Maps zip entry names to part XML without the XML declaration, which is prepended
            // when each entry is written.
            var parts = new Dictionary<string, string>();
            // Each entry is "part name|content type suffix", split on '|' when the content types
            // part is built.
            var overrides = new List<string> { "/word/document.xml|document.main+xml", "/word/footnotes.xml|footnotes+xml", "/word/header1.xml|header+xml", "/word/comments.xml|comments+xml" };
            // Each entry is "relationship id|relationship type|target", relative to the word
            // folder.
            var rels = new List<string> { "rIdF|footnotes|footnotes.xml", "rIdH|header|header1.xml", "rIdC|comments|comments.xml" };
            if (optionalParts)
            {
                overrides.AddRange(new[] { "/word/settings.xml|settings+xml", "/word/styles.xml|styles+xml", "/word/fontTable.xml|fontTable+xml" });
                rels.AddRange(new[] { "rIdS|settings|settings.xml", "rIdY|styles|styles.xml", "rIdT|fontTable|fontTable.xml" });
                parts["word/settings.xml"] = "<w:settings " + W + "><w:defaultTabStop w:val=\"720\"/></w:settings>";
                parts["word/styles.xml"] = "<w:styles " + W + "><w:style w:type=\"paragraph\" w:default=\"1\" w:styleId=\"Normal\"><w:name w:val=\"Normal\"/></w:style></w:styles>";
                parts["word/fontTable.xml"] = "<w:fonts " + W + "><w:font w:name=\"Arial\"/></w:fonts>";
            }
            // Defaults cover .rels and .xml, and one Override is emitted per overrides entry, so
            // optional parts are registered only when they were added above.
            parts["[Content_Types].xml"] = "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                + string.Concat(overrides.Select(o => o.Split('|')).Select(o => "<Override PartName=\"" + o[0] + "\" ContentType=\"" + CT + o[1] + "\"/>")) + "</Types>";
            // Package relationship naming word/document.xml as the main document part.
            parts["_rels/.rels"] = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>";
            parts["word/_rels/document.xml.rels"] = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                + string.Concat(rels.Select(r => r.Split('|')).Select(r => "<Relationship Id=\"" + r[0] + "\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/" + r[1] + "\" Target=\"" + r[2] + "\"/>")) + "</Relationships>";
            // Holds a separator footnote with id -1 plus the footnote with id 1 that the body
            // references.
            parts["word/footnotes.xml"] = "<w:footnotes " + W + "><w:footnote w:type=\"separator\" w:id=\"-1\"><w:p><w:r><w:separator/></w:r></w:p></w:footnote>"
                + "<w:footnote w:id=\"1\"><w:p><w:r><w:t>Note text</w:t></w:r></w:p></w:footnote></w:footnotes>";
            // Comment id 0 is what the commentReference in
            // BookmarkEndsAndCommentReferencesKeepTheirMarkers points at.
            parts["word/comments.xml"] = "<w:comments " + W + "><w:comment w:id=\"0\" w:author=\"A\"><w:p><w:r><w:t>Comment text</w:t></w:r></w:p></w:comment></w:comments>";
            parts["word/header1.xml"] = "<w:hdr " + W + "><w:p><w:r><w:t>Header text</w:t></w:r></w:p></w:hdr>";
            parts["word/document.xml"] = "<w:document " + W + "><w:body>" + body + "</w:body></w:document>";

            using (var memory = new MemoryStream())
            {
                // leaveOpen is true so the MemoryStream survives disposal of the archive; the
                // UTF-8 writer has no byte order mark, so the declaration is the first thing in
                // each entry.
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                    foreach (var part in parts)
                        using (var writer = new StreamWriter(zip.CreateEntry(part.Key).Open(), new UTF8Encoding(false)))
                            writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + part.Value);
                // Runs after the archive is disposed, which is when it writes its central
                // directory; reading the bytes inside that using would give an incomplete zip.
                return memory.ToArray();
            }
        }

        /// <summary>
        /// optionalParts defaults to true, so settings, styles and font table are included unless a
        /// test opts out.
        /// </summary>
        private static List<DocElement> Read(string body, bool optionalParts = true)
        {
            var source = new DocumentSource();
            source.SetData(MakeDocx(body, optionalParts));
            var consumer = new ListConsumer();
            // The using disposes the reader once Execute returns, before the collected elements
            // are handed back.
            using (var reader = new Reader { Source = source, Consumer = consumer })
                reader.Execute();
            return consumer.Elements;
        }

        /// <summary>One line per element: +start, -end or content, with the text.</summary>
        private static string Trace(IEnumerable<DocElement> elements)
        {
            // Start elements get '+', end elements '-', others no sign; text-bearing elements
            // append their content in quotes, so one paragraph traces as "+Paragraph
            // +CharacterFormatting TextContent'x' -CharacterFormatting -Paragraph".
            return string.Join(" ", elements.Select(e => (e.IsStart ? "+" : e.IsEnd ? "-" : "") + e.GetType().Name
                + (e is TextContent ? "'" + ((TextContent)e).Content + "'" : "")));
        }

        [Test]
        public void ReaderHandsTheConsumerTheElementsInDocumentOrder()
        {
            var elements = Read(Body);
            var trace = Trace(elements);

            // With the optional parts present, document formatting, font table and style sheet
            // precede the separator footnote.
            StringAssert.StartsWith("+Document DocumentFormatting FontTable StyleSheet +Separator", trace);
            StringAssert.EndsWith("-Section -Document", trace);
            var texts = elements.OfType<TextContent>().Select(t => t.Content).ToArray();
            // The note text comes right after the run text, because footnotes are emitted at their
            // reference; the header text comes last, from the section.
            CollectionAssert.AreEqual(new[] { "Bold ", "italic", "Note text", "Cell A", "Cell B", "added", "removed", "Header text" }, texts);
            // Only opening formatting elements that carry properties count, so formats[0] is the
            // bold run and formats[1] the italic one.
            var formats = elements.OfType<CharacterFormatting>().Where(f => f.IsStart && f.Properties != null).ToArray();
            Assert.IsTrue((bool)formats[0].Properties.Bold);
            Assert.IsTrue((bool)formats[1].Properties.Italic);
            StringAssert.Contains("+FootNote +Paragraph +CharacterFormatting TextContent'Note text'", trace);
            StringAssert.Contains("+Table +TableRow +TableCell +Paragraph +CharacterFormatting TextContent'Cell A'", trace);
            StringAssert.Contains("+TrackedInsertion +CharacterFormatting TextContent'added' -CharacterFormatting -TrackedInsertion", trace);
            StringAssert.Contains("+TrackedDeletion +CharacterFormatting TextContent'removed' -CharacterFormatting -TrackedDeletion", trace);
            StringAssert.Contains("+HeaderFooter +Paragraph +CharacterFormatting TextContent'Header text'", trace);
        }

        [Test]
        public void InstanceFactoryFindsTheDocxReader()
        {
            // Looks up the reader by the "docx" extension and the word processor document class.
            Assert.IsInstanceOf<Reader>(InstanceFactory.CreateReader("docx", DocumentClasses.WordProcessor));
        }

        [Test]
        public void PackageWithoutSettingsStylesAndFontTableIsRead()
        {
            var trace = Trace(Read(Body, false));

            // Without the optional parts, the separator follows +Document directly, so no
            // DocumentFormatting, FontTable or StyleSheet element appears.
            StringAssert.StartsWith("+Document +Separator", trace);
            StringAssert.Contains("TextContent'Bold '", trace);
        }

        [Test]
        public void EachRunOpensAndClosesItsFormattingOnce()
        {
            // The first run holds text, a tab and text; the second holds only an empty drawing.
            var trace = Trace(Read("<w:p><w:r><w:t>a</w:t><w:tab/><w:t>b</w:t></w:r><w:r><w:drawing/></w:r></w:p>"));

            // The first run's contents share one formatting pair, and the second run still opens
            // and closes its formatting with nothing between. A tab traces with its quoted
            // character, like text content.
            StringAssert.Contains("+Paragraph +CharacterFormatting TextContent'a' TabCharacter'\t' TextContent'b' -CharacterFormatting +CharacterFormatting -CharacterFormatting -Paragraph", trace);
        }

        [Test]
        public void FractionalAndPixelShapeLengthsAreRead()
        {
            var elements = Read("<w:p><w:r><w:pict><v:shape id=\"s1\" style=\"position:absolute;margin-left:1.5in;margin-top:100px;width:2.5cm;height:1in\"/></w:pict></w:r></w:p>");

            // Picks the shape element that carries a nonzero left position, skipping shape
            // elements without properties.
            var shape = elements.OfType<Shape>().First(s => s.Properties != null && s.Properties.LeftPosition != 0);
            // The expected values match 1440 units per inch for margin-left: 1.5 * 1440 = 2160,
            // while 100px is expected as 100.
            Assert.AreEqual(2160, shape.Properties.LeftPosition);
            Assert.AreEqual(100, shape.Properties.TopPosition);
        }

        [Test]
        public void ShapeVerticalPositionsKeepTheirCodes()
        {
            var elements = Read("<w:p><w:r><w:pict><v:shape id=\"s1\" style=\"mso-position-vertical:top\"/></w:pict></w:r><w:r><w:pict><v:shape id=\"s2\" style=\"mso-position-vertical:center\"/></w:pict></w:r></w:p>");

            var positions = elements.OfType<Shape>().Where(s => s.Properties != null)
                .SelectMany(s => s.Properties.Items.Where(i => i.Type == ShapeProperty.PropertyType.PosV)).Select(i => i.Data.iData);
            // Exactly two values are expected, so across all shape elements each shape must
            // contribute a single PosV item, in document order.
            CollectionAssert.AreEqual(new[] { (int)ShapeProperty.VAlignment.Top, (int)ShapeProperty.VAlignment.Center }, positions);
        }

        [Test]
        public void CellInsetAndOutsetBordersKeepTheirStyle()
        {
            var elements = Read("<w:tbl><w:tblPr/><w:tr><w:tc><w:tcPr><w:tcBorders><w:top w:val=\"inset\"/><w:bottom w:val=\"outset\"/></w:tcBorders></w:tcPr><w:p/></w:tc></w:tr></w:tbl>");

            // Reads the formatting from the closing cell element, which must therefore carry the
            // cell borders.
            var borders = elements.OfType<TableCell>().First(c => c.IsEnd).CellFormatting.Border;
            Assert.AreEqual(Border.BorderStyle.Inset, borders.Top.BorderLineStyle);
            Assert.AreEqual(Border.BorderStyle.Outset, borders.Bottom.BorderLineStyle);
        }

        [Test]
        public void ThemeShadeIsReadAsHex()
        {
            var elements = Read("<w:p><w:pPr><w:pBdr><w:top w:val=\"single\" w:themeColor=\"text1\" w:themeShade=\"BF\"/></w:pBdr></w:pPr><w:r><w:t>x</w:t></w:r></w:p>");

            var paragraph = elements.OfType<Paragraph>().First(p => p.ParagraphFormatting != null && p.ParagraphFormatting.Borders != null);
            // "BF" is parsed as hexadecimal, giving 0xBF = 191, not a decimal or failed parse.
            Assert.AreEqual(0xBF, paragraph.ParagraphFormatting.Borders.Top.ColorInfo.ThemeShade);
        }

        [Test]
        public void ReferencesWrittenWithEndTagsAreFollowed()
        {
            // The references use explicit end tags instead of self-closing ones and must still
            // lead to the footnote and header parts.
            var elements = Read("<w:p><w:r><w:footnoteReference w:id=\"1\"></w:footnoteReference></w:r></w:p>"
                + "<w:sectPr><w:headerReference w:type=\"default\" r:id=\"rIdH\"></w:headerReference></w:sectPr>");

            Assert.AreEqual(1, elements.OfType<NoteReference>().Single().Id);
            CollectionAssert.AreEqual(new[] { "Note text", "Header text" }, elements.OfType<TextContent>().Select(t => t.Content));
        }

        [Test]
        public void EmptyParagraphAndSimpleFieldKeepTheirOpeners()
        {
            // A self-closing paragraph and a simple field with no content.
            var elements = Read("<w:p/><w:p><w:fldSimple w:instr=\"PAGE\"/></w:p>");

            StringAssert.Contains("+Paragraph -Paragraph +Paragraph +Field -Field -Paragraph", Trace(elements));
            // The field keeps its instr attribute as its instruction text.
            Assert.AreEqual("PAGE", elements.OfType<Field>().First().InstructionText);
        }

        [Test]
        public void BookmarkEndsAndCommentReferencesKeepTheirMarkers()
        {
            var elements = Read("<w:p><w:bookmarkStart w:id=\"0\" w:name=\"Intro\"/><w:r><w:t>x</w:t></w:r><w:bookmarkEnd w:id=\"0\"/>"
                + "<w:r><w:commentReference w:id=\"0\"/></w:r></w:p>");

            // bookmarkEnd carries only id 0, yet both elements are expected to report the name
            // "Intro", so the name is matched by id.
            CollectionAssert.AreEqual(new[] { "Intro", "Intro" }, elements.OfType<Bookmark>().Select(b => b.Name));
            Assert.IsFalse(elements.OfType<Bookmark>().Last().IsStart);
            // The comment's content is emitted as an Annotation block just before the
            // AnnotationReference marker.
            StringAssert.Contains("+Annotation +Paragraph +CharacterFormatting TextContent'Comment text' -CharacterFormatting -Paragraph -Annotation AnnotationReference", Trace(elements));
        }

        [Test]
        public void PositionTabFillsTheRunsFormattingAfterItsProperties()
        {
            // The first run has bold properties and a right-aligned position tab; the second has a
            // break and then a centred position tab.
            var elements = Read("<w:p><w:r><w:rPr><w:b/></w:rPr><w:ptab w:alignment=\"right\" w:relativeTo=\"margin\" w:leader=\"none\"/></w:r>"
                + "<w:r><w:br/><w:ptab w:alignment=\"center\" w:relativeTo=\"margin\" w:leader=\"none\"/></w:r></w:p>");

            // The position tab comes after the run properties, yet it must be attached to the same
            // opening formatting that carries bold.
            var opening = elements.OfType<CharacterFormatting>().First(f => f.IsStart && f.Properties != null);
            Assert.IsTrue((bool)opening.Properties.Bold);
            Assert.AreEqual(AbsolutePositionTabChar.TabAlignment.Right, opening.AbsPosTabChar.Alignment);
            var trace = Trace(elements);
            // The first run traces as an empty formatting pair, its tab held on the formatting
            // element, and the second run's opener is followed by the break.
            StringAssert.Contains("+Paragraph +CharacterFormatting -CharacterFormatting +CharacterFormatting BreakCharacter", trace);
            StringAssert.EndsWith("-CharacterFormatting -Paragraph -Document", trace);
        }

        [Test]
        public void UnusedReaderDisposesQuietly()
        {
            // A reader with no source, consumer or Execute call must still dispose without
            // throwing.
            Assert.DoesNotThrow(() => new Reader().Dispose());
        }

        [Test]
        public void MissingSourceFileGivesTheReadersOwnError()
        {
            var source = new DocumentSource();
            // A path in the temp directory that the test expects not to exist.
            source.SetSourceFileName(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "no-such-file.docx"));
            var reader = new Reader { Source = source, Consumer = new ListConsumer() };

            // The expected FcsException carries the reader's own message about the missing source
            // stream.
            var error = Assert.Throws<FcsException>(() => reader.Execute());
            StringAssert.Contains("source data stream for the Docx reader is missing", error.Message);
        }
    }
}
