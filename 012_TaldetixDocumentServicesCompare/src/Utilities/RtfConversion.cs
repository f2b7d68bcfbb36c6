using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Taldetix.Document.Services.Utilities
{
    /// <summary>
    /// Brings the inputs into the one format the compositor reads, RTF. RTF passes unchanged; DOCX gives the text of its
    /// paragraphs; PDF is converted in PdfToWord.exe. Anything else is refused with an InvalidDataException.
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

                List<string> paragraphs;
                switch (data.OriginalFileType)
                {
                    case "docx":
                        paragraphs = ReadDocxParagraphs(data.Data);
                        break;
                    case "pdf":
                        using (var worker = PipeRemotingClient.Start("PdfToWord.exe"))
                            paragraphs = (List<string>)worker.Run(new PdfConversionJob { Pdf = data.Data, Flags = flags });
                        break;
                    default:
                        throw new InvalidDataException($"The {data.DataType} document is a {data.OriginalFileType} file, which cannot be compared.");
                }

                if (postProcess)
                    paragraphs = paragraphs.Select(p => Regex.Replace(p, @"[ \u00A0]{2,}", " ").Trim()).Where(p => p.Length > 0).ToList();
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

        /// <summary>The text of each w:p of word/document.xml (tabs and breaks kept, text boxes left out).</summary>
        private static List<string> ReadDocxParagraphs(byte[] docx)
        {
            const string w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            var paragraphs = new List<string>();
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(docx), ZipArchiveMode.Read))
                {
                    var entry = zip.GetEntry("word/document.xml") ?? throw new InvalidDataException("The DOCX has no word/document.xml.");
                    using (var reader = XmlReader.Create(entry.Open()))
                    {
                        StringBuilder current = null;
                        while (reader.Read())
                        {
                            if (reader.NamespaceURI != w)
                                continue;
                            if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "p" && current != null)
                            {
                                paragraphs.Add(current.ToString());
                                current = null;
                            }
                            if (reader.NodeType != XmlNodeType.Element)
                                continue;
                            switch (reader.LocalName)
                            {
                                case "txbxContent": reader.Skip(); break;
                                case "p":
                                    if (reader.IsEmptyElement) paragraphs.Add("");
                                    else current = new StringBuilder();
                                    break;
                                case "t": current?.Append(reader.ReadElementContentAsString()); break;
                                case "tab": current?.Append('\t'); break;
                                case "br": case "cr": current?.Append('\n'); break;
                            }
                        }
                    }
                }
            }
            catch (Exception e) when (e is InvalidDataException || e is XmlException)
            {
                throw new InvalidDataException("The DOCX document cannot be read: " + e.Message, e);
            }
            return paragraphs;
        }

        /// <summary>A plain RTF document with one \par per paragraph.</summary>
        public static byte[] ToRtf(IEnumerable<string> paragraphs)
        {
            var rtf = new StringBuilder("{\\rtf1\\ansi\\ansicpg1252\\deff0{\\fonttbl{\\f0\\fswiss Arial;}}\\f0\\fs22\r\n");
            foreach (var paragraph in paragraphs)
            {
                foreach (char c in paragraph)
                {
                    if (c == '\\' || c == '{' || c == '}') rtf.Append('\\').Append(c);
                    else if (c == '\t') rtf.Append("\\tab ");
                    else if (c == '\n') rtf.Append("\\line ");
                    else if (c > 126 || c < 32) rtf.Append("\\u").Append((short)c).Append('?');
                    else rtf.Append(c);
                }
                rtf.Append("\\par\r\n");
            }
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
