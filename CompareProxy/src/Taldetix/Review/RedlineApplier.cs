/*
 * Writes one RedlineML redline into an open .docx. Each story is matched to its container in the
 * document: the body, a header or footer part found by relationship id, or a note or comment found
 * by id. The story's paragraphs are then walked alongside the container's paragraphs, skipping
 * those inside text boxes. For each matched paragraph the changes become deletion ranges and
 * insertion points in original-text offsets. Runs are split so that every such boundary falls
 * between runs, after which new runs are inserted and deleted runs are wrapped or removed. When
 * tracking is on, each revision element gets a counter id, a fixed author and one shared UTC date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Taldetix.RedlineML.ObjectModel;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Taldetix.Review.ApplyController
{
    /// <summary>
    /// Replays one RedlineML onto an open .docx. Each RedlineML paragraph without mark="ins" is the next
    /// paragraph of its story; changes sit at character offsets of that paragraph's original text
    /// (w:t, w:tab = 1, w:br/w:cr = 1).
    /// </summary>
    internal class RedlineApplier
    {
        private const string WordNs = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private const string Author = "Comparison";

        private readonly WordprocessingDocument _doc;
        private readonly bool _track;
        private readonly Func<int, bool> _include;
        /// <summary>
        /// The date is fixed when the applier is created, so every revision this instance writes
        /// carries the same timestamp.
        /// </summary>
        private readonly string _date = XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc);
        /// <summary>
        /// Incremented by every Stamp call, so the revisions of one instance get consecutive ids
        /// starting at 1000.
        /// </summary>
        private int _revisionId = 1000;

        /// <summary>
        /// A run holding at most one content element, with its start offset and length in the
        /// paragraph's original text.
        /// </summary>
        private class Segment
        {
            public W.Run Run;
            public int Start;
            public int Length;
        }

        public RedlineApplier(WordprocessingDocument doc, bool track, Func<int, bool> include)
        {
            _doc = doc;
            _track = track;
            _include = include;
        }

        public void Apply(RedlineDocument redline)
        {
            foreach (var story in redline.Children.OfType<Story>())
            {
                var paragraphs = StoryParagraphs(story);
                // Stories whose container cannot be found, or has no paragraphs, are skipped; this
                // also guarantees ApplyStory a non-empty list.
                if (paragraphs != null && paragraphs.Count > 0)
                    ApplyStory(story, paragraphs);
            }
        }

        private List<W.Paragraph> StoryParagraphs(Story story)
        {
            var main = _doc.MainDocumentPart;
            OpenXmlElement container = null;
            switch (story.Type)
            {
                case StoryType.Body:
                    container = main.Document.Body;
                    break;
                case StoryType.Header:
                    container = (PartById(story.Id) as HeaderPart)?.Header;
                    break;
                case StoryType.Footer:
                    container = (PartById(story.Id) as FooterPart)?.Footer;
                    break;
                case StoryType.Footnote:
                    // Note ids are compared as decimal text, so Story.Id must be the number
                    // exactly as it is written.
                    container = main.FootnotesPart?.Footnotes.Elements<W.Footnote>().FirstOrDefault(n => n.Id != null && n.Id.Value.ToString() == story.Id);
                    break;
                case StoryType.Endnote:
                    container = main.EndnotesPart?.Endnotes.Elements<W.Endnote>().FirstOrDefault(n => n.Id != null && n.Id.Value.ToString() == story.Id);
                    break;
                case StoryType.Comment:
                    container = main.WordprocessingCommentsPart?.Comments.Elements<W.Comment>().FirstOrDefault(n => n.Id != null && n.Id.Value == story.Id);
                    break;
            }
            // Descendants also returns nested paragraphs, such as those in table cells, in
            // document order; text-box paragraphs are left out of the sequence.
            return container?.Descendants<W.Paragraph>().Where(p => !p.Ancestors<W.TextBoxContent>().Any()).ToList();
        }

        private OpenXmlPart PartById(string id)
        {
            if (id == null)
                return null;
            var pair = _doc.MainDocumentPart.Parts.FirstOrDefault(x => x.RelationshipId == id);
            return pair?.OpenXmlPart;
        }

        private void ApplyStory(Story story, List<W.Paragraph> docParagraphs)
        {
            // index points at the next unmatched docx paragraph, and last is the most recently
            // placed paragraph, which is where the next inserted paragraph goes.
            var index = 0;
            W.Paragraph last = null;
            foreach (var para in story.Children.OfType<Paragraph>())
            {
                if (para.Mark == ChangeType.Insert)
                {
                    // The template is the last placed paragraph or, failing that, the next
                    // unmatched one, clamped to the final paragraph when the redline runs past the
                    // document's end.
                    var created = NewParagraph(para, last ?? docParagraphs[Math.Min(index, docParagraphs.Count - 1)]);
                    if (created == null)
                        continue;
                    // Consecutive inserted paragraphs chain after one another; before any
                    // paragraph has been placed, they go ahead of the next unmatched one.
                    if (last != null)
                        last.InsertAfterSelf(created);
                    else
                        docParagraphs[Math.Min(index, docParagraphs.Count - 1)].InsertBeforeSelf(created);
                    last = created;
                    continue;
                }
                // Original-side paragraphs beyond the document's count are dropped, along with
                // everything after them.
                if (index >= docParagraphs.Count)
                    break;
                var p = docParagraphs[index++];
                // A removed paragraph cannot serve as an anchor, so last keeps the previous one.
                if (!ApplyParagraph(p, para))
                    last = p;
            }
        }

        private W.Paragraph NewParagraph(Paragraph para, W.Paragraph template)
        {
            // Only the included insertions and move targets form the new paragraph's text; with
            // none, nothing is added.
            var changes = para.Children.OfType<Change>().Where(c => c.IsInModified && _include(c.Number)).ToList();
            if (changes.Count == 0)
                return null;
            var p = new W.Paragraph();
            var pPr = (W.ParagraphProperties)template.ParagraphProperties?.CloneNode(true) ?? new W.ParagraphProperties();
            // The cloned properties lose section breaks and earlier revision marks, so the new
            // paragraph neither ends a section nor carries old tracked changes.
            pPr.RemoveAllChildren<W.SectionProperties>();
            pPr.RemoveAllChildren<W.ParagraphPropertiesChange>();
            pPr.ParagraphMarkRunProperties?.RemoveAllChildren<W.Inserted>();
            pPr.ParagraphMarkRunProperties?.RemoveAllChildren<W.Deleted>();
            if (_track)
                MarkParagraph(pPr, new W.Inserted());
            p.AppendChild(pPr);
            // The new runs take the formatting of the template's first run.
            var rPr = template.Descendants<W.Run>().FirstOrDefault()?.RunProperties;
            foreach (var c in changes)
                p.AppendChild(AsInsertion(NewRun(c.Text, rPr)));
            return p;
        }

        /// <summary>Returns true when the paragraph was removed (untracked deletion of a whole paragraph).</summary>
        private bool ApplyParagraph(W.Paragraph p, Paragraph para)
        {
            var deletions = new List<Tuple<int, int>>();
            var insertions = new List<Tuple<int, string>>();
            var offset = 0;
            // Offsets count original text only: text runs and original-side changes advance them,
            // while insertions are recorded at the current offset without advancing. Example:
            // "ab", then deleted "cd", inserted "XY" and "e" give the deletion (2,4) and an
            // insertion at 4.
            foreach (var child in para.Children)
            {
                var run = child as TextRun;
                var change = child as Change;
                if (run != null)
                {
                    offset += run.Text.Length;
                }
                else if (change != null && change.IsInModified)
                {
                    if (_include(change.Number))
                        insertions.Add(Tuple.Create(offset, change.Text));
                }
                else if (change != null)
                {
                    if (_include(change.Number))
                        deletions.Add(Tuple.Create(offset, offset + change.Text.Length));
                    // Excluded deletions still advance the offset, because their text remains in
                    // the paragraph.
                    offset += change.Text.Length;
                }
            }
            // A paragraph marked as deleted is removed only if all of its changes are included;
            // one with no changes counts as all included.
            var deleteMark = para.Mark == ChangeType.Delete && para.Children.OfType<Change>().All(c => _include(c.Number));
            if (deletions.Count == 0 && insertions.Count == 0 && !deleteMark)
                return false;

            var segments = Explode(p);
            // Splitting at every range edge and insertion point lets insertions sit between runs
            // and lets deletions cover whole segments.
            foreach (var b in deletions.SelectMany(d => new[] { d.Item1, d.Item2 }).Concat(insertions.Select(i => i.Item1)))
                SplitAt(segments, b);

            OpenXmlElement previous = null;
            var previousAt = -1;
            foreach (var ins in insertions)
            {
                // An insertion is formatted like the run that ends exactly at its point, or else
                // like the first run at or after it.
                var before = segments.LastOrDefault(s => s.Length > 0 && s.Start + s.Length == ins.Item1);
                var after = segments.FirstOrDefault(s => s.Length > 0 && s.Start >= ins.Item1);
                var element = AsInsertion(NewRun(ins.Item2, (before ?? after)?.Run.RunProperties));
                // Insertions sharing an offset are chained after one another so they keep redline
                // order instead of each being placed directly after the same run.
                if (previous != null && previousAt == ins.Item1)
                    previous.InsertAfterSelf(element);
                else if (before != null)
                    before.Run.InsertAfterSelf(element);
                else if (after != null)
                    after.Run.InsertBeforeSelf(element);
                else
                    p.AppendChild(element);
                previous = element;
                previousAt = ins.Item1;
            }

            // A segment is deleted only if it lies wholly inside a deletion range; zero-length
            // segments such as drawings or field characters are kept.
            foreach (var seg in segments.Where(s => s.Length > 0 && deletions.Any(d => s.Start >= d.Item1 && s.Start + s.Length <= d.Item2)))
            {
                if (!_track)
                {
                    seg.Run.Remove();
                    continue;
                }
                // Text inside w:del must be w:delText for Word to show it as deleted.
                foreach (var t in seg.Run.Elements<W.Text>().ToList())
                {
                    t.InsertAfterSelf(new W.DeletedText(t.Text) { Space = SpaceProcessingModeValues.Preserve });
                    t.Remove();
                }
                // The run is wrapped in place: the wrapper goes before it, then the run is
                // detached and moved into it.
                var del = Stamp(new W.DeletedRun());
                seg.Run.InsertBeforeSelf(del);
                seg.Run.Remove();
                del.AppendChild(seg.Run);
            }

            if (!deleteMark)
                return false;
            if (!_track)
            {
                p.Remove();
                return true;
            }
            // Tracked, the paragraph mark is flagged deleted and the paragraph remains, so it can
            // still anchor inserted paragraphs.
            MarkParagraph(p.ParagraphProperties ?? (p.ParagraphProperties = new W.ParagraphProperties()), new W.Deleted());
            return false;
        }

        /// <summary>
        /// Splits the paragraph's own runs so each holds one content element, and gives each its place
        /// in the paragraph's text.
        /// </summary>
        private static List<Segment> Explode(W.Paragraph p)
        {
            var segments = new List<Segment>();
            var pos = 0;
            // Only runs whose nearest paragraph is p are taken, skipping runs of nested
            // paragraphs; the list is copied first because the loop edits the tree.
            foreach (var run in p.Descendants<W.Run>().Where(r => r.Ancestors<W.Paragraph>().First() == p).ToList())
            {
                var content = run.ChildElements.Where(e => !(e is W.RunProperties)).ToList();
                if (content.Count <= 1)
                {
                    var length = TextLength(content.FirstOrDefault());
                    segments.Add(new Segment { Run = run, Start = pos, Length = length });
                    pos += length;
                    continue;
                }
                // A multi-element run is replaced by one run per element, each with cloned
                // properties and placed in sequence; for example, t "ab", a tab and t "c" give
                // lengths 2, 1 and 1.
                OpenXmlElement at = run;
                foreach (var e in content)
                {
                    var piece = new W.Run();
                    if (run.RunProperties != null)
                        piece.AppendChild(run.RunProperties.CloneNode(true));
                    piece.AppendChild(e.CloneNode(true));
                    at.InsertAfterSelf(piece);
                    at = piece;
                    var length = TextLength(e);
                    segments.Add(new Segment { Run = piece, Start = pos, Length = length });
                    pos += length;
                }
                run.Remove();
            }
            return segments;
        }

        private static int TextLength(OpenXmlElement e)
        {
            if (e is W.Text)
                return ((W.Text)e).Text.Length;
            // Tabs, breaks and carriage returns count as one character; other content counts as
            // zero.
            return e is W.TabChar || e is W.Break || e is W.CarriageReturn ? 1 : 0;
        }

        private static void SplitAt(List<Segment> segments, int at)
        {
            // Splitting happens only when the point lies strictly inside a segment, which needs a
            // length of at least 2, so the segment holds a w:t. Example: Start 5, Length 4 "abcd",
            // at 7 gives "ab" and a new segment at 7 holding "cd".
            var i = segments.FindIndex(s => s.Start < at && at < s.Start + s.Length);
            if (i < 0)
                return;
            var seg = segments[i];
            var text = seg.Run.GetFirstChild<W.Text>();
            var k = at - seg.Start;
            var second = (W.Run)seg.Run.CloneNode(true);
            second.GetFirstChild<W.Text>().Text = text.Text.Substring(k);
            // Both halves preserve spaces, since a split can leave a leading or trailing space.
            second.GetFirstChild<W.Text>().Space = SpaceProcessingModeValues.Preserve;
            text.Text = text.Text.Substring(0, k);
            text.Space = SpaceProcessingModeValues.Preserve;
            seg.Run.InsertAfterSelf(second);
            segments.Insert(i + 1, new Segment { Run = second, Start = at, Length = seg.Length - k });
            seg.Length = k;
        }

        private static W.Run NewRun(string text, W.RunProperties rPr)
        {
            var run = new W.Run();
            if (rPr != null)
                run.AppendChild(rPr.CloneNode(true));
            var sb = new StringBuilder();
            // The appended '\0' flushes the final text. Tabs become w:tab and newlines become
            // w:br, so "a\tb" gives t "a", a tab, and t "b".
            foreach (var ch in text + "\0")
            {
                if (ch != '\t' && ch != '\n' && ch != '\0')
                {
                    sb.Append(ch);
                    continue;
                }
                if (sb.Length > 0)
                    run.AppendChild(new W.Text(sb.ToString()) { Space = SpaceProcessingModeValues.Preserve });
                sb.Clear();
                if (ch == '\t')
                    run.AppendChild(new W.TabChar());
                else if (ch == '\n')
                    run.AppendChild(new W.Break());
            }
            return run;
        }

        private OpenXmlElement AsInsertion(W.Run run)
        {
            if (!_track)
                return run;
            return Stamp(new W.InsertedRun(run));
        }

        private void MarkParagraph(W.ParagraphProperties pPr, OpenXmlElement mark)
        {
            var markProperties = pPr.ParagraphMarkRunProperties ?? (pPr.ParagraphMarkRunProperties = new W.ParagraphMarkRunProperties());
            // The revision mark becomes the first child of the paragraph mark's run properties,
            // the place the schema gives w:ins and w:del.
            markProperties.InsertAt(Stamp(mark), 0);
        }

        private T Stamp<T>(T element) where T : OpenXmlElement
        {
            element.SetAttribute(new OpenXmlAttribute("w", "id", WordNs, (_revisionId++).ToString()));
            element.SetAttribute(new OpenXmlAttribute("w", "author", WordNs, Author));
            element.SetAttribute(new OpenXmlAttribute("w", "date", WordNs, _date));
            return element;
        }
    }
}
