/*
 * Reads a Word document's rendered pages as text pieces and turns marked stretches of them into
 * page positions. The constructor saves each page as SVG and records every text element as a
 * piece. Each piece stores its page, its paragraph, its vertical extent as a fraction of the page
 * height, its decoration and fill, and its offset in one combined text, where a '\r' precedes each
 * paragraph. Execute groups marked pieces into numbered changes and records each change's text
 * offset. FindText places search texts relative to those offsets and runs Execute first when none
 * are recorded. Both go through MakeRange and MakePosition.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Aspose.Words;
using Aspose.Words.Saving;

namespace Taldetix.FPSCore.Classes.Conversion.ChangeFinding
{
    /// <summary>
    /// Finds the changes of a redline on its rendered pages. Each page is read as SVG: its text
    /// pieces, grouped by paragraph, with their baselines and decoration. A change is a stretch of
    /// struck or underlined text in one paragraph with one decoration and colour, as the redline
    /// marks each inserted, deleted or moved piece; changes are numbered from one in document order.
    /// </summary>
    public class ChangeLocationFinder
    {
        /// <summary>
        /// One SVG text element of one page, in document order.
        /// </summary>
        private class Piece
        {
            public int Page;
            public int Paragraph;
            public double Top;
            public double Bottom;
            /// <summary>
            /// True when the element has any text-decoration value.
            /// </summary>
            public bool Marked;
            /// <summary>
            /// Decoration and fill joined, so a change of either colour or decoration between
            /// neighbouring pieces starts a new change.
            /// </summary>
            public string Style;
            /// <summary>
            /// Offset of Text within _text, so _text.Substring(Start, Text.Length) equals Text.
            /// </summary>
            public int Start;
            public string Text;
        }

        private static readonly XNamespace Svg = "http://www.w3.org/2000/svg";
        private readonly List<Piece> _pieces = new List<Piece>();
        private readonly StringBuilder _text = new StringBuilder();
        private readonly List<ChangeRange> _changes = new List<ChangeRange>();
        /// <summary>
        /// _changeStarts[n - 1] is the combined-text offset of change n, kept parallel to _changes.
        /// </summary>
        private readonly List<int> _changeStarts = new List<int>();

        public ChangeLocationFinder(Document doc)
        {
            // Counts across all pages, so paragraph numbers are unique in the document.
            int paragraph = 0;
            for (int page = 0; page < doc.PageCount; page++)
            {
                double height = doc.GetPageInfo(page).HeightInPoints;
                var ms = new MemoryStream();
                // Renders one page per save; page is zero-based here, while the stored Page is
                // one-based.
                doc.Save(ms, new SvgSaveOptions { PageIndex = page, PageCount = 1 });
                ms.Position = 0;
                // Each top-level g element is taken as one paragraph.
                var groups = XDocument.Load(ms).Root.Elements(Svg + "g").ToList();
                for (int g = 0; g < groups.Count; g++)
                {
                    // A paragraph split over two pages continues in the first group of the next.
                    if (g > 0 || page == 0)
                    {
                        // Separates paragraphs in the combined text, so a match that crosses
                        // paragraphs must contain '\r'.
                        paragraph++;
                        _text.Append('\r');
                    }
                    foreach (var text in groups[g].Elements(Svg + "text"))
                    {
                        double baseline = Number(text, "y");
                        double size = Number(text, "font-size");
                        var piece = new Piece
                        {
                            Page = page + 1,
                            Paragraph = paragraph,
                            Top = (baseline - size) / height,
                            Bottom = (baseline + size * 0.3) / height,
                            Marked = !string.IsNullOrEmpty((string)text.Attribute("text-decoration")),
                            Style = (string)text.Attribute("text-decoration") + " " + (string)text.Attribute("fill"),
                            Start = _text.Length,
                            Text = text.Value
                        };
                        _pieces.Add(piece);
                        _text.Append(piece.Text);
                    }
                }
            }
        }

        private static double Number(XElement element, string attribute)
        {
            // A missing attribute counts as 0; the invariant culture reads "12.5" the same under
            // any locale.
            return double.Parse((string)element.Attribute(attribute) ?? "0", CultureInfo.InvariantCulture);
        }

        public ChangeRanges Execute()
        {
            // Clearing first lets Execute run again with numbering restarting at one.
            _changes.Clear();
            _changeStarts.Clear();
            for (int i = 0; i < _pieces.Count; i++)
            {
                // Unmarked pieces, and pieces that continue the previous change, are skipped, so
                // each change is emitted once, at its first piece.
                if (!_pieces[i].Marked || (i > 0 && SameChange(_pieces[i - 1], _pieces[i])))
                {
                    continue;
                }
                int last = i;
                // For example, pieces A and B underlined in red and C struck in red, all in one
                // paragraph, give change 1 from A to B and change 2 at C.
                while (last + 1 < _pieces.Count && SameChange(_pieces[last], _pieces[last + 1]))
                {
                    last++;
                }
                _changeStarts.Add(_pieces[i].Start);
                _changes.Add(MakeRange(_changes.Count + 1, _pieces[i], _pieces[last]));
            }
            // Returns a copy, so a later Execute leaves an earlier result as it was.
            return new ChangeRanges { Changes = _changes.ToList() };
        }

        private static bool SameChange(Piece previous, Piece next)
        {
            // Page is not compared, so a change in a paragraph continued on the next page can end
            // on a later page than it starts.
            return previous.Marked && next.Marked && previous.Paragraph == next.Paragraph && previous.Style == next.Style;
        }

        /// <summary>
        /// Each text is looked for at every place in the redline, and the place nearest to its
        /// offset from the referenced change is taken. The n-th text found gets number -n.
        /// </summary>
        public IEnumerable<ChangeRange> FindText(List<SearchInfo> searchInfos)
        {
            if (_changeStarts.Count == 0)
            {
                Execute();
            }
            var text = _text.ToString();
            var found = new List<ChangeRange>();
            foreach (var info in searchInfos.Where(x => !string.IsNullOrEmpty(x.SearchText)))
            {
                int reference = info.ReferenceChangeNumber - 1;
                // The expected offset is the referenced change's start plus the offset; a
                // reference outside the changes counts from 0. For example, start 1200 and offset
                // -40 give 1160, so matches at 900 and 1150 pick 1150.
                int expected = (reference >= 0 && reference < _changeStarts.Count ? _changeStarts[reference] : 0) + info.OffsetFromChangeStart;
                int best = -1;
                // Advancing by one finds overlapping matches too; the comparison is ordinal.
                for (int at = text.IndexOf(info.SearchText, StringComparison.Ordinal); at >= 0; at = text.IndexOf(info.SearchText, at + 1, StringComparison.Ordinal))
                {
                    // Strict less-than keeps the earlier match on a tie.
                    if (best < 0 || Math.Abs(at - expected) < Math.Abs(best - expected))
                    {
                        best = at;
                    }
                }
                // A text with no match gets no number, so the negative numbers stay consecutive.
                if (best < 0)
                {
                    continue;
                }
                // The end position comes from the piece holding the match's last character.
                found.Add(MakeRange(-(found.Count + 1), PieceAt(best), PieceAt(best + info.SearchText.Length - 1)));
            }
            return found;
        }

        private Piece PieceAt(int position)
        {
            // Pieces are in increasing Start order, so this is the piece containing the position;
            // for a '\r' it is the preceding paragraph's last piece.
            return _pieces.Last(p => p.Start <= position);
        }

        private ChangeRange MakeRange(int number, Piece first, Piece last)
        {
            return new ChangeRange
            {
                ChangeNumber = number,
                StartPos = MakePosition(first),
                EndPos = MakePosition(last)
            };
        }

        private ChangePosition MakePosition(Piece piece)
        {
            // Only pieces on the same page count, so a paragraph split over pages gets its own box
            // on each page.
            var paragraph = _pieces.Where(p => p.Paragraph == piece.Paragraph && p.Page == piece.Page).ToList();
            return new ChangePosition
            {
                PageNumber = piece.Page,
                Location = new PageBox { Top = piece.Top, Bottom = piece.Bottom },
                ParagraphBox = new PageBox { Top = paragraph.Min(p => p.Top), Bottom = paragraph.Max(p => p.Bottom) }
            };
        }
    }
}
