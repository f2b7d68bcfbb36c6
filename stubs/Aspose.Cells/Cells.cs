// Stand-in for the Aspose.Cells spreadsheet library: workbooks are read from their package parts (or CSV), sheets render as a plain grid of their cell text and save as plain CSV, PDF, HTML and SVG; the licence refuses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Aspose.Pdf.Text;

namespace Aspose.Cells
{
    public class License
    {
        public void SetLicense(string licenseName)
        {
            // Always throws, whatever the name, unlike Aspose, which applies a license file it can
            // find.
            throw new InvalidOperationException($"Cannot find license '{licenseName}'.");
        }
    }

    public class CellsException : Exception
    {
        public CellsException(string message) : base(message)
        {
        }
    }

    public enum LoadFormat
    {
        Auto,
        CSV,
        Ods
    }

    public enum SaveFormat
    {
        CSV,
        Pdf,
        Xps,
        Html,
        Svg
    }

    public enum PrintingPageType
    {
        Default,
        IgnoreBlank,
        IgnoreStyle
    }

    public class LoadOptions
    {
        public LoadOptions(LoadFormat loadFormat)
        {
            LoadFormat = loadFormat;
        }

        public LoadFormat LoadFormat { get; }
    }

    public abstract class SaveOptions
    {
    }

    public class PdfSaveOptions : SaveOptions
    {
        public PdfSaveOptions(SaveFormat saveFormat)
        {
            SaveFormat = saveFormat;
        }

        public SaveFormat SaveFormat { get; }
        public bool OnePagePerSheet { get; set; }
        public PrintingPageType PrintingPageType { get; set; }
    }

    public class HtmlSaveOptions : SaveOptions
    {
        public bool ExportActiveWorksheetOnly { get; set; }
        public Rendering.ImageOrPrintOptions ImageOptions { get; } = new Rendering.ImageOrPrintOptions();
        public bool ExportImagesAsBase64 { get; set; }
    }

    public class SvgSaveOptions : SaveOptions
    {
        public int SheetIndex { get; set; }
        public Rendering.ImageOrPrintOptions ImageOrPrintOptions { get; } = new Rendering.ImageOrPrintOptions();
    }

    public class Workbook : IDisposable
    {
        private static readonly XNamespace S = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        public Workbook(Stream stream) : this(stream, null)
        {
        }

        public Workbook(Stream stream, LoadOptions loadOptions)
        {
            if (loadOptions?.LoadFormat == LoadFormat.CSV)
            {
                var sheet = AddSheet("Sheet1");
                var lines = new StreamReader(stream).ReadToEnd().Replace("\r", "").Split('\n').ToList();
                for (int row = 0; row < lines.Count; row++)
                {
                    // Splits on every comma and trims quotes, unlike Aspose, which keeps a quoted
                    // comma inside one field.
                    var values = lines[row].Split(',');
                    for (int col = 0; col < values.Length; col++)
                    {
                        sheet.SetCell(row, col, values[col].Trim('"'));
                    }
                }
                return;
            }
            if (loadOptions?.LoadFormat == LoadFormat.Ods)
            {
                // Aspose reads OpenDocument spreadsheets; this stub always refuses them.
                throw new CellsException("OpenDocument spreadsheets are not read by this stand-in.");
            }
            ZipArchive zip;
            try
            {
                zip = new ZipArchive(stream, ZipArchiveMode.Read);
            }
            catch (InvalidDataException e)
            {
                throw new CellsException("The file is not a workbook package: " + e.Message);
            }
            using (zip)
            {
                var workbook = Part(zip, "xl/workbook.xml");
                var targets = Part(zip, "xl/_rels/workbook.xml.rels").Root.Elements()
                    .ToDictionary(r => (string)r.Attribute("Id"), r => (string)r.Attribute("Target"));
                var shared = zip.GetEntry("xl/sharedStrings.xml") == null ? new List<string>() :
                    Part(zip, "xl/sharedStrings.xml").Root.Elements(S + "si").Select(si => string.Concat(si.Descendants(S + "t").Select(t => t.Value))).ToList();
                foreach (var sheetElement in workbook.Root.Element(S + "sheets").Elements(S + "sheet"))
                {
                    var sheet = AddSheet((string)sheetElement.Attribute("name"));
                    sheet.IsVisible = (string)sheetElement.Attribute("state") == null || (string)sheetElement.Attribute("state") == "visible";
                    var target = targets[(string)sheetElement.Attribute(R + "id")];
                    sheet.Read(Part(zip, target.StartsWith("/") ? target.Substring(1) : "xl/" + target).Root, shared);
                }
                Worksheets.ActiveSheetIndex = (int?)workbook.Root.Element(S + "bookViews")?.Element(S + "workbookView")?.Attribute("activeTab") ?? 0;
            }
        }

