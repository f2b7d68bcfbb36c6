// Stand-in for the Aspose.Words document (a plain renderer): keeps paragraphs and runs with struck/underlined/colour,
// lays them out as fixed lines of a monospaced font and saves or draws them. A PDF gives its text, read by poppler's
// pdftotext through the Aspose.Pdf stand-in.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Words.Saving;

namespace Aspose.Words
{
    public enum SaveFormat
    {
        Unknown,
        Doc,
        Docx,
        Rtf,
        Pdf,
        Xps,
        Html,
        HtmlFixed,
        Text,
        Svg,
        Odt
    }

    public class IncorrectPasswordException : Exception
    {
        public IncorrectPasswordException(string message) : base(message)
        {
        }
    }

    public class UnsupportedFileFormatException : Exception
    {
        public UnsupportedFileFormatException(string message) : base(message)
        {
        }
    }

    /// <summary>Size of one laid-out page.</summary>
    public class PageInfo
    {
        internal PageInfo(float widthInPoints, float heightInPoints)
        {
            WidthInPoints = widthInPoints;
            HeightInPoints = heightInPoints;
        }

        public float WidthInPoints { get; }
        public float HeightInPoints { get; }

        public Size GetSizeInPixels(float scale, float dpi)
        {
            return new Size((int)Math.Round(WidthInPoints * scale * dpi / 72f), (int)Math.Round(HeightInPoints * scale * dpi / 72f));
        }
    }

    public class Document
    {
        internal readonly List<Paragraph> Paragraphs;
        internal readonly float PageWidth;
        internal readonly float PageHeight;
        /// <summary>The DOCX the document was read from, handed back by a Docx save (with its revisions accepted once that is asked).</summary>
        private byte[] _sourceDocx;
        private List<List<Line>> _pages;

        public Document(Stream stream)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            var bytes = ms.ToArray();
            float width = 612, height = 792;
            if (bytes.Length >= 4 && bytes[0] == 'P' && bytes[1] == 'K')
            {
                Paragraphs = DocxReader.Read(bytes, ref width, ref height);
                _sourceDocx = bytes;
            }
            else if (bytes.Length >= 8 && bytes[0] == 0xD0 && bytes[1] == 0xCF && bytes[2] == 0x11 && bytes[3] == 0xE0)
            {
                // A binary Word 97-2003 file is refused here, whereas Aspose.Words loads such .doc
                // files.
                throw new UnsupportedFileFormatException("Binary Word documents are not read by this stand-in.");
            }
            else if (bytes.Length >= 5 && Encoding.ASCII.GetString(bytes, 0, 5) == "%PDF-")
            {
                Paragraphs = ReadPdf(bytes);
            }
            else
            {
                var text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF', ' ', '\r', '\n', '\t');
                Paragraphs = text.StartsWith("{\\rtf") ? RtfReader.Read(text) : ReadPlainText(text);
            }
            PageWidth = width;
            PageHeight = height;
        }

        private static List<Paragraph> ReadPlainText(string text)
        {
            return text.Replace("\r\n", "\n").Split('\n', '\r')
                .Select(line => new Paragraph { Runs = { new Run { Text = line } } })
                .ToList();
        }

        /// <summary>Paragraphs as the comparer's PDF conversion reads them: a blank line or a page's end ends one, its lines joined by a space.</summary>
        private static List<Paragraph> ReadPdf(byte[] bytes)
        {
            var source = new Aspose.Pdf.PdfSource(bytes);
            var text = Aspose.Pdf.Tools.Run("pdftotext", $"-layout -enc UTF-8 \"{source.Path}\" -");
            GC.KeepAlive(source);
            var paragraphs = new List<Paragraph>();
            var lines = new List<string>();
            foreach (var line in text.Replace("\r", "").Replace("\f", "\n\n").Split('\n').Append(""))
            {
                if (line.Trim().Length > 0)
                {
                    lines.Add(line.Trim());
                    continue;
                }
                if (lines.Count > 0)
                {
                    paragraphs.Add(new Paragraph { Runs = { new Run { Text = string.Join(" ", lines) } } });
                }
                lines.Clear();
            }
            return paragraphs;
        }

