// Stand-in for the Aspose.Slides presentation library (current and older API): presentations are read from their package parts (slide size, slides, text shapes, notes, comments), slides render as their text on white and save as plain PDF, HTML and SVG; the licence refuses.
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
using Aspose.Slides.Export;

namespace Aspose.Slides
{
    public class License
    {
        public void SetLicense(string licenseName)
        {
            throw new InvalidOperationException($"Cannot find license '{licenseName}'.");
        }
    }

    public class InvalidPasswordException : Exception
    {
        public InvalidPasswordException(string message) : base(message)
        {
        }
    }

    public class Presentation : IDisposable
    {
        private static readonly XNamespace P = "http://schemas.openxmlformats.org/presentationml/2006/main";
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static readonly XNamespace PR = "http://schemas.openxmlformats.org/package/2006/relationships";
        internal const float EmuPerPoint = 12700f;

        /// <summary>A new presentation holds one empty slide.</summary>
        public Presentation()
        {
            Slides.Add(new Slide(this));
        }

        public Presentation(Stream stream)
        {
            var bytes = new MemoryStream();
            stream.CopyTo(bytes);
            ZipArchive zip;
            try
            {
                zip = new ZipArchive(new MemoryStream(bytes.ToArray()), ZipArchiveMode.Read);
            }
            catch (InvalidDataException)
            {
                // An encrypted package is a compound file holding an "EncryptedPackage" stream.
                if (Encoding.Unicode.GetString(bytes.ToArray()).Contains("EncryptedPackage"))
                {
                    throw new InvalidPasswordException("The presentation is password protected.");
                }
                throw new NotSupportedException("Only presentation packages are read by this stand-in.");
            }
            using (zip)
            {
                var presentation = Part(zip, "ppt/presentation.xml").Root;
                var size = presentation.Element(P + "sldSz");
                if (size != null)
                {
                    SlideSize.Size = new SizeF((long)size.Attribute("cx") / EmuPerPoint, (long)size.Attribute("cy") / EmuPerPoint);
                }
                var authors = zip.GetEntry("ppt/commentAuthors.xml") == null ? new Dictionary<string, string>() :
                    Part(zip, "ppt/commentAuthors.xml").Root.Elements(P + "cmAuthor").ToDictionary(a => (string)a.Attribute("id"), a => (string)a.Attribute("name"));
                var targets = Relationships(zip, "ppt/presentation.xml");
                foreach (var id in presentation.Element(P + "sldIdLst")?.Elements(P + "sldId") ?? Enumerable.Empty<XElement>())
                {
                    var slidePath = targets[(string)id.Attribute(R + "id")].Item2;
                    var slide = new Slide(this) { Shapes = ReadShapes(Part(zip, slidePath).Root) };
                    foreach (var rel in Relationships(zip, slidePath).Values)
                    {
                        if (rel.Item1.EndsWith("/notesSlide"))
                        {
                            var notes = ReadShapes(Part(zip, rel.Item2).Root);
                            slide.NotesSlideManager = new NotesSlideManager { NotesSlide = new NotesSlide { Shapes = notes } };
                            slide.Notes = new TextHolder();
                            slide.Notes.Paragraphs.AddRange(((List<Shape>)notes).SelectMany(s => (List<Paragraph>)s.TextFrame.Paragraphs));
                        }
                        else if (rel.Item1.EndsWith("/comments"))
                        {
                            foreach (var cm in Part(zip, rel.Item2).Root.Elements(P + "cm"))
                            {
                                authors.TryGetValue((string)cm.Attribute("authorId") ?? "", out var author);
                                slide.SlideComments.Add(new Comment { Author = author, Text = (string)cm.Element(P + "text") });
                            }
                        }
                    }
                    Slides.Add(slide);
                }
            }
        }

        private static XDocument Part(ZipArchive zip, string path)
        {
            var entry = zip.GetEntry(path) ?? throw new InvalidDataException("Missing presentation part " + path);
            using (var stream = entry.Open())
            {
                return XDocument.Load(stream);
            }
        }