        private Worksheet AddSheet(string name)
        {
            var sheet = new Worksheet { Name = name, Index = Worksheets.Count };
            Worksheets.Add(sheet);
            return sheet;
        }

        private static XDocument Part(ZipArchive zip, string path)
        {
            var entry = zip.GetEntry(path) ?? throw new CellsException("Missing workbook part " + path);
            using (var stream = entry.Open())
            {
                return XDocument.Load(stream);
            }
        }

        public WorksheetCollection Worksheets { get; } = new WorksheetCollection();

        /// <summary>CSV holds the active sheet; PDF one page per visible sheet.</summary>
        public void Save(Stream stream, SaveFormat saveFormat)
        {
            switch (saveFormat)
            {
                case SaveFormat.CSV:
                    var sheet = Worksheets[Worksheets.ActiveSheetIndex];
                    var csv = new StringBuilder();
                    for (int row = 0; row <= sheet.MaxRow; row++)
                    {
                        csv.Append(string.Join(",", Enumerable.Range(0, sheet.MaxColumn + 1).Select(col => Csv(sheet.GetCell(row, col))))).Append("\r\n");
                    }
                    var bytes = Encoding.UTF8.GetBytes(csv.ToString());
                    stream.Write(bytes, 0, bytes.Length);
                    break;
                case SaveFormat.Pdf:
                    SavePdf(stream, false);
                    break;
                default:
                    // Xps, Html and Svg chosen by SaveFormat throw here, though Aspose writes
                    // them.
                    throw new NotSupportedException($"Saving as {saveFormat} is not done by this stand-in.");
            }
        }

        public void Save(Stream stream, SaveOptions saveOptions)
        {
            switch (saveOptions)
            {
                case PdfSaveOptions pdf when pdf.SaveFormat == SaveFormat.Pdf:
                    // OnePagePerSheet is ignored: every visible sheet gives exactly one page
                    // either way.
                    SavePdf(stream, pdf.PrintingPageType == PrintingPageType.IgnoreBlank);
                    break;
                case HtmlSaveOptions html:
                    var sheets = html.ExportActiveWorksheetOnly ? new[] { Worksheets[Worksheets.ActiveSheetIndex] } : Worksheets.Where(w => w.IsVisible).ToArray();
                    var sb = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"></head><body>\n");
                    foreach (var sheet in sheets)
                    {
                        sb.Append($"<table title=\"{WebUtility.HtmlEncode(sheet.Name)}\" border=\"1\" style=\"border-collapse:collapse\">\n");
                        for (int row = 0; row <= sheet.MaxRow; row++)
                        {
                            sb.Append("<tr>").Append(string.Concat(Enumerable.Range(0, sheet.MaxColumn + 1).Select(col => $"<td>{WebUtility.HtmlEncode(sheet.GetCell(row, col))}</td>"))).Append("</tr>\n");
                        }
                        sb.Append("</table>\n");
                    }
                    Write(stream, sb.Append("</body></html>\n").ToString());
                    break;
                case SvgSaveOptions svg:
                    var s = Worksheets[svg.SheetIndex];
                    var size = s.PageSize(1);
                    var doc = new StringBuilder($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{size.Width}\" height=\"{size.Height}\" viewBox=\"0 0 {size.Width} {size.Height}\">\n");
                    foreach (var cell in s.Cells())
                    {
                        var box = s.CellBox(cell.Key.Item1, cell.Key.Item2, 1);
                        doc.Append($"<text x=\"{box.X + 2}\" y=\"{box.Bottom - 5}\" font-size=\"11\">{WebUtility.HtmlEncode(cell.Value)}</text>\n");
                    }
                    Write(stream, doc.Append("</svg>\n").ToString());
                    break;
                default:
                    throw new NotSupportedException("These save options are not handled by this stand-in.");
            }
        }

