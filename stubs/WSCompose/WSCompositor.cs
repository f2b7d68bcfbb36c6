// Stand-in for the WSCompose compositor engine (the COM object behind Interop.WSCompose): a plain word comparer,
// driven through the interop interfaces by CompositorHelper. It reads two RTF files (text only) as stories: the body and
// each {\header..}/{\footer..} (with l/r/f variants) and {\footnote..} group ({\footnote\ftnalt..}: endnote); it compares each
// story with the other file's story of its type and place (n-th footnote with n-th footnote), by paragraphs and words (LCS; a
// deleted run of two or more words that reappears inserted in the same story is a move), and writes what was asked:
// Compose -> the RTF redline (the groups kept, marked inside); Save(*.xml) -> the summary; Save(*.rml) -> RedlineML; Save(*.rtf) -> the redline again.
// RedlineML (read by CompareProxy's Taldetix.RedlineML.Reader; plain XML, no namespace, unknown elements/attributes ignored):
//   <RedlineML>
//     <part type="body|header|footer|footnote|endnote|comment" id="..">   one per story: body first, then the others in the
//                                          original's order, then those only the modified has (no id). id = the story's order number
//                                          among the original's stories of its type (1, 2, ..): the .docx's relationship id / w:id
//                                          does not survive the RTF conversion. This engine writes no comment parts.
//       <p mark="ins|del">                 one per paragraph in order (empty: <p/>); mark: only in the modified (ins) / original (del)
//         <t>same</t> <ins n="1">new</ins> <del n="2">old</del> <moveFrom n="3">moved away</moveFrom> <moveTo n="4">moved here</moveTo>
//       </p>                               in reading order; original text = t+del+moveFrom, modified = t+ins+moveTo; whitespace kept,
//     </part>                              tab "\t", line break "\n", characters XML forbids (note/header group marks) left out
//   </RedlineML>
//   n: 1, 2, 3 .. once per change element, in file order over all parts; a change never spans paragraphs; a replacement is a
//   del then an ins (two numbers), a move a moveFrom and a moveTo (two numbers); n missing or 0 = unnumbered (not counted).
// Summary: <ComparisonSummary><Changes total= insertions= deletions= moves= /> over all parts (moves counts moveFrom and moveTo), and the set name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Interop.WSCompose
{
    public class WSCompositor : IWSCompositor3
    {
        private const int FormatBold = 0x0002, FormatDoubleStrike = 0x0010, FormatItalic = 0x0080,
            FormatStrike = 0x0800, FormatUnderline = 0x4000, FormatDoubleUnderline = 0x8000;

        private const char Marker = '\u0001';

        private readonly Dictionary<int, int> _options = new Dictionary<int, int>();
        private readonly Dictionary<int, string> _stringOptions = new Dictionary<int, string>();
        private readonly Dictionary<int, HighlightStyle> _styles = new Dictionary<int, HighlightStyle>
        {
            { (int)Kind.Ins, new HighlightStyle(FormatUnderline, 0xFF0000) },
            { (int)Kind.Del, new HighlightStyle(FormatStrike, 0x0000FF) },
            { (int)Kind.MoveFrom, new HighlightStyle(FormatDoubleStrike, 0x008000) },
            { (int)Kind.MoveTo, new HighlightStyle(FormatDoubleUnderline, 0x008000) },
        };
        private List<Story> _original;
        private List<Part> _result;

        /// <summary>The change kinds; their numbers are the StyleTypes ids SetHighlightStyle receives.</summary>
        private enum Kind { Ins = 0, Del = 1, MoveFrom = 2, MoveTo = 3, Same = -1 }

        private class HighlightStyle
        {
            public HighlightStyle(int format, int textBgr) { Format = format; TextBgr = textBgr; }
            public int Format;
            public int TextBgr;
            public string Open = "", Close = "";
        }

        private class Seg
        {
            public Kind Kind;
            public string Text;
            public string[] Words;
            public int Number;
        }

        private class Para
        {
            public string Mark;
            public readonly List<Seg> Segs = new List<Seg>();
        }

        /// <summary>One story of an RTF input: the body, or a header/footer/footnote group (footnote with \ftnalt: endnote).</summary>
        private class Story
        {
            public string Type = "body", Keyword;
            public readonly List<string> Paragraphs = new List<string>();
            public readonly StringBuilder Text = new StringBuilder();
        }

        /// <summary>A story compared with its counterpart; Order = the modified story's place among the modified's stories (-1: none).</summary>
        private class Part
        {
            public string Type, Keyword, Id;
            public int Order;
            public List<Para> Paras;
        }

        public bool NotificationListEnabled { get; set; }
        public string RenderingOptions { get; set; }

        public void SetOption(int optID, int value) { _options[optID] = value; }
        public void SetStringOption(int optID, string value) { _stringOptions[optID] = value; }

        public void SetHighlightStyle(int styleType, int format, string openBrace, string closeBrace, int textColor, int backColor, int highColor)
        {
            if (styleType <= (int)Kind.MoveTo)
                _styles[styleType] = new HighlightStyle(format, textColor) { Open = (openBrace ?? "").Trim('\0'), Close = (closeBrace ?? "").Trim('\0') };
        }

        private bool Option(OptIds id) => _options.TryGetValue((int)id, out var v) && v != 0;
        private string StringOption(OptIds id) => _stringOptions.TryGetValue((int)id, out var v) ? v : "";

        /// <summary>Opens the original document.</summary>
        public void Open(string Source)
        {
            _original = ReadRtf(File.ReadAllBytes(Source));
            _result = null;
        }

        /// <summary>Compares the opened original with Source (the modified document) and writes the RTF redline to destination.</summary>
        public void Compose(string Source, string destination, bool generateJob)
        {
            if (_original == null)
                throw new InvalidOperationException("No original document is open.");
            _result = Compare(_original, ReadRtf(File.ReadAllBytes(Source)));
            Save(destination);
        }

        public void ComposeAsync(string Source, string destination, bool generateJob) => Compose(Source, destination, generateJob);

        public void Save(string destination)
        {
            if (_result == null)
                throw new InvalidOperationException("Nothing has been composed.");
            switch (Path.GetExtension(destination).ToLowerInvariant())
            {
                case ".xml": File.WriteAllText(destination, WriteSummary(), Encoding.UTF8); break;
                case ".rml": File.WriteAllText(destination, WriteRedlineMl(), Encoding.UTF8); break;
                default: File.WriteAllText(destination, WriteRtf(), Encoding.ASCII); break;
            }
        }

        public IWSAsyncCompositorStatus status() => null;
        public IWSNotificationList notificationList() => null;
        public void SetDialogResult(WSDialogResult dialogResult) { }
        public object DocumentSaved(object Doc) => null;
        public void Print(string documentName, object printServer) { throw new NotSupportedException("The stand-in compositor does not print."); }

        #region reading RTF (text only)

        private static readonly HashSet<string> SkippedDestinations = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "annotation", "object", "listtable", "listoverridetable", "rsidtbl", "generator",
            "xmlnstbl", "themedata", "colorschememapping", "latentstyles", "datastore", "fldinst", "bkmkstart", "bkmkend"
        };

        private static readonly HashSet<string> StoryDestinations = new HashSet<string>
        {
            "header", "headerl", "headerr", "headerf", "footer", "footerl", "footerr", "footerf", "footnote"
        };

        /// <summary>
        /// The stories of an RTF document (body first, then each header/footer/footnote group as it opens), their paragraphs
        /// as plain text; where a group opens, its enclosing story's text holds Marker. Anything that is not RTF is refused.
        /// </summary>
        private static List<Story> ReadRtf(byte[] data)
        {
            var rtf = Encoding.GetEncoding(1252).GetString(data);
            if (!rtf.TrimStart('\uFEFF', ' ', '\r', '\n', '\t').StartsWith(@"{\rtf"))
                throw new InvalidDataException("The compositor reads RTF documents only.");
            var stories = new List<Story> { new Story() };
            var story = stories[0];
            var text = story.Text;
            var skipDepth = new Stack<Tuple<bool, Story>>();
            bool skipping = false;
            int ucSkip = 1, pendingSkip = 0;
            for (int i = 0; i < rtf.Length; i++)
            {
                char c = rtf[i];
                if (c == '{') { skipDepth.Push(Tuple.Create(skipping, story)); continue; }
                if (c == '}')
                {
                    var outer = skipDepth.Count > 0 ? skipDepth.Pop() : Tuple.Create(false, story);
                    skipping = outer.Item1;
                    if (outer.Item2 != story && text.Length > 0) { story.Paragraphs.Add(text.ToString()); text.Clear(); }
                    text = (story = outer.Item2).Text;
                    continue;
                }
                if (c == '\r' || c == '\n') continue;
                if (c != '\\')
                {
                    if (pendingSkip > 0) { pendingSkip--; continue; }
                    if (!skipping) text.Append(c);
                    continue;
                }
                if (++i >= rtf.Length) break;
                c = rtf[i];
                if (c == '\\' || c == '{' || c == '}') { if (!skipping) text.Append(c); continue; }
                if (c == '*') { skipping = true; continue; }
                if (c == '~') { if (!skipping) text.Append('\u00A0'); continue; }
                if (c == '_') { if (!skipping) text.Append('-'); continue; }
                if (c == '\'')
                {
                    var hex = rtf.Substring(i + 1, Math.Min(2, rtf.Length - i - 1));
                    i += hex.Length;
                    if (pendingSkip > 0) { pendingSkip--; continue; }
                    if (!skipping) text.Append(Encoding.GetEncoding(1252).GetString(new[] { Convert.ToByte(hex, 16) }));
                    continue;
                }
                if (!char.IsLetter(c)) continue;
                int start = i;
                while (i < rtf.Length && char.IsLetter(rtf[i])) i++;
                var word = rtf.Substring(start, i - start);
                int numStart = i;
                if (i < rtf.Length && (rtf[i] == '-' || char.IsDigit(rtf[i]))) { i++; while (i < rtf.Length && char.IsDigit(rtf[i])) i++; }
                var param = rtf.Substring(numStart, i - numStart);
                if (i < rtf.Length && rtf[i] != ' ') i--;
                if (SkippedDestinations.Contains(word)) { skipping = true; continue; }
                if (skipping) continue;
                if (StoryDestinations.Contains(word))
                {
                    text.Append(Marker);
                    stories.Add(story = new Story { Type = word == "footnote" ? word : word.Substring(0, 6), Keyword = word });
                    text = story.Text;
                    continue;
                }
                if (word == "ftnalt" && story.Type == "footnote") story.Type = "endnote";
                switch (word)
                {
                    case "par": case "row": case "sect": case "page":
                        story.Paragraphs.Add(text.ToString()); text.Clear(); break;
                    case "line": text.Append('\n'); break;
                    case "tab": case "cell": text.Append('\t'); break;
                    case "uc": ucSkip = int.Parse(param); break;
                    case "u":
                        int code = int.Parse(param);
                        text.Append((char)(code < 0 ? code + 65536 : code));
                        pendingSkip = ucSkip;
                        break;
                }
            }
            foreach (var open in stories.Where(o => o.Text.Length > 0))
                open.Paragraphs.Add(open.Text.ToString());
            return stories;
        }

        #endregion

        #region comparing

        private string Key(string word) => Option(OptIds.OPTID_COMPARE_CASEINSENSITIVE) ? word.Trim().ToLowerInvariant() : word.Trim();

        private static List<string> Tokens(string paragraph) => Regex.Matches(paragraph, @"^\s+|\S+\s*").Cast<Match>().Select(m => m.Value).ToList();

        /// <summary>Longest common subsequence of two key lists: the matched index pairs, in order.</summary>
        private static List<Tuple<int, int>> Lcs(IList<string> a, IList<string> b)
        {
            var len = new int[a.Count + 1, b.Count + 1];
            for (int i = a.Count - 1; i >= 0; i--)
                for (int j = b.Count - 1; j >= 0; j--)
                    len[i, j] = a[i] == b[j] ? len[i + 1, j + 1] + 1 : Math.Max(len[i + 1, j], len[i, j + 1]);
            var pairs = new List<Tuple<int, int>>();
            for (int i = 0, j = 0; i < a.Count && j < b.Count;)
            {
                if (a[i] == b[j]) { pairs.Add(Tuple.Create(i, j)); i++; j++; }
                else if (len[i + 1, j] >= len[i, j + 1]) i++;
                else j++;
            }
            return pairs;
        }

        private static void Add(Para p, Kind kind, string text, IEnumerable<string> words)
        {
            var last = p.Segs.LastOrDefault();
            if (last != null && last.Kind == kind)
            {
                last.Text += text;
                last.Words = last.Words.Concat(words).ToArray();
            }
            else
                p.Segs.Add(new Seg { Kind = kind, Text = text, Words = words.ToArray() });
        }

        private Para WholeParagraph(string text, Kind kind, string mark)
        {
            var p = new Para { Mark = mark };
            if (text.Length > 0)
                Add(p, kind, text, Tokens(text).Select(Key).Where(k => k.Length > 0));
            return p;
        }

        private Para CompareParagraph(string original, string modified)
        {
            var a = Tokens(original);
            var b = Tokens(modified);
            var p = new Para();
            int i = 0, j = 0;
            foreach (var pair in Lcs(a.Select(Key).ToList(), b.Select(Key).ToList()).Concat(new[] { Tuple.Create(a.Count, b.Count) }))
            {
                for (; i < pair.Item1; i++) Add(p, Kind.Del, a[i], new[] { Key(a[i]) });
                for (; j < pair.Item2; j++) Add(p, Kind.Ins, b[j], new[] { Key(b[j]) });
                if (i < a.Count && j < b.Count) Add(p, Kind.Same, b[j], new string[0]);
                i++; j++;
            }
            return p;
        }

        private double Similarity(string a, string b)
        {
            var ka = Tokens(a).Select(Key).ToList();
            var kb = Tokens(b).Select(Key).ToList();
            return ka.Count + kb.Count == 0 ? 1 : 2.0 * Lcs(ka, kb).Count / (ka.Count + kb.Count);
        }

        /// <summary>
        /// Each story compared with the modified's story of its type and place (n-th footnote with n-th footnote; none: all
        /// deleted/inserted): the body first, then the original's stories, then those only the modified has. Changes are
        /// numbered in that order.
        /// </summary>
        private List<Part> Compare(List<Story> original, List<Story> modified)
        {
            Story Counterpart(Story story, List<Story> from, List<Story> to) => to.Where(t => t.Type == story.Type).ElementAtOrDefault(from.Where(f => f.Type == story.Type).ToList().IndexOf(story));
            var parts = new List<Part>();
            foreach (var story in original.Concat(modified.Where(m => Counterpart(m, modified, original) == null)))
            {
                var o = original.Contains(story) ? story : null;
                var m = o != null ? Counterpart(o, original, modified) : story;
                parts.Add(new Part
                {
                    Type = story.Type,
                    Keyword = story.Keyword,
                    Id = o != null && o != original[0] ? (original.Where(f => f.Type == o.Type).ToList().IndexOf(o) + 1).ToString() : null,
                    Order = modified.IndexOf(m),
                    Paras = Compare(o?.Paragraphs ?? new List<string>(), m?.Paragraphs ?? new List<string>())
                });
            }
            int n = 0;
            foreach (var seg in parts.SelectMany(p => p.Paras).SelectMany(p => p.Segs).Where(s => s.Kind != Kind.Same))
                seg.Number = ++n;
            return parts;
        }

        private List<Para> Compare(List<string> original, List<string> modified)
        {
            var result = new List<Para>();
            int i = 0, j = 0;
            var matches = Lcs(original.Select(Key).ToList(), modified.Select(Key).ToList());
            foreach (var match in matches.Concat(new[] { Tuple.Create(original.Count, modified.Count) }))
            {
                // Between two matched paragraphs, a changed paragraph pairs with the next similar one; the rest are whole deletions/insertions.
                while (i < match.Item1 || j < match.Item2)
                {
                    int partner = -1;
                    for (int k = j; i < match.Item1 && k < match.Item2 && partner < 0; k++)
                        if (Similarity(original[i], modified[k]) >= 0.5) partner = k;
                    if (i < match.Item1 && partner < 0) { result.Add(WholeParagraph(original[i++], Kind.Del, "del")); continue; }
                    while (j < (partner < 0 ? match.Item2 : partner)) result.Add(WholeParagraph(modified[j++], Kind.Ins, "ins"));
                    if (partner >= 0) result.Add(CompareParagraph(original[i++], modified[j++]));
                }
                if (i < original.Count && j < modified.Count)
                    result.Add(CompareParagraph(original[i], modified[j]));
                i++; j++;
            }

            if (!Option(OptIds.OPTID_MOVES_AS_INSERT_DELETE))
                FindMoves(result);
            return result;
        }

        private static void FindMoves(List<Para> result)
        {
            var inserted = result.SelectMany(p => p.Segs).Where(s => s.Kind == Kind.Ins).ToList();
            foreach (var del in result.SelectMany(p => p.Segs).Where(s => s.Kind == Kind.Del && s.Words.Length >= 2))
            {
                var ins = inserted.FirstOrDefault(s => s.Kind == Kind.Ins && s.Words.SequenceEqual(del.Words));
                if (ins == null) continue;
                del.Kind = Kind.MoveFrom;
                ins.Kind = Kind.MoveTo;
            }
        }

        #endregion

        #region writing

        private IEnumerable<Seg> Changes => _result.SelectMany(p => p.Paras).SelectMany(p => p.Segs).Where(s => s.Kind != Kind.Same);

        private string WriteSummary()
        {
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("ComparisonSummary");
                w.WriteElementString("RenderingSet", StringOption(OptIds.OPTID_RENDERING_SET_NAME));
                w.WriteStartElement("Changes");
                w.WriteAttributeString("total", Changes.Count().ToString());
                w.WriteAttributeString("insertions", Changes.Count(s => s.Kind == Kind.Ins).ToString());
                w.WriteAttributeString("deletions", Changes.Count(s => s.Kind == Kind.Del).ToString());
                w.WriteAttributeString("moves", Changes.Count(s => s.Kind == Kind.MoveFrom || s.Kind == Kind.MoveTo).ToString());
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        private static string XmlText(string s) => new string(s.Where(XmlConvert.IsXmlChar).ToArray());

        private string WriteRedlineMl()
        {
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("RedlineML");
                foreach (var part in _result)
                {
                    w.WriteStartElement("part");
                    w.WriteAttributeString("type", part.Type);
                    if (part.Id != null) w.WriteAttributeString("id", part.Id);
                    foreach (var p in part.Paras)
                    {
                        w.WriteStartElement("p");
                        if (p.Mark != null) w.WriteAttributeString("mark", p.Mark);
                        foreach (var s in p.Segs)
                        {
                            w.WriteStartElement(s.Kind == Kind.Same ? "t" : s.Kind == Kind.Ins ? "ins" : s.Kind == Kind.Del ? "del" : s.Kind == Kind.MoveFrom ? "moveFrom" : "moveTo");
                            if (s.Kind != Kind.Same) w.WriteAttributeString("n", s.Number.ToString());
                            w.WriteString(XmlText(s.Text));
                            w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        private static string RtfText(string s, Func<string> marker)
        {
            var sb = new StringBuilder();
            foreach (char c in s)
            {
                if (c == Marker) sb.Append(marker());
                else if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
                else if (c == '\t') sb.Append(@"\tab ");
                else if (c == '\n') sb.Append(@"\line ");
                else if (c > 126 || c < 32) sb.Append(@"\u").Append((short)c).Append('?');
                else sb.Append(c);
            }
            return sb.ToString();
        }

        private static string RtfFormat(int format)
        {
            var sb = new StringBuilder();
            if ((format & FormatBold) != 0) sb.Append(@"\b");
            if ((format & FormatItalic) != 0) sb.Append(@"\i");
            if ((format & FormatUnderline) != 0) sb.Append(@"\ul");
            if ((format & FormatDoubleUnderline) != 0) sb.Append(@"\uldb");
            if ((format & FormatStrike) != 0) sb.Append(@"\strike");
            if ((format & FormatDoubleStrike) != 0) sb.Append(@"\striked1");
            return sb.ToString();
        }

        private string WriteRtf()
        {
            var kinds = new[] { Kind.Ins, Kind.Del, Kind.MoveFrom, Kind.MoveTo };
            var rtf = new StringBuilder(@"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0\fswiss Arial;}}{\colortbl;");
            foreach (var kind in kinds)
            {
                int bgr = _styles[(int)kind].TextBgr;
                rtf.Append($@"\red{bgr & 0xFF}\green{(bgr >> 8) & 0xFF}\blue{(bgr >> 16) & 0xFF};");
            }
            rtf.Append("}\r\n\\f0\\fs22\r\n");
            // A group opens where the modified's text holds its marker (the original's markers in deleted text are dropped);
            // stories only the original has follow the body.
            int next = 0;
            var byOrder = _result.Where(p => p.Order > 0).ToDictionary(p => p.Order);
            string Group(Part part) => part == null ? "" : (part.Type.EndsWith("note") ? @"{\super\chftn}" : "")
                + $@"{{\{(part.Type == "endnote" ? @"footnote\ftnalt" : part.Keyword)} " + Paragraphs(part) + "}";
            string Paragraphs(Part part)
            {
                var text = new StringBuilder();
                foreach (var p in part.Paras)
                {
                    foreach (var s in p.Segs)
                    {
                        Func<string> marker = () => s.Kind == Kind.Del || s.Kind == Kind.MoveFrom ? "" : Group(byOrder.TryGetValue(++next, out var inner) ? inner : null);
                        if (s.Kind == Kind.Same) { text.Append(RtfText(s.Text, marker)); continue; }
                        var style = _styles[(int)s.Kind];
                        text.Append($@"{{\cf{Array.IndexOf(kinds, s.Kind) + 1}{RtfFormat(style.Format)} ").Append(RtfText(style.Open + s.Text + style.Close, marker)).Append('}');
                    }
                    text.Append("\\par\r\n");
                }
                return text.ToString();
            }
            rtf.Append(Paragraphs(_result[0])).Append(string.Concat(_result.Where(p => p.Order < 0).Select(Group)));
            if (Option(OptIds.OPTID_SHOW_STATISTICS))
            {
                rtf.Append(@"\par\b Redline statistics\b0\par ");
                rtf.Append(RtfText("Rendering set: " + StringOption(OptIds.OPTID_RENDERING_SET_NAME), null)).Append(@"\par ");
                foreach (var line in StringOption(OptIds.OPTID_DOCUMENT_SOURCE).Split('\n').Where(l => l.Length > 0))
                    rtf.Append(RtfText(line, null)).Append(@"\par ");
                rtf.Append(RtfText($"Insertions: {Changes.Count(s => s.Kind == Kind.Ins)}  Deletions: {Changes.Count(s => s.Kind == Kind.Del)}  Moves: {Changes.Count(s => s.Kind == Kind.MoveFrom || s.Kind == Kind.MoveTo)}", null)).Append(@"\par ");
            }
            rtf.Append("}");
            return rtf.ToString();
        }

        #endregion
    }
}
