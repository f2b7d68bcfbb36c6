// Stand-in for the Aspose.Words output formats: writes the laid-out text as plain PDF, fixed HTML, SVG, RTF and DOCX.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Aspose.Words.Saving;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    internal static class Num
    {
        public static string F(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    /// <summary>PDF 1.4 with one Courier text line per layout line; struck and underlined text get thin bars.</summary>
    internal static class PdfWriter
    {
        /// <summary>
        /// Aspose.Words renders each page with the document's own fonts, images and layout. This
        /// stub writes only Courier lines from its own layout, and takes no PdfSaveOptions, so
        /// settings such as JpegQuality never reach it.
        /// </summary>
        public static void Write(Document doc, List<int> pages, Stream stream)
        {
            var objects = new List<string>();
            // 1: catalog, 2: page tree, 3: font, then a page and its content per page.
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            var kids = string.Join(" ", pages.Select((p, i) => $"{4 + 2 * i} 0 R"));
            objects.Add($"<< /Type /Pages /Kids [{kids}] /Count {pages.Count} >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < pages.Count; i++)
            {
                var content = PageContent(doc, doc.Pages[pages[i]]);
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {Num.F(doc.PageWidth)} {Num.F(doc.PageHeight)}] " +
                            $"/Resources << /Font << /F1 3 0 R >> >> /Contents {5 + 2 * i} 0 R >>");
                objects.Add($"<< /Length {content.Length} >>\nstream\n{content}\nendstream");
            }

            var output = new MemoryStream();
            var offsets = new List<long>();
            Write(output, "%PDF-1.4\n%\u00E2\u00E3\u00CF\u00D3\n");
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(output.Length);
                Write(output, $"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            long xref = output.Length;
            var sb = new StringBuilder($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                sb.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            sb.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            Write(output, sb.ToString());
            output.Position = 0;
            output.CopyTo(stream);
        }

        /// <summary>Writes the string as single bytes; the text was already limited to Latin-1.</summary>
        private static void Write(Stream stream, string text)
        {
            var bytes = text.Select(c => (byte)c).ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        private static string PageContent(Document doc, List<Line> lines)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < lines.Count; i++)
            {
                float y = doc.PageHeight - Layout.Baseline(i);
                foreach (var seg in lines[i].Segments)
                {
                    float x = Layout.Margin + seg.Column * Layout.CharWidth;
                    var colour = seg.Color.IsEmpty ? Color.Black : seg.Color;
                    var rg = $"{Num.F(colour.R / 255.0)} {Num.F(colour.G / 255.0)} {Num.F(colour.B / 255.0)} rg";
                    sb.Append($"{rg} BT /F1 {Num.F(Layout.FontSize)} Tf 1 0 0 1 {Num.F(x)} {Num.F(y)} Tm ({Escape(seg.Text)}) Tj ET\n");
                    float width = seg.Text.Length * Layout.CharWidth;
                    if (seg.Struck)
                    {
                        sb.Append($"{Num.F(x)} {Num.F(y + Layout.FontSize * 0.3)} {Num.F(width)} 0.7 re f\n");
                    }
                    if (seg.Underlined)
                    {
                        sb.Append($"{Num.F(x)} {Num.F(y - 2.2)} {Num.F(width)} 0.7 re f\n");
                    }
                }
            }
            return sb.ToString();
        }

        private static string Escape(string text)
        {
            var sb = new StringBuilder();
            foreach (var c in text)
            {
                char ch = WinAnsi(c);
                if (ch == '(' || ch == ')' || ch == '\\') sb.Append('\\');
                sb.Append(ch);
            }
            return sb.ToString();
        }

        private static char WinAnsi(char c)
        {
            switch (c)
            {
                case '\u2018': return (char)0x91;
                case '\u2019': return (char)0x92;
                case '\u201C': return (char)0x93;
                case '\u201D': return (char)0x94;
                case '\u2022': return (char)0x95;
                case '\u2013': return (char)0x96;
                case '\u2014': return (char)0x97;
                case '\u20AC': return (char)0x80;
                case '\u00A0': return ' ';
            }
            return c < 0x80 || (c >= 0xA0 && c <= 0xFF) ? c : '?';
        }
    }

    /// <summary>One SVG image of one page, its text in monospaced text elements.</summary>
    internal static class SvgWriter
    {
        /// <summary>
        /// Aspose.Words can write SVG text as placed glyphs or embedded SVG fonts. This stub always
        /// writes Courier New text elements and takes no SvgSaveOptions, so TextOutputMode and
        /// ExportEmbeddedImages have no effect on its output.
        /// </summary>
        public static void Write(Document doc, int pageIndex, Stream stream)
        {
            var sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
            sb.Append($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{Num.F(doc.PageWidth)}pt\" height=\"{Num.F(doc.PageHeight)}pt\" " +
                      $"viewBox=\"0 0 {Num.F(doc.PageWidth)} {Num.F(doc.PageHeight)}\">\n");
            sb.Append($"<rect width=\"{Num.F(doc.PageWidth)}\" height=\"{Num.F(doc.PageHeight)}\" fill=\"#ffffff\"/>\n");
            // The lines of one paragraph are grouped.
            var lines = doc.Pages[pageIndex];
            for (int i = 0; i < lines.Count; i++)
            {
                if (i == 0 || lines[i].ParagraphIndex != lines[i - 1].ParagraphIndex)
                {
                    sb.Append(i == 0 ? "<g>\n" : "</g>\n<g>\n");
                }
                foreach (var seg in lines[i].Segments)
                {
                    var decoration = Decoration(seg);
                    sb.Append($"<text x=\"{Num.F(Layout.Margin + seg.Column * Layout.CharWidth)}\" y=\"{Num.F(Layout.Baseline(i))}\" " +
                              $"font-family=\"Courier New, monospace\" font-size=\"{Num.F(Layout.FontSize)}\" xml:space=\"preserve\" fill=\"{Hex(seg.Color)}\"" +
                              (decoration.Length > 0 ? $" text-decoration=\"{decoration}\"" : "") +
                              $">{WebUtility.HtmlEncode(seg.Text)}</text>\n");
                }
            }
            sb.Append(lines.Count > 0 ? "</g>\n</svg>\n" : "</svg>\n");
            var bytes = Encoding.UTF8.GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        public static string Decoration(Segment seg)
        {
            return string.Join(" ", new[] { seg.Struck ? "line-through" : null, seg.Underlined ? "underline" : null, seg.Double && (seg.Struck || seg.Underlined) ? "double" : null }.Where(x => x != null));
        }

        public static string Hex(Color colour)
        {
            return colour.IsEmpty ? "#000000" : $"#{colour.R:x2}{colour.G:x2}{colour.B:x2}";
        }
    }

    /// <summary>
    /// Fixed-layout HTML: a positioned block per page and per line. The style sheet is embedded, or
    /// handed to the resource callback as "styles.css".
    /// </summary>
    internal static class HtmlFixedWriter
    {
        /// <summary>
        /// Of the HtmlFixedSaveOptions, this writer reads only ExportEmbeddedCss, PageMargins,
        /// ShowPageBorder and ResourceSavingCallback. ExportEmbeddedFonts, ExportEmbeddedImages and
        /// ExportEmbeddedSvg change nothing here, whereas Aspose.Words embeds or exports those
        /// resources as they ask.
        /// </summary>
        public static void Write(Document doc, List<int> pages, HtmlFixedSaveOptions options, Stream stream)
        {
            var css = new StringBuilder();
            css.Append($".awpage {{ position: relative; width: {Num.F(doc.PageWidth)}pt; height: {Num.F(doc.PageHeight)}pt; margin: {Num.F(options.PageMargins)}pt auto; " +
                       $"background: #ffffff; overflow: hidden;{(options.ShowPageBorder ? " border: solid 1px #000000;" : "")} }}\n");
            css.Append($".awline {{ position: absolute; left: {Num.F(Layout.Margin)}pt; white-space: pre; font-family: 'Courier New', monospace; font-size: {Num.F(Layout.FontSize)}pt; }}\n");

            string styleLink = null;
            if (!options.ExportEmbeddedCss)
            {
                var args = new ResourceSavingArgs("styles.css");
                options.ResourceSavingCallback?.ResourceSaving(args);
                if (args.ResourceStream != null)
                {
                    var cssBytes = Encoding.UTF8.GetBytes(css.ToString());
                    args.ResourceStream.Write(cssBytes, 0, cssBytes.Length);
                    if (!args.KeepResourceStreamOpen)
                    {
                        args.ResourceStream.Close();
                    }
                    styleLink = args.ResourceFileUri;
                }
            }

            var html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n<html>\n<head>\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\n");
            html.Append(styleLink != null
                ? $"<link rel=\"stylesheet\" type=\"text/css\" href=\"{WebUtility.HtmlEncode(styleLink)}\" />\n"
                : $"<style type=\"text/css\">\n{css}</style>\n");
            html.Append("</head>\n<body>\n");
            foreach (var pageIndex in pages)
            {
                html.Append($"<div class=\"awpage\" id=\"page{pageIndex + 1}\">\n");
                var lines = doc.Pages[pageIndex];
                for (int i = 0; i < lines.Count; i++)
                {
                    html.Append($"<div class=\"awline\" style=\"top: {Num.F(Layout.Baseline(i) - Layout.FontSize)}pt\">");
                    foreach (var seg in lines[i].Segments)
                    {
                        var decoration = SvgWriter.Decoration(seg);
                        html.Append($"<span style=\"color: {SvgWriter.Hex(seg.Color)}{(decoration.Length > 0 ? "; text-decoration: " + decoration : "")}\">")
                            .Append(WebUtility.HtmlEncode(seg.Text)).Append("</span>");
                    }
                    html.Append("</div>\n");
                }
                html.Append("</div>\n");
            }
            html.Append("</body>\n</html>\n");
            var bytes = Encoding.UTF8.GetBytes(html.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>RTF with a colour table; \strike, \ul and \cfN carry the run formats.</summary>
    internal static class RtfWriter
    {
        /// <summary>
        /// Unlike Aspose.Words, which keeps each run's font and size, this stub sets every
        /// paragraph in Courier New at \fs22, which is 11 points because RTF counts in half-points.
        /// </summary>
        public static void Write(Document doc, Stream stream)
        {
            var colours = doc.Paragraphs.SelectMany(p => p.Runs).Where(r => !r.Color.IsEmpty).Select(r => r.Color.ToArgb()).Distinct().ToList();
            var sb = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0\\fmodern Courier New;}}\n{\\colortbl;");
            foreach (var argb in colours)
            {
                var c = Color.FromArgb(argb);
                sb.Append($"\\red{c.R}\\green{c.G}\\blue{c.B};");
            }
            sb.Append("}\n");
            sb.Append($"\\paperw{(int)(doc.PageWidth * 20)}\\paperh{(int)(doc.PageHeight * 20)}\\f0\\fs22\n");
            for (int i = 0; i < doc.Paragraphs.Count; i++)
            {
                var p = doc.Paragraphs[i];
                if (p.PageBreakBefore && i > 0) sb.Append("\\page\n");
                sb.Append("\\pard\\plain\\f0\\fs22 ");
                foreach (var run in p.Runs)
                {
                    sb.Append('{');
                    int start = sb.Length;
                    if (run.Deleted) sb.Append("\\deleted");
                    if (run.Inserted) sb.Append("\\revised");
                    if (run.Struck) sb.Append(run.Double ? "\\striked1" : "\\strike");
                    if (run.Underlined) sb.Append(run.Double ? "\\uldb" : "\\ul");
                    if (!run.Color.IsEmpty) sb.Append("\\cf").Append(colours.IndexOf(run.Color.ToArgb()) + 1);
                    if (sb.Length > start) sb.Append(' ');
                    sb.Append(Escape(run.Text)).Append('}');
                }
                sb.Append("\\par\n");
            }
            sb.Append("}\n");
            var bytes = Encoding.ASCII.GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        private static string Escape(string text)
        {
            var sb = new StringBuilder();
            foreach (var c in text)
            {
                if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
                else if (c == '\t') sb.Append("\\tab ");
                else if (c > 127) sb.Append("\\u").Append((int)(short)c).Append('?');
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }

    /// <summary>A new DOCX holding the paragraphs and runs with their formats and revision marks.</summary>
    internal static class DocxWriter
    {
        public static void Write(Document doc, Stream stream)
        {
            var ms = new MemoryStream();
            using (var package = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document))
            {
                var main = package.AddMainDocumentPart();
                var body = new W.Body();
                int revision = 1;
                var date = DateTime.UtcNow;
                foreach (var p in doc.Paragraphs)
                {
                    var paragraph = new W.Paragraph();
                    if (p.PageBreakBefore)
                    {
                        paragraph.AppendChild(new W.ParagraphProperties(new W.PageBreakBefore()));
                    }
                    foreach (var run in p.Runs)
                    {
                        var properties = new W.RunProperties();
                        if (run.Struck) properties.AppendChild(run.Double ? (OpenXmlElement)new W.DoubleStrike() : new W.Strike());
                        if (!run.Color.IsEmpty) properties.AppendChild(new W.Color { Val = $"{run.Color.R:X2}{run.Color.G:X2}{run.Color.B:X2}" });
                        if (run.Underlined) properties.AppendChild(new W.Underline { Val = run.Double ? W.UnderlineValues.Double : W.UnderlineValues.Single });
                        var r = new W.Run(properties);
                        if (run.Deleted)
                        {
                            r.AppendChild(new W.DeletedText(run.Text) { Space = SpaceProcessingModeValues.Preserve });
                            // Aspose.Words keeps each revision's own author and date. This stub
                            // gives every inserted or deleted run the fixed author "Redline" and
                            // the UTC time of saving.
                            paragraph.AppendChild(new W.DeletedRun(r) { Id = (revision++).ToString(), Author = "Redline", Date = date });
                        }
                        else
                        {
                            r.AppendChild(new W.Text(run.Text) { Space = SpaceProcessingModeValues.Preserve });
                            paragraph.AppendChild(run.Inserted
                                ? (OpenXmlElement)new W.InsertedRun(r) { Id = (revision++).ToString(), Author = "Redline", Date = date }
                                : r);
                        }
                    }
                    body.AppendChild(paragraph);
                }
                body.AppendChild(new W.SectionProperties(new W.PageSize { Width = (uint)(doc.PageWidth * 20), Height = (uint)(doc.PageHeight * 20) }));
                main.Document = new W.Document(body);
                main.Document.Save();
            }
            ms.Position = 0;
            ms.CopyTo(stream);
        }
    }
}