        /// <summary>
        /// Pages come from the fixed monospaced layout below, not from the document's own fonts,
        /// sizes and spacing as in Aspose.Words, so page counts and page contents can differ from
        /// what Aspose.Words would give for the same file.
        /// </summary>
        internal List<List<Line>> Pages => _pages ?? (_pages = Layout.Paginate(Paragraphs, PageWidth, PageHeight));

        public int PageCount => Pages.Count;

        public PageInfo GetPageInfo(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= PageCount)
            {
                throw new ArgumentOutOfRangeException(nameof(pageIndex), pageIndex, $"The document has {PageCount} pages.");
            }
            return new PageInfo(PageWidth, PageHeight);
        }

        /// <summary>Text of every paragraph, each ended by '\r', pages separated by '\f'.</summary>
        public string GetText()
        {
            var sb = new StringBuilder();
            foreach (var p in Paragraphs)
            {
                if (p.PageBreakBefore && sb.Length > 0)
                {
                    sb.Append('\f');
                }
                sb.Append(string.Concat(p.Runs.Select(r => r.Text))).Append('\r');
            }
            return sb.ToString();
        }

        /// <summary>Keeps inserted text as plain text and drops deleted text; a DOCX keeps its package.</summary>
        public void AcceptAllRevisions()
        {
            if (_sourceDocx != null)
            {
                _sourceDocx = DocxRevisions.Accept(_sourceDocx);
                float width = PageWidth, height = PageHeight;
                Paragraphs.Clear();
                Paragraphs.AddRange(DocxReader.Read(_sourceDocx, ref width, ref height));
            }
            foreach (var p in Paragraphs)
            {
                p.Runs.RemoveAll(r => r.Deleted);
                p.Runs.ForEach(r => r.Inserted = false);
            }
            _pages = null;
        }

        /// <summary>Draws a page at the given offset; scale 1 is the page at 96 dpi.</summary>
        public void RenderToScale(int pageIndex, Graphics graphics, float x, float y, float scale)
        {
            GetPageInfo(pageIndex);
            var state = graphics.Save();
            try
            {
                graphics.TranslateTransform(x, y);
                graphics.ScaleTransform(scale * 96f / 72f, scale * 96f / 72f);
                // Every page is drawn in one generic monospaced font, whatever fonts the document
                // names, unlike Aspose.Words, which renders with the document's fonts and
                // formatting.
                using (var regular = new Font(FontFamily.GenericMonospace, Layout.FontSize, GraphicsUnit.Pixel))
                {
                    float ascent = TextAscent(regular);
                    var lines = Pages[pageIndex];
                    for (int i = 0; i < lines.Count; i++)
                    {
                        float baseline = Layout.Baseline(i);
                        foreach (var seg in lines[i].Segments)
                        {
                            float left = Layout.Margin + seg.Column * Layout.CharWidth;
                            float width = seg.Text.Length * Layout.CharWidth;
                            var colour = seg.Color.IsEmpty ? Color.Black : seg.Color;
                            using (var brush = new SolidBrush(colour))
                            {
                                for (int c = 0; c < seg.Text.Length; c++)
                                {
                                    graphics.DrawString(seg.Text[c].ToString(), regular, brush, left + c * Layout.CharWidth - 1, baseline - ascent, StringFormat.GenericTypographic);
                                }
                                if (seg.Struck)
                                {
                                    graphics.FillRectangle(brush, left, baseline - Layout.FontSize * 0.3f, width, 0.7f);
                                }
                                if (seg.Underlined)
                                {
                                    graphics.FillRectangle(brush, left, baseline + 1.5f, width, 0.7f);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        private static float? _textAscent;

        /// <summary>
        /// How far below the point DrawString is given the baseline of the text falls, measured
        /// once on the bottom of a drawn "H", as font back ends place text differently.
        /// </summary>
        private static float TextAscent(Font font)
        {
            if (_textAscent == null)
            {
                const int scale = 8;
                using (var probe = new Bitmap((int)(Layout.FontSize * scale * 2), (int)(Layout.FontSize * scale * 3)))
                using (var g = Graphics.FromImage(probe))
                {
                    g.Clear(Color.White);
                    g.ScaleTransform(scale, scale);
                    g.DrawString("H", font, Brushes.Black, 0, Layout.FontSize, StringFormat.GenericTypographic);
                    int bottom = 0;
                    for (int y = 0; y < probe.Height; y++)
                        for (int x = 0; x < probe.Width; x++)
                            if (probe.GetPixel(x, y).R < 128) bottom = y;
                    _textAscent = (bottom + 1f) / scale - Layout.FontSize;
                }
            }
            return _textAscent.Value;
        }

        public void Save(Stream stream, SaveFormat saveFormat)
        {
            switch (saveFormat)
            {
                case SaveFormat.Pdf:
                    Save(stream, new PdfSaveOptions());
                    return;
                case SaveFormat.Xps:
                    Save(stream, new XpsSaveOptions());
                    return;
                case SaveFormat.Svg:
                    Save(stream, new SvgSaveOptions());
                    return;
                case SaveFormat.Html:
                case SaveFormat.HtmlFixed:
                    // Html gives the same fixed-page output as HtmlFixed here, whereas in
                    // Aspose.Words SaveFormat.Html writes flowing HTML.
                    Save(stream, new HtmlFixedSaveOptions { ExportEmbeddedCss = true });
                    return;
                case SaveFormat.Text:
                    Save(stream, new TxtSaveOptions());
                    return;
                case SaveFormat.Docx:
                    if (_sourceDocx != null)
                    {
                        stream.Write(_sourceDocx, 0, _sourceDocx.Length);
                        return;
                    }
                    DocxWriter.Write(this, stream);
                    return;
                // For Doc, Aspose.Words writes a binary Word 97-2003 file; here both cases go to
                // the RTF writer.
                case SaveFormat.Rtf:
                case SaveFormat.Doc:
                    // A .doc is written as RTF, which Word opens under that name too.
                    RtfWriter.Write(this, stream);
                    return;
                default:
                    // Odt reaches this throw in this stub, unlike Aspose.Words, which saves ODT
                    // documents.
                    throw new NotSupportedException($"Saving as {saveFormat} is not done by this stand-in.");
            }
        }

        public void Save(Stream stream, SaveOptions saveOptions)
        {
            var fixedOptions = saveOptions as FixedPageSaveOptions;
            switch (saveOptions)
            {
                case PdfSaveOptions _:
                    PdfWriter.Write(this, PageRange(fixedOptions), stream);
                    return;
                case SvgSaveOptions _:
                    // One SVG image holds one page, the first of the range.
                    SvgWriter.Write(this, PageRange(fixedOptions).First(), stream);
                    return;
                case HtmlFixedSaveOptions html:
                    HtmlFixedWriter.Write(this, PageRange(fixedOptions), html, stream);
                    return;
                case TxtSaveOptions _:
                    var bytes = Encoding.UTF8.GetBytes(GetText().Replace("\r", "\r\n"));
                    stream.Write(bytes, 0, bytes.Length);
                    return;
                // XpsSaveOptions, including the one that Save(stream, SaveFormat.Xps) builds, ends
                // up here and throws, whereas Aspose.Words writes XPS.
                default:
                    throw new NotSupportedException($"Saving as {saveOptions.SaveFormat} is not done by this stand-in.");
            }
        }

        private List<int> PageRange(FixedPageSaveOptions options)
        {
            int first = Math.Max(0, options.PageIndex);
            int last = (int)Math.Min((long)first + Math.Max(0, options.PageCount), PageCount);
            if (first >= PageCount || last <= first)
            {
                throw new ArgumentOutOfRangeException(nameof(options), $"No pages from index {options.PageIndex} (count {options.PageCount}) in a document of {PageCount} pages.");
            }
            return Enumerable.Range(first, last - first).ToList();
        }
    }

    internal class Run
    {
        public string Text = "";
        public bool Struck;
        public bool Underlined;
        /// <summary>The strike or underline is doubled, as the redline marks moves.</summary>
        public bool Double;
        public Color Color;
        public bool Inserted;
        public bool Deleted;

        public bool ShowsStruck => Struck || Deleted;
        public bool ShowsUnderlined => Underlined || Inserted;

        public Run CopyFormat(string text)
        {
            return new Run { Text = text, Struck = Struck, Underlined = Underlined, Double = Double, Color = Color, Inserted = Inserted, Deleted = Deleted };
        }
    }

    internal class Paragraph
    {
        public readonly List<Run> Runs = new List<Run>();
        public bool PageBreakBefore;
    }

    /// <summary>A piece of one line in one format; Column counts characters from the left margin.</summary>
    internal class Segment
    {
        public string Text;
        public int Column;
        public bool Struck;
        public bool Underlined;
        public bool Double;
        public Color Color;
    }

    internal class Line
    {
        public readonly List<Segment> Segments = new List<Segment>();
        public int ParagraphIndex;
        public string Text => string.Concat(Segments.Select(s => s.Text));
    }

    /// <summary>
    /// Fixed layout: 11pt monospaced text, 14pt lines, one-inch margins; paragraphs wrap at word
    /// boundaries and a page holds as many lines as fit.
    /// </summary>
    internal static class Layout
    {
        public const float FontSize = 11f;
        public const float CharWidth = FontSize * 0.6f;
        public const float LineHeight = 14f;
        public const float Margin = 72f;

        public static float Baseline(int lineIndex) => Margin + (lineIndex + 1) * LineHeight - 3f;

        public static List<List<Line>> Paginate(List<Paragraph> paragraphs, float pageWidth, float pageHeight)
        {
            int charsPerLine = Math.Max(10, (int)((pageWidth - 2 * Margin) / CharWidth));
            int linesPerPage = Math.Max(5, (int)((pageHeight - 2 * Margin) / LineHeight));
            var pages = new List<List<Line>> { new List<Line>() };
            for (int p = 0; p < paragraphs.Count; p++)
            {
                var paragraph = paragraphs[p];
                if (paragraph.PageBreakBefore && pages.Last().Count > 0)
                {
                    pages.Add(new List<Line>());
                }
                foreach (var line in Wrap(paragraph, charsPerLine))
                {
                    line.ParagraphIndex = p;
                    if (pages.Last().Count >= linesPerPage)
                    {
                        pages.Add(new List<Line>());
                    }
                    pages.Last().Add(line);
                }
            }
            return pages;
        }

        private static IEnumerable<Line> Wrap(Paragraph paragraph, int charsPerLine)
        {
            // Characters with the run each came from, tabs widened to four spaces.
            var chars = new List<KeyValuePair<char, Run>>();
            foreach (var run in paragraph.Runs)
            {
                foreach (var c in run.Text)
                {
                    if (c == '\t')
                    {
                        chars.AddRange(Enumerable.Repeat(new KeyValuePair<char, Run>(' ', run), 4));
                    }
                    else if (!char.IsControl(c))
                    {
                        chars.Add(new KeyValuePair<char, Run>(c, run));
                    }
                }
            }
            int start = 0;
            do
            {
                int end = Math.Min(chars.Count, start + charsPerLine);
                if (end < chars.Count)
                {
                    int space = chars.FindLastIndex(end - 1, end - start, kv => kv.Key == ' ');
                    if (space > start)
                    {
                        end = space + 1;
                    }
                }
                yield return MakeLine(chars, start, end);
                start = end;
            } while (start < chars.Count);
        }

        private static Line MakeLine(List<KeyValuePair<char, Run>> chars, int start, int end)
        {
            var line = new Line();
            for (int i = start; i < end; i++)
            {
                var run = chars[i].Value;
                var last = line.Segments.LastOrDefault();
                if (last == null || last.Struck != run.ShowsStruck || last.Underlined != run.ShowsUnderlined || last.Double != run.Double || last.Color != run.Color)
                {
                    last = new Segment { Text = "", Column = i - start, Struck = run.ShowsStruck, Underlined = run.ShowsUnderlined, Double = run.Double, Color = run.Color };
                    line.Segments.Add(last);
                }
                last.Text += chars[i].Key;
            }
            return line;
        }
    }
}
