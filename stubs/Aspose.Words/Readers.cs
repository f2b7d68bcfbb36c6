// Stand-in for the Aspose.Words loaders: reads the paragraphs, runs and the few run properties a redline shows
// (struck, underlined, colour, inserted/deleted) from DOCX (through DocumentFormat.OpenXml) and from RTF.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    internal static class DocxReader
    {
        public static List<Paragraph> Read(byte[] bytes, ref float pageWidth, ref float pageHeight)
        {
            var result = new List<Paragraph>();
            using (var doc = WordprocessingDocument.Open(new MemoryStream(bytes), false))
            {
                var body = doc.MainDocumentPart?.Document?.Body;
                if (body == null)
                {
                    throw new UnsupportedFileFormatException("The package holds no Word document body.");
                }
                var size = body.Descendants<W.SectionProperties>().LastOrDefault()?.GetFirstChild<W.PageSize>();
                if (size?.Width != null && size.Height != null)
                {
                    pageWidth = size.Width.Value / 20f;
                    pageHeight = size.Height.Value / 20f;
                }
                foreach (var p in body.Descendants<W.Paragraph>())
                {
                    var paragraph = new Paragraph { PageBreakBefore = p.ParagraphProperties?.PageBreakBefore != null };
                    result.Add(paragraph);
                    foreach (var r in p.Descendants<W.Run>().Where(r => r.Ancestors<W.Paragraph>().First() == p))
                    {
                        var format = ReadFormat(r);
                        foreach (var child in r.ChildElements)
                        {
                            switch (child)
                            {
                                case W.Text t:
                                    paragraph.Runs.Add(format.CopyFormat(t.Text));
                                    break;
                                case W.DeletedText dt:
                                    paragraph.Runs.Add(format.CopyFormat(dt.Text));
                                    break;
                                case W.TabChar _:
                                    paragraph.Runs.Add(format.CopyFormat("\t"));
                                    break;
                                case W.Break br:
                                    // A break starts a new paragraph, on a new page for a page break.
                                    paragraph = new Paragraph { PageBreakBefore = br.Type?.Value == W.BreakValues.Page };
                                    result.Add(paragraph);
                                    break;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only strike, underline, colour and the insert, delete and move marks are read; bold,
        /// italics, fonts and sizes are dropped, unlike Aspose.Words, which keeps all run
        /// formatting.
        /// </summary>
        private static Run ReadFormat(W.Run r)
        {
            var rp = r.RunProperties;
            var run = new Run
            {
                Struck = IsOn(rp?.Strike) || IsOn(rp?.DoubleStrike),
                Underlined = rp?.Underline != null && (rp.Underline.Val == null || rp.Underline.Val.Value != W.UnderlineValues.None),
                Double = IsOn(rp?.DoubleStrike) || rp?.Underline?.Val?.Value == W.UnderlineValues.Double || r.Ancestors<W.MoveFromRun>().Any() || r.Ancestors<W.MoveToRun>().Any(),
                Deleted = r.Ancestors<W.DeletedRun>().Any() || r.Ancestors<W.MoveFromRun>().Any(),
                Inserted = r.Ancestors<W.InsertedRun>().Any() || r.Ancestors<W.MoveToRun>().Any(),
            };
            var colour = rp?.Color?.Val?.Value;
            if (colour != null && colour.Length == 6 && int.TryParse(colour, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var rgb))
            {
                run.Color = Color.FromArgb(255, (rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
            }
            return run;
        }

        private static bool IsOn(W.OnOffType onOff)
        {
            return onOff != null && (onOff.Val == null || onOff.Val.Value);
        }
    }

    /// <summary>
    /// Reads the body text of an RTF file with \strike, \ul, \cfN (from the colour table),
    /// \deleted and \revised; destinations such as font tables, pictures and field codes are skipped.
    /// </summary>
    internal static class RtfReader
    {
        private static readonly HashSet<string> SkippedDestinations = new HashSet<string>
        {
            "fonttbl", "stylesheet", "info", "pict", "object", "header", "headerl", "headerr", "headerf", "footer", "footerl",
            "footerr", "footerf", "themedata", "colorschememapping", "latentstyles", "datastore", "xmlnstbl", "listtable",
            "listoverridetable", "rsidtbl", "generator", "filetbl", "revtbl", "fldinst", "bkmkstart", "bkmkend", "listtext",
            "pntext", "pntxta", "pntxtb", "shp", "shpinst", "nonshppict", "footnote", "annotation", "atnid", "atnauthor"
        };

        private class State
        {
            public bool Skip;
            public bool Struck;
            public bool Underlined;
            public bool Double;
            public int ColourIndex;
            public bool Inserted;
            public bool Deleted;
            public int UnicodeSkip = 1;
            public bool ColourTable;

            public State Copy() => (State)MemberwiseClone();
        }

        public static List<Paragraph> Read(string rtf)
        {
            // Entry 0 of the colour table is normally empty: the automatic colour.
            var colours = new List<Color>();
            int red = 0, green = 0, blue = 0;
            bool colourGiven = false;
            var paragraphs = new List<Paragraph> { new Paragraph() };
            var stack = new Stack<State>();
            var state = new State();
            var text = new StringBuilder();
            int skipChars = 0;
            bool groupStart = false;

            void Flush()
            {
                if (text.Length == 0) return;
                var run = new Run
                {
                    Text = text.ToString(), Struck = state.Struck, Underlined = state.Underlined, Double = state.Double, Inserted = state.Inserted, Deleted = state.Deleted,
                    Color = state.ColourIndex >= 0 && state.ColourIndex < colours.Count ? colours[state.ColourIndex] : Color.Empty
                };
                paragraphs.Last().Runs.Add(run);
                text.Clear();
            }

            void AddChar(char c)
            {
                if (skipChars > 0) { skipChars--; return; }
                if (state.Skip) return;
                text.Append(c);
            }

            int i = 0;
            while (i < rtf.Length)
            {
                char c = rtf[i];
                if (c == '{')
                {
                    Flush();
                    stack.Push(state);
                    state = state.Copy();
                    groupStart = true;
                    i++;
                    continue;
                }
                if (c == '}')
                {
                    Flush();
                    state = stack.Count > 0 ? stack.Pop() : state;
                    groupStart = false;
                    i++;
                    continue;
                }
                if (c == '\r' || c == '\n')
                {
                    i++;
                    continue;
                }
                if (c != '\\')
                {
                    if (state.ColourTable && c == ';')
                    {
                        colours.Add(colourGiven ? Color.FromArgb(255, red, green, blue) : Color.Empty);
                        red = green = blue = 0;
                        colourGiven = false;
                    }
                    else
                    {
                        AddChar(c);
                    }
                    groupStart = false;
                    i++;
                    continue;
                }
                // A control symbol or control word.
                i++;
                if (i >= rtf.Length) break;
                char s = rtf[i];
                if (!char.IsLetter(s))
                {
                    i++;
                    switch (s)
                    {
                        case '\\': case '{': case '}': AddChar(s); break;
                        case '~': AddChar('\u00A0'); break;
                        case '_': AddChar('-'); break;
                        case '*': if (groupStart) state.Skip = true; break;
                        case '\'':
                            if (i + 2 <= rtf.Length && int.TryParse(rtf.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var code))
                            {
                                AddChar(Cp1252(code));
                            }
                            i += 2;
                            break;
                        case '\r': case '\n': Flush(); if (!state.Skip) paragraphs.Add(new Paragraph()); break;
                    }
                    groupStart = false;
                    continue;
                }
                int wordStart = i;
                while (i < rtf.Length && char.IsLetter(rtf[i])) i++;
                string word = rtf.Substring(wordStart, i - wordStart);
                int? param = null;
                int paramStart = i;
                if (i < rtf.Length && (rtf[i] == '-' || char.IsDigit(rtf[i])))
                {
                    i++;
                    while (i < rtf.Length && char.IsDigit(rtf[i])) i++;
                    param = int.Parse(rtf.Substring(paramStart, i - paramStart), CultureInfo.InvariantCulture);
                }
                if (i < rtf.Length && rtf[i] == ' ') i++;

                if (groupStart && SkippedDestinations.Contains(word))
                {
                    state.Skip = true;
                }
                groupStart = false;
                if (word == "colortbl")
                {
                    state.ColourTable = true;
                    state.Skip = true;
                    continue;
                }
                if (state.ColourTable)
                {
                    colourGiven = true;
                    if (word == "red") red = param ?? 0;
                    if (word == "green") green = param ?? 0;
                    if (word == "blue") blue = param ?? 0;
                    continue;
                }
                bool on = param != 0;
                switch (word)
                {
                    case "par":
                    // A \line ends the paragraph here, whereas Aspose.Words reads it as a line
                    // break within the same paragraph.
                    case "line":
                    case "sect":
                        if (state.Skip) break;
                        Flush();
                        paragraphs.Add(new Paragraph());
                        break;
                    case "page":
                        if (state.Skip) break;
                        Flush();
                        if (paragraphs.Last().Runs.Count == 0)
                        {
                            paragraphs.Last().PageBreakBefore = true;
                        }
                        else
                        {
                            paragraphs.Add(new Paragraph { PageBreakBefore = true });
                        }
                        break;
                    case "tab": AddChar('\t'); break;
                    case "cell": case "row": AddChar(' '); break;
                    case "emdash": AddChar('\u2014'); break;
                    case "endash": AddChar('\u2013'); break;
                    case "lquote": AddChar('\u2018'); break;
                    case "rquote": AddChar('\u2019'); break;
                    case "ldblquote": AddChar('\u201C'); break;
                    case "rdblquote": AddChar('\u201D'); break;
                    case "bullet": AddChar('\u2022'); break;
                    case "uc": state.UnicodeSkip = param ?? 1; break;
                    case "u":
                        AddChar((char)((param ?? 0) < 0 ? param.Value + 65536 : param ?? 0));
                        skipChars = state.UnicodeSkip;
                        break;
                    // Bold, italics, fonts and sizes are not tracked by this reader, so \plain
                    // resets only strike, underline and colour, while Aspose.Words keeps and
                    // resets the full run formatting.
                    case "plain":
                        Flush();
                        state.Struck = state.Underlined = state.Double = false;
                        state.ColourIndex = 0;
                        break;
                    case "strike":
                    case "striked":
                        Flush(); state.Struck = on; state.Double = on && word == "striked"; break;
                    case "ul": case "uld": case "uldb": case "ulw": case "uldash": case "ulwave": case "ulth":
                        Flush(); state.Underlined = on; state.Double = on && word == "uldb"; break;
                    case "ulnone":
                        Flush(); state.Underlined = state.Double = false; break;
                    case "cf":
                        Flush(); state.ColourIndex = param ?? 0; break;
                    case "deleted":
                        Flush(); state.Deleted = on; break;
                    case "revised":
                        Flush(); state.Inserted = on; break;
                }
            }
            Flush();
            if (paragraphs.Count > 1 && paragraphs.Last().Runs.Count == 0 && !paragraphs.Last().PageBreakBefore)
            {
                paragraphs.RemoveAt(paragraphs.Count - 1);
            }
            return paragraphs;
        }

        private static char Cp1252(int code)
        {
            const string high = "\u20AC\u0081\u201A\u0192\u201E\u2026\u2020\u2021\u02C6\u2030\u0160\u2039\u0152\u008D\u017D\u008F" +
                                "\u0090\u2018\u2019\u201C\u201D\u2022\u2013\u2014\u02DC\u2122\u0161\u203A\u0153\u009D\u017E\u0178";
            return code >= 0x80 && code < 0xA0 ? high[code - 0x80] : (char)code;
        }
    }
}