        /// <summary>Relationship id to (type, part path) for the part at the given path.</summary>
        private static Dictionary<string, Tuple<string, string>> Relationships(ZipArchive zip, string partPath)
        {
            var folder = partPath.Substring(0, partPath.LastIndexOf('/') + 1);
            var relsPath = folder + "_rels/" + partPath.Substring(folder.Length) + ".rels";
            if (zip.GetEntry(relsPath) == null)
            {
                return new Dictionary<string, Tuple<string, string>>();
            }
            return Part(zip, relsPath).Root.Elements(PR + "Relationship")
                .Where(r => (string)r.Attribute("TargetMode") != "External")
                .ToDictionary(r => (string)r.Attribute("Id"), r => Tuple.Create((string)r.Attribute("Type"), Resolve(folder, (string)r.Attribute("Target"))));
        }

        private static string Resolve(string folder, string target)
        {
            if (target.StartsWith("/")) return target.Substring(1);
            var parts = new List<string>(folder.TrimEnd('/').Split('/'));
            foreach (var segment in target.Split('/'))
            {
                if (segment == "..") parts.RemoveAt(parts.Count - 1);
                else if (segment != ".") parts.Add(segment);
            }
            return string.Join("/", parts);
        }

        /// <summary>Every shape with a text body; one without its own position is placed below the previous one.</summary>
        private static ShapeCollection ReadShapes(XElement slide)
        {
            var shapes = new ShapeCollection();
            float nextTop = 20;
            foreach (var sp in slide.Descendants(P + "sp"))
            {
                var body = sp.Element(P + "txBody");
                if (body == null) continue;
                var shape = new Shape();
                shape.TextFrame.Paragraphs.AddRange(body.Elements(A + "p").Select(p => new Paragraph { Text = string.Concat(p.Descendants(A + "t").Select(t => t.Value)) }));
                var xfrm = sp.Element(P + "spPr")?.Element(A + "xfrm");
                if (xfrm?.Element(A + "off") != null && xfrm.Element(A + "ext") != null)
                {
                    shape.Frame = new RectangleF((long)xfrm.Element(A + "off").Attribute("x") / EmuPerPoint, (long)xfrm.Element(A + "off").Attribute("y") / EmuPerPoint,
                        (long)xfrm.Element(A + "ext").Attribute("cx") / EmuPerPoint, (long)xfrm.Element(A + "ext").Attribute("cy") / EmuPerPoint);
                }
                else
                {
                    shape.Frame = new RectangleF(20, nextTop, 680, shape.TextFrame.Paragraphs.Count * Shape.LineHeight);
                }
                nextTop = shape.Frame.Bottom + 10;
                shapes.Add(shape);
            }
            return shapes;
        }

        public SlideCollection Slides { get; } = new SlideCollection();
        public SlideSize SlideSize { get; } = new SlideSize();

        public Slide GetSlideByPosition(int position)
        {
            return (Slide)Slides[position - 1];
        }

        /// <summary>Puts a copy of the slide into the target at the given index (or at its end).</summary>
        public Slide CloneSlide(Slide slide, int position, Presentation target, SortedList layouts)
        {
            var clone = slide.CloneInto(target);
            target.Slides.Insert(Math.Min(position, target.Slides.Count), clone);
            return clone;
        }

        public void Save(Stream stream, SaveFormat saveFormat)
        {
            if (saveFormat != SaveFormat.Pdf)
            {
                throw new NotSupportedException($"Saving as {saveFormat} is not done by this stand-in.");
            }
            using (var pdf = new Aspose.Pdf.Document())
            {
                foreach (Slide slide in Slides)
                {
                    var page = pdf.Pages.Add();
                    page.SetPageSize(SlideSize.Width, SlideSize.Height);
                    var builder = new TextBuilder(page);
                    foreach (var line in slide.Lines())
                    {
                        builder.AppendText(new TextFragment(line.Item1) { FontSize = Shape.FontSize, Position = new Position(line.Item2.X, SlideSize.Height - line.Item2.Y - Shape.FontSize) });
                    }
                }
                pdf.Save(stream);
            }
        }

