// Stand-in for the Aspose.Words save options and resource callback (Aspose.Words.Saving): plain option holders read by Document.Save.
using System.IO;

namespace Aspose.Words.Saving
{
    public abstract class SaveOptions
    {
        public abstract SaveFormat SaveFormat { get; }
    }

    /// <summary>Options of the page-based formats; PageIndex counts from zero.</summary>
    public abstract class FixedPageSaveOptions : SaveOptions
    {
        public int PageIndex { get; set; }
        public int PageCount { get; set; } = int.MaxValue;
        public int JpegQuality { get; set; } = 95;
    }

    public class PdfSaveOptions : FixedPageSaveOptions
    {
        public override SaveFormat SaveFormat => SaveFormat.Pdf;
    }

    public class XpsSaveOptions : FixedPageSaveOptions
    {
        public override SaveFormat SaveFormat => SaveFormat.Xps;
    }

    public enum SvgTextOutputMode
    {
        UseSvgFonts,
        UseTargetMachineFonts,
        UsePlacedGlyphs
    }

    public class SvgSaveOptions : FixedPageSaveOptions
    {
        public override SaveFormat SaveFormat => SaveFormat.Svg;
        public bool ExportEmbeddedImages { get; set; }
        public SvgTextOutputMode TextOutputMode { get; set; }
    }

    public class HtmlFixedSaveOptions : FixedPageSaveOptions
    {
        public override SaveFormat SaveFormat => SaveFormat.HtmlFixed;
        public bool ExportEmbeddedCss { get; set; }
        public bool ExportEmbeddedFonts { get; set; }
        public bool ExportEmbeddedImages { get; set; }
        public bool ExportEmbeddedSvg { get; set; }
        public IResourceSavingCallback ResourceSavingCallback { get; set; }
        /// <summary>Space between pages, in points.</summary>
        public double PageMargins { get; set; } = 10;
        public bool ShowPageBorder { get; set; } = true;
    }

    public class TxtSaveOptions : SaveOptions
    {
        public override SaveFormat SaveFormat => SaveFormat.Text;
    }

    public interface IResourceSavingCallback
    {
        void ResourceSaving(ResourceSavingArgs args);
    }

    /// <summary>
    /// Handed to the callback once per resource; a stream set here receives the resource and the
    /// URI set here is what the document links to.
    /// </summary>
    public class ResourceSavingArgs
    {
        public ResourceSavingArgs(string resourceFileName)
        {
            ResourceFileName = resourceFileName;
            ResourceFileUri = resourceFileName;
        }

        public string ResourceFileName { get; }
        public string ResourceFileUri { get; set; }
        public Stream ResourceStream { get; set; }
        public bool KeepResourceStreamOpen { get; set; }
    }
}
