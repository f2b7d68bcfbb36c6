// Stand-in for Aspose.Words' accepting of revisions in a document read from DOCX: the package is kept and only
// the revisions in each of its Word parts (body, headers, footers, notes, comments, styles, ...) are accepted.
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;

namespace Aspose.Words
{
    internal static class DocxRevisions
    {
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>Marks of revisions with nothing to keep: ranges, changed-property records, inserted cells.</summary>
        private static readonly XName[] Dropped = new[]
        {
            "moveFromRangeStart", "moveFromRangeEnd", "moveToRangeStart", "moveToRangeEnd", "customXmlInsRangeStart",
            "customXmlInsRangeEnd", "customXmlDelRangeStart", "customXmlDelRangeEnd", "customXmlMoveFromRangeStart",
            "customXmlMoveFromRangeEnd", "customXmlMoveToRangeStart", "customXmlMoveToRangeEnd", "rPrChange", "pPrChange",
            "sectPrChange", "tblPrChange", "tblPrExChange", "tblGridChange", "trPrChange", "tcPrChange", "numberingChange",
            "cellIns", "cellMerge"
        }.Select(n => W + n).ToArray();

        public static byte[] Accept(byte[] docx)
        {
            var ms = new MemoryStream();
            ms.Write(docx, 0, docx.Length);
            using (var package = WordprocessingDocument.Open(ms, true))
            {
                foreach (var part in package.GetAllParts().Where(p => p.ContentType.EndsWith("xml")))
                {
                    XDocument xml;
                    using (var stream = part.GetStream(FileMode.Open, FileAccess.Read))
                    {
                        xml = XDocument.Load(stream);
                    }
                    if (!xml.Descendants().Any(IsRevision))
                    {
                        continue;
                    }
                    Accept(xml.Root);
                    using (var stream = part.GetStream(FileMode.Create, FileAccess.Write))
                    {
                        xml.Save(stream);
                    }
                }
            }
            return ms.ToArray();
        }

        private static bool IsRevision(XElement e)
        {
            return Dropped.Contains(e.Name) || e.Name == W + "ins" || e.Name == W + "del" || e.Name == W + "moveFrom" || e.Name == W + "moveTo" || e.Name == W + "cellDel";
        }

        /// <summary>A revision mark on a paragraph mark (pPr/rPr) or a table row (trPr), not around content.</summary>
        private static bool IsMark(XElement e)
        {
            return e.Parent != null && (e.Parent.Name == W + "rPr" || e.Parent.Name == W + "trPr");
        }

        private static void Accept(XElement root)
        {
            // Deleted rows and cells go with their content.
            root.Descendants(W + "trPr").Elements(W + "del").Select(d => d.Parent.Parent).ToList().Remove();
            root.Descendants(W + "cellDel").Select(d => d.Parent.Parent).ToList().Remove();
            // Deleted and moved-away content goes.
            root.Descendants().Where(e => (e.Name == W + "del" || e.Name == W + "moveFrom") && !IsMark(e)).ToList().Remove();
            // A deleted paragraph mark joins the paragraph to the next one.
            foreach (var paragraph in root.Descendants(W + "pPr").Where(p => p.Elements(W + "rPr").Elements().Any(e => e.Name == W + "del" || e.Name == W + "moveFrom"))
                .Select(p => p.Parent).Where(p => p.Name == W + "p").ToList())
            {
                var next = paragraph.ElementsAfterSelf().FirstOrDefault();
                if (next?.Name == W + "p")
                {
                    var content = paragraph.Elements().Where(e => e.Name != W + "pPr").ToList();
                    content.Remove();
                    var properties = next.Element(W + "pPr");
                    if (properties != null) properties.AddAfterSelf(content);
                    else next.AddFirst(content);
                    paragraph.Remove();
                }
            }
            root.Descendants().Where(e => IsRevision(e) && IsMark(e)).ToList().Remove();
            root.Descendants().Where(e => Dropped.Contains(e.Name)).ToList().Remove();
            // Inserted and moved-here content stays, unwrapped.
            foreach (var inserted in root.Descendants().Where(e => e.Name == W + "ins" || e.Name == W + "moveTo").Reverse().ToList())
            {
                inserted.ReplaceWith(inserted.Nodes().ToList());
            }
        }
    }
}