        /// <summary>One page per visible sheet, sized to its used range, with each cell's text at its place.</summary>
        private void SavePdf(Stream stream, bool ignoreBlank)
        {
            using (var pdf = new Aspose.Pdf.Document())
            {
                foreach (var sheet in Worksheets.Where(w => w.IsVisible && !(ignoreBlank && w.IsBlank)))
                {
                    const float pt = 72f / 96f;
                    var size = sheet.PageSize(1);
                    var page = pdf.Pages.Add();
                    page.SetPageSize(size.Width * pt, size.Height * pt);
                    var builder = new TextBuilder(page);
                    foreach (var cell in sheet.Cells())
                    {
                        var box = sheet.CellBox(cell.Key.Item1, cell.Key.Item2, 1);
                        builder.AppendText(new TextFragment(cell.Value) { FontSize = 8, Position = new Position((box.X + 2) * pt, (size.Height - box.Bottom + 5) * pt) });
                    }
                }
                pdf.Save(stream);
            }
        }

        private static string Csv(string value)
        {
            return value.IndexOfAny(new[] { ',', '"', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
        }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly List<Worksheet> _sheets = new List<Worksheet>();

        public Worksheet this[int index] => _sheets[index];
        public int Count => _sheets.Count;
        public int ActiveSheetIndex { get; set; }

        internal void Add(Worksheet sheet) => _sheets.Add(sheet);

        public IEnumerator<Worksheet> GetEnumerator() => _sheets.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Cell text by row and column (from 0), with column widths and row heights in pixels at 96 dpi.</summary>
    public class Worksheet
    {
        private static readonly XNamespace S = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private const int DefaultColumnWidth = 64;
        private const int DefaultRowHeight = 20;
        private readonly Dictionary<Tuple<int, int>, string> _cells = new Dictionary<Tuple<int, int>, string>();
        private readonly Dictionary<int, int> _columnWidths = new Dictionary<int, int>();
        private readonly Dictionary<int, int> _rowHeights = new Dictionary<int, int>();

        public string Name { get; set; }
        public int Index { get; set; }
        public bool IsVisible { get; set; } = true;

        internal int MaxRow => _cells.Count == 0 ? 0 : _cells.Keys.Max(k => k.Item1);
        internal int MaxColumn => _cells.Count == 0 ? 0 : _cells.Keys.Max(k => k.Item2);
        internal bool IsBlank => _cells.Values.All(string.IsNullOrEmpty);

        internal void SetCell(int row, int col, string text) => _cells[Tuple.Create(row, col)] = text;

        internal string GetCell(int row, int col) => _cells.TryGetValue(Tuple.Create(row, col), out var text) ? text : "";

        internal IEnumerable<KeyValuePair<Tuple<int, int>, string>> Cells() => _cells.Where(c => !string.IsNullOrEmpty(c.Value));

        internal void Read(XElement worksheet, List<string> sharedStrings)
        {
            foreach (var col in worksheet.Element(S + "cols")?.Elements(S + "col") ?? Enumerable.Empty<XElement>())
            {
                // Excel widths are in characters of the default font, about 7 pixels each plus padding.
                int width = (int)Math.Truncate(double.Parse((string)col.Attribute("width"), CultureInfo.InvariantCulture) * 7 + 5);
                for (int i = (int)col.Attribute("min"); i <= (int)col.Attribute("max") && i <= 16384; i++)
                {
                    _columnWidths[i - 1] = width;
                }
            }
            foreach (var row in worksheet.Element(S + "sheetData")?.Elements(S + "row") ?? Enumerable.Empty<XElement>())
            {
                int rowIndex = (int)row.Attribute("r") - 1;
                if (row.Attribute("ht") != null)
                {
                    _rowHeights[rowIndex] = (int)Math.Round(double.Parse((string)row.Attribute("ht"), CultureInfo.InvariantCulture) * 96 / 72);
                }
                foreach (var c in row.Elements(S + "c"))
                {
                    var reference = (string)c.Attribute("r");
                    int col = reference.TakeWhile(char.IsLetter).Aggregate(0, (n, ch) => n * 26 + char.ToUpperInvariant(ch) - 'A' + 1) - 1;
                    var type = (string)c.Attribute("t");
                    var value = (string)c.Element(S + "v");
                    // The stored value is kept as is, with no number format applied, so a date
                    // shows as its serial number, unlike Aspose's rendered cell text.
                    string text = type == "s" ? sharedStrings[int.Parse(value)]
                        : type == "inlineStr" ? string.Concat(c.Descendants(S + "t").Select(t => t.Value))
                        : value;
                    if (text != null)
                    {
                        SetCell(rowIndex, col, text);
                    }
                }
            }
        }

        private int ColumnWidth(int col) => _columnWidths.TryGetValue(col, out var w) ? w : DefaultColumnWidth;
        private int RowHeight(int row) => _rowHeights.TryGetValue(row, out var h) ? h : DefaultRowHeight;

        /// <summary>The used range's size, scaled from 96 dpi.</summary>
        internal Size PageSize(float scale)
        {
            int width = Enumerable.Range(0, MaxColumn + 1).Sum(ColumnWidth);
            int height = Enumerable.Range(0, MaxRow + 1).Sum(RowHeight);
            return new Size((int)Math.Round(width * scale), (int)Math.Round(height * scale));
        }

        internal RectangleF CellBox(int row, int col, float scale)
        {
            float x = Enumerable.Range(0, col).Sum(ColumnWidth);
            float y = Enumerable.Range(0, row).Sum(RowHeight);
            return new RectangleF(x * scale, y * scale, ColumnWidth(col) * scale, RowHeight(row) * scale);
        }
    }
}

namespace Aspose.Cells.Rendering
{
    public class ImageOrPrintOptions
    {
        public bool OnePagePerSheet { get; set; }
        public bool IsCellAutoFit { get; set; }
        public System.Drawing.Imaging.ImageFormat ImageFormat { get; set; }
        public int HorizontalResolution { get; set; } = 96;
        public int VerticalResolution { get; set; } = 96;
    }

    /// <summary>A sheet on one page (the used range); a sheet with no text has no page.</summary>
    public class SheetRender
    {
        private readonly Worksheet _worksheet;
        private readonly ImageOrPrintOptions _options;

        public SheetRender(Worksheet worksheet, ImageOrPrintOptions options)
        {
            _worksheet = worksheet;
            _options = options;
        }

        /// <summary>
        /// At most one page per sheet, unlike Aspose, which splits a large sheet across printed
        /// pages.
        /// </summary>
        public int PageCount => _worksheet.IsBlank ? 0 : 1;

        public Size GetPageSize(int pageIndex)
        {
            CheckPage(pageIndex);
            return _worksheet.PageSize(_options.HorizontalResolution / 96f);
        }

        /// <summary>The grid lines and cell text, drawn at the options' resolution.</summary>
        public Bitmap ToImage(int pageIndex)
        {
            CheckPage(pageIndex);
            float scale = _options.HorizontalResolution / 96f;
            var size = _worksheet.PageSize(scale);
            var bitmap = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(1f, 11 * scale), GraphicsUnit.Pixel))
            using (var grid = new Pen(Color.LightGray))
            {
                g.Clear(Color.White);
                for (int row = 0; row <= _worksheet.MaxRow; row++)
                {
                    for (int col = 0; col <= _worksheet.MaxColumn; col++)
                    {
                        var box = _worksheet.CellBox(row, col, scale);
                        g.DrawRectangle(grid, box.X, box.Y, box.Width, box.Height);
                        g.DrawString(_worksheet.GetCell(row, col), font, Brushes.Black, box);
                    }
                }
            }
            return bitmap;
        }

        private void CheckPage(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= PageCount)
            {
                throw new ArgumentOutOfRangeException(nameof(pageIndex));
            }
        }
    }
}
