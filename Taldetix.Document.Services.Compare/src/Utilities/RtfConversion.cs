using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace Taldetix.Document.Services.Utilities
{
    /// <summary>
    /// Brings the inputs into the one format the compositor reads, RTF. RTF passes unchanged; DOCX gives the text of its
    /// paragraphs, headers, footers and notes; PDF is converted in PdfToWord.exe. Anything else is refused with an InvalidDataException.
    /// </summary>
    public static class RtfConversion
    {
        public static void ConvertToCompareCompatibleFormat(List<ConversionData> conversionData, bool postProcess, ConversionFlags flags)
        {
            foreach (var data in conversionData)
            {
                var timer = Stopwatch.StartNew();
                data.OriginalFileType = SniffFormat(data.Data);
                data.RequireConversion = data.OriginalFileType != "rtf";
                if (!data.RequireConversion)
                    continue;

                Func<string, string> clean = p => postProcess ? Regex.Replace(p, @"[ \u00A0]{2,}", " ").Trim() : p;
                List<string> paragraphs = null;
                switch (data.OriginalFileType)
                {
                    case "docx":
                        data.Data = DocxToRtf(data.Data, clean, postProcess);
                        break;
                    case "pdf":
                        using (var worker = PipeRemotingClient.Start("PdfToWord.exe"))
                            paragraphs = (List<string>)worker.Run(new PdfConversionJob { Pdf = data.Data, Flags = flags });
                        break;
                    default:
                        throw new InvalidDataException($"The {data.DataType} document is a {data.OriginalFileType} file, which cannot be compared.");
                }

                if (postProcess && paragraphs != null)
                    paragraphs = paragraphs.Select(clean).Where(p => p.Length > 0).ToList();
                if (paragraphs != null)
                    data.Data = ToRtf(paragraphs);
                data.IsConverted = true;
                data.TimeTaken = timer.ElapsedMilliseconds;
            }
        }

        private static string SniffFormat(byte[] data)
        {
            if (data == null || data.Length < 4)
                throw new InvalidDataException("The input is too short to be a document.");
            var head = Encoding.ASCII.GetString(data, 0, Math.Min(data.Length, 16)).TrimStart('\uFEFF', '\u00EF', '\u00BB', '\u00BF', ' ', '\r', '\n', '\t');
            if (head.StartsWith(@"{\rtf"))
                return "rtf";
            if (head.StartsWith("%PDF"))
                return "pdf";
            if (data[0] == 0xD0 && data[1] == 0xCF && data[2] == 0x11 && data[3] == 0xE0)
                return "doc";
            if (data[0] == 'P' && data[1] == 'K' && data[2] == 3 && data[3] == 4)
                return "docx";
            throw new InvalidDataException("The input is not a document of a known format.");
        }

        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private const string RtfHead = "{\\rtf1\\ansi\\ansicpg1252\\deff0{\\fonttbl{\\f0\\fswiss Arial;}}\\f0\\fs22\r\n";

        /// <summary>
        /// A DOCX as plain RTF: each w:p of word/document.xml one \par (tabs and breaks kept, text boxes left out), the last
        /// of a section \sect; each section's header/footer parts as {\header..}/{\headerf..}/{\headerl..}/{\footer..} groups at
        /// its start; each footnote/endnote reference as {\super\chftn}{\footnote ..} / {\super\chftn}{\footnote\ftnalt ..}.
        /// </summary>
        private static byte[] DocxToRtf(byte[] docx, Func<string, string> clean, bool dropEmpty)
        {
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(docx), ZipArchiveMode.Read))
                {
                    XElement Part(string name)
                    {
                        var entry = zip.GetEntry(name.StartsWith("/") ? name.Substring(1) : "word/" + name);
                        if (entry == null) return null;
                        using (var stream = entry.Open()) return XElement.Load(stream);
                    }
                    var body = Part("document.xml")?.Element(W + "body") ?? throw new InvalidDataException("The DOCX has no word/document.xml.");
                    var targets = (Part("_rels/document.xml.rels")?.Elements() ?? Enumerable.Empty<XElement>()).ToDictionary(r => (string)r.Attribute("Id"), r => (string)r.Attribute("Target"));
                    var notes = new[] { "footnote", "endnote" }.SelectMany(kind => Part(kind + "s.xml")?.Elements(W + kind) ?? Enumerable.Empty<XElement>())
                        .ToDictionary(note => note.Name.LocalName + (string)note.Attribute(W + "id"));
                    var sections = body.Descendants(W + "sectPr").Where(s => s.Parent == body || s.Parent.Name == W + "pPr").ToList();
                    int section = 0;

                    string Section() => "\\sectd " + string.Concat(sections.ElementAtOrDefault(section)?.Elements().Where(e => e.Name == W + "headerReference" || e.Name == W + "footerReference")
                        .Select(e => $"{{\\{e.Name.LocalName.Replace("Reference", "")}{((string)e.Attribute(W + "type") == "first" ? "f" : (string)e.Attribute(W + "type") == "even" ? "l" : "")} "
                            + Paragraphs(Part(targets[(string)e.Attribute(R + "id")])) + "}") ?? new string[0]);

                    string Paragraphs(XElement story)
                    {
                        var rtf = new StringBuilder();
                        foreach (var p in story?.Descendants(W + "p").Where(p => !p.Ancestors(W + "txbxContent").Any()) ?? new XElement[0])
                        {
                            var text = new StringBuilder();
                            var groups = new Queue<string>();
                            foreach (var e in p.Descendants().Where(e => e.Parent.Name == W + "r" && !e.Ancestors(W + "txbxContent").Any()))
                            {
                                switch (e.Name.LocalName)
                                {
                                    case "t": text.Append(e.Value); break;
                                    case "tab": text.Append('\t'); break;
                                    case "br": case "cr": text.Append('\n'); break;
                                    case "footnoteRef": case "endnoteRef": text.Append('\u0001'); groups.Enqueue("{\\super\\chftn}"); break;
                                    case "footnoteReference": case "endnoteReference":
                                        if (!notes.TryGetValue(e.Name.LocalName.Replace("Reference", "") + (string)e.Attribute(W + "id"), out var note)) break;
                                        text.Append('\u0001');
                                        groups.Enqueue($"{{\\super\\chftn}}{{\\footnote{(note.Name == W + "endnote" ? "\\ftnalt" : "")} {Paragraphs(note)}}}");
                                        break;
                                }
                            }
                            bool ends = p.Element(W + "pPr")?.Element(W + "sectPr") != null;
                            var line = clean(text.ToString());
                            if (dropEmpty && line.Length == 0 && !ends)
                                continue;
                            foreach (char c in line)
                                rtf.Append(c == '\u0001' ? groups.Dequeue() : Escape(c));
                            if (ends) section++;
                            rtf.Append(ends ? "\\sect" + Section() : "\\par").Append("\r\n");
                        }
                        return rtf.ToString();
                    }

                    return Encoding.ASCII.GetBytes(RtfHead + Section() + "\r\n" + Paragraphs(body) + "}");
                }
            }
            catch (Exception e) when (e is InvalidDataException || e is XmlException || e is KeyNotFoundException)
            {
                throw new InvalidDataException("The DOCX document cannot be read: " + e.Message, e);
            }
        }

        private static string Escape(char c) => c == '\\' || c == '{' || c == '}' ? "\\" + c : c == '\t' ? "\\tab " : c == '\n' ? "\\line "
            : c > 126 || c < 32 ? "\\u" + (short)c + "?" : c.ToString();

        /// <summary>A plain RTF document with one \par per paragraph.</summary>
        public static byte[] ToRtf(IEnumerable<string> paragraphs)
        {
            var rtf = new StringBuilder(RtfHead);
            foreach (var paragraph in paragraphs)
                rtf.Append(string.Concat(paragraph.Select(Escape))).Append("\\par\r\n");
            rtf.Append('}');
            return Encoding.ASCII.GetBytes(rtf.ToString());
        }
    }

    /// <summary>
    /// Run in PdfToWord.exe: the text of a PDF, read by poppler's pdftotext, as paragraphs (a blank line ends one).
    /// </summary>
    [Serializable]
    public class PdfConversionJob : IPipeJob
    {
        public byte[] Pdf;
        public ConversionFlags Flags;

        public object Run()
        {
            var dir = Path.Combine(Path.GetTempPath(), "PdfToWord-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var pdfPath = Path.Combine(dir, "input.pdf");
                var textPath = Path.Combine(dir, "output.txt");
                File.WriteAllBytes(pdfPath, Pdf);
                var layout = (Flags & ConversionFlags.SliceColumns) != 0 ? "" : "-layout ";
                var startInfo = new ProcessStartInfo("pdftotext", $"{layout}-enc UTF-8 \"{pdfPath}\" \"{textPath}\"")
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };
                using (var process = Process.Start(startInfo))
                {
                    var errors = process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    if (process.ExitCode != 0 || !File.Exists(textPath))
                        throw new InvalidDataException("The PDF document cannot be read: " + errors.Trim());
                }

                var paragraphs = new List<string>();
                foreach (var page in File.ReadAllText(textPath, Encoding.UTF8).Split('\f'))
                {
                    var lines = page.Replace("\r", "").Split('\n').Select(l => l.TrimEnd()).ToList();
                    if ((Flags & ConversionFlags.RemoveHeadersFooters) != 0)
                    {
                        var text = lines.Where(l => l.Trim().Length > 0).ToList();
                        if (text.Count > 2)
                        {
                            lines.Remove(text.First());
                            lines.Remove(text.Last());
                        }
                    }
                    var paragraph = new StringBuilder();
                    foreach (var line in lines.Concat(new[] { "" }))
                    {
                        if (line.Trim().Length == 0)
                        {
                            if (paragraph.Length > 0) paragraphs.Add(paragraph.ToString());
                            paragraph.Clear();
                            continue;
                        }
                        if (paragraph.Length > 0) paragraph.Append(' ');
                        paragraph.Append(line.Trim());
                    }
                }
                return paragraphs;
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