        /// <summary>One section per slide with its paragraphs.</summary>
        public void Save(Stream stream, SaveFormat saveFormat, HtmlOptions options)
        {
            if (saveFormat != SaveFormat.Html)
            {
                Save(stream, saveFormat);
                return;
            }
            var html = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"></head><body>\n");
            foreach (Slide slide in Slides)
            {
                html.Append($"<div class=\"slide\" style=\"position:relative;width:{F(SlideSize.Width)}pt;height:{F(SlideSize.Height)}pt\">\n");
                foreach (var line in slide.Lines())
                {
                    html.Append($"<p style=\"position:absolute;left:{F(line.Item2.X)}pt;top:{F(line.Item2.Y)}pt;margin:0\">{WebUtility.HtmlEncode(line.Item1)}</p>\n");
                }
                html.Append("</div>\n");
            }
            var bytes = Encoding.UTF8.GetBytes(html.Append("</body></html>\n").ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        internal static string F(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        public void Dispose()
        {
        }
    }

    public class SlideSize
    {
        public SizeF Size { get; set; } = new SizeF(720, 540);
        public float Width => Size.Width;
        public float Height => Size.Height;
    }

    public class SlideCollection : IEnumerable<ISlide>
    {
        private readonly List<ISlide> _slides = new List<ISlide>();

        public ISlide this[int index] => _slides[index];
        public int Count => _slides.Count;

        internal void Add(Slide slide) => _slides.Add(slide);

        internal void Insert(int index, Slide slide) => _slides.Insert(index, slide);

        /// <summary>Appends a copy of a slide, which may come from another presentation.</summary>
        public ISlide AddClone(ISlide slide)
        {
            var clone = ((Slide)slide).CloneInto(((Slide)_slides[0]).ParentPresentation);
            _slides.Add(clone);
            return clone;
        }

        public void RemoveAt(int index)
        {
            _slides.RemoveAt(index);
        }

        public IEnumerator<ISlide> GetEnumerator() => _slides.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface ISlide
    {
        Bitmap GetThumbnail(Size imageSize);
        IShapeCollection Shapes { get; }
        INotesSlideManager NotesSlideManager { get; }
        IComment[] GetSlideComments(ICommentAuthor author);
    }

    public interface IShapeCollection : IEnumerable<IShape>
    {
    }

    public class ShapeCollection : List<Shape>, IShapeCollection
    {
        IEnumerator<IShape> IEnumerable<IShape>.GetEnumerator() => GetEnumerator();
    }

    public interface IShape
    {
    }

    public interface IAutoShape : IShape
    {
        ITextFrame TextFrame { get; }
    }

    public interface ITextFrame
    {
        IParagraphCollection Paragraphs { get; }
    }

    public interface IParagraphCollection : IEnumerable<IParagraph>
    {
    }

    public interface IParagraph
    {
        string Text { get; }
    }

    public interface INotesSlideManager
    {
        INotesSlide NotesSlide { get; }
    }

    public interface INotesSlide
    {
        IShapeCollection Shapes { get; }
    }

    public interface ICommentAuthor
    {
        string Name { get; }
    }

    public interface IComment
    {
        ICommentAuthor Author { get; }
        string Text { get; }
    }

    internal class NotesSlideManager : INotesSlideManager
    {
        public INotesSlide NotesSlide { get; set; }
    }

    internal class NotesSlide : INotesSlide
    {
        public IShapeCollection Shapes { get; set; }
    }

    internal class CommentAuthor : ICommentAuthor
    {
        public string Name { get; set; }
    }

    /// <summary>Slide of both APIs: ISlide for the current one, the rest for the older one.</summary>
    public class Slide : ISlide
    {
        internal Slide(Presentation parent)
        {
            ParentPresentation = parent;
        }

        public Presentation ParentPresentation { get; set; }
        public IShapeCollection Shapes { get; set; } = new ShapeCollection();
        public INotesSlideManager NotesSlideManager { get; set; }
        public TextHolder Notes { get; set; }
        public List<Comment> SlideComments { get; private set; } = new List<Comment>();

        internal Slide CloneInto(Presentation target)
        {
            var clone = (Slide)MemberwiseClone();
            clone.ParentPresentation = target;
            clone.SlideComments = new List<Comment>(SlideComments);
            return clone;
        }

        /// <summary>Each paragraph with its top-left corner in points.</summary>
        internal IEnumerable<Tuple<string, PointF>> Lines()
        {
            foreach (Shape shape in Shapes)
            {
                int i = 0;
                foreach (Paragraph paragraph in (List<Paragraph>)shape.TextFrame.Paragraphs)
                {
                    yield return Tuple.Create(paragraph.Text, new PointF(shape.Frame.X, shape.Frame.Y + Shape.LineHeight * i++));
                }
            }
        }

        /// <summary>The slide's text on white, scaled from the slide size to the image size.</summary>
        public Bitmap GetThumbnail(Size imageSize)
        {
            var bitmap = new Bitmap(imageSize.Width, imageSize.Height);
            float scale = imageSize.Width / ParentPresentation.SlideSize.Width;
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(1f, Shape.FontSize * scale), GraphicsUnit.Pixel))
            {
                g.Clear(Color.White);
                foreach (var line in Lines())
                {
                    g.DrawString(line.Item1, font, Brushes.Black, line.Item2.X * scale, line.Item2.Y * scale);
                }
            }
            return bitmap;
        }

        public IComment[] GetSlideComments(ICommentAuthor author)
        {
            return SlideComments.Where(c => author == null || c.Author == author.Name).Cast<IComment>().ToArray();
        }

        public void SaveToSVG(Stream stream, SVGOptions options)
        {
            var size = ParentPresentation.SlideSize;
            var svg = new StringBuilder($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{Presentation.F(size.Width)}pt\" height=\"{Presentation.F(size.Height)}pt\" viewBox=\"0 0 {Presentation.F(size.Width)} {Presentation.F(size.Height)}\">\n");
            foreach (var line in Lines())
            {
                svg.Append($"<text x=\"{Presentation.F(line.Item2.X)}\" y=\"{Presentation.F(line.Item2.Y + Shape.FontSize)}\" font-size=\"{Presentation.F(Shape.FontSize)}\">{WebUtility.HtmlEncode(line.Item1)}</text>\n");
            }
            var bytes = Encoding.UTF8.GetBytes(svg.Append("</svg>\n").ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    public class Comment : IComment
    {
        public string Author { get; set; }
        public string Text { get; set; }

        ICommentAuthor IComment.Author => new CommentAuthor { Name = Author };
    }

    /// <summary>A text shape of both APIs; Frame is its place on the slide in points.</summary>
    public class Shape : IAutoShape
    {
        internal const float FontSize = 18f;
        internal const float LineHeight = 24f;

        public Placeholder Placeholder { get; set; }
        public bool IsTextHolder { get; set; }
        public TextFrame TextFrame { get; set; } = new TextFrame();
        internal RectangleF Frame { get; set; }

        ITextFrame IAutoShape.TextFrame => TextFrame;
    }

    public class Placeholder
    {
        public Shape ShapeRef { get; set; }
    }

    public class TextHolder : Placeholder
    {
        public Paragraphs Paragraphs { get; } = new Paragraphs();
    }

    public class TextFrame : ITextFrame
    {
        public Paragraphs Paragraphs { get; } = new Paragraphs();

        IParagraphCollection ITextFrame.Paragraphs => Paragraphs;
    }

    public class Paragraphs : List<Paragraph>, IParagraphCollection
    {
        IEnumerator<IParagraph> IEnumerable<IParagraph>.GetEnumerator() => GetEnumerator();
    }

    public class Paragraph : IParagraph
    {
        public string Text { get; set; }
    }

    public class SVGOptions
    {
        public int JpegQuality { get; set; }
        public int MetafileRasterizationDpi { get; set; }
        public bool VectorizeText { get; set; }
    }
}

namespace Aspose.Slides.Export
{
    public enum SaveFormat
    {
        Ppt,
        Pptx,
        Pdf,
        Xps,
        Html
    }

    public class HtmlOptions
    {
        public HtmlFormatter HtmlFormatter { get; set; }
    }

    public class HtmlFormatter
    {
        public static HtmlFormatter CreateDocumentFormatter(string css, bool showSlideTitle)
        {
            return new HtmlFormatter();
        }
    }
}
