/*
 * Serves thumbnail requests for Office packages without rendering. GetImage copies the whole
 * source into _source, opens it as a ZIP archive and takes the first docProps thumbnail entry with
 * a PNG or JPEG extension. It sizes the image with GetSize and draws it through ImageResizer.
 * Every other operation throws OperationNotImplementedException, and the ratings offer only
 * single-page PNG or JPEG output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using FPSBase;
using FPSBase.Classes;
using FPSBase.Classes.Conversion;
using FPSBase.Classes.RenderCaching;
using FPSBase.Interfaces;
using Taldetix.FPSCore.Classes.Thumbnailing;

namespace Taldetix.FPSCore.Classes.Conversion
{
    /// <summary>
    /// Takes the thumbnail an Office Open XML package carries (docProps/thumbnail.png or .jpeg),
    /// so thumbnail mode need not render the document. Only images are given; the source read on
    /// the way is kept in RawSourceData for the full render when the package has no thumbnail.
    /// </summary>
    public class DirectThumbnailProcessor : DocProcessorBase
    {
        /// <summary>
        /// Compared after lower-casing and trimming dots, so ".DOCX" matches "docx".
        /// </summary>
        private static readonly string[] handledExtensions = { "docx", "docm", "dotx", "dotm", "xlsx", "xlsm", "xltx", "pptx", "pptm", "ppsx", "potx" };
        /// <summary>
        /// Filled by GetImage; null before it has run.
        /// </summary>
        private byte[] _source;

        public DirectThumbnailProcessor(RenderSourceRequest provider, IStreamContentCache cache, IExceptionReporting exceptionReporting, ISettings settings)
            : base(provider, cache, exceptionReporting, settings)
        {
        }

        public static bool IsHandledType(string extension)
        {
            return handledExtensions.Contains(extension.ToLowerInvariant().Trim('.'));
        }

        /// <summary>
        /// Each read gives a new stream over the same bytes.
        /// </summary>
        public Stream RawSourceData => _source == null ? null : new MemoryStream(_source);

        /// <summary>
        /// Null when the package holds no PNG or JPEG thumbnail.
        /// </summary>
        public override Image GetImage(IImagePageRenderParams pageParams)
        {
            // The source is buffered before the archive is opened, so RawSourceData is set even
            // when no thumbnail is found or the file is not a ZIP.
            using (var content = _request.FileProvider.GetContent())
            using (var ms = new MemoryStream())
            {
                content.CopyTo(ms);
                _source = ms.ToArray();
            }
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(_source), ZipArchiveMode.Read))
                {
                    // Other thumbnail formats, such as EMF or WMF, are not matched, and the method
                    // returns null.
                    var entry = zip.Entries.FirstOrDefault(e => e.FullName.StartsWith("docProps/thumbnail.", StringComparison.OrdinalIgnoreCase) &&
                                                                new[] { ".png", ".jpeg", ".jpg" }.Contains(Path.GetExtension(e.FullName).ToLowerInvariant()));
                    if (entry == null)
                    {
                        return null;
                    }
                    using (var entryStream = entry.Open())
                    using (var imageBytes = new MemoryStream())
                    {
                        // The entry stream is copied into a seekable buffer before
                        // Image.FromStream reads it.
                        entryStream.CopyTo(imageBytes);
                        using (var image = Image.FromStream(imageBytes))
                        {
                            // The same size is used for scaling and cropping, so the whole
                            // thumbnail is drawn and nothing is cut off.
                            var size = GetSize(pageParams.Fixing, pageParams.MaxSize, image.Width, image.Height);
                            return ImageResizer.ResizeAndCrop(image, size, size);
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
                // not a package
                return null;
            }
        }

        public override DocumentPageInfo GetPageInfo()
        {
            // This and the following operations are not offered, since only the embedded image is
            // read.
            throw new OperationNotImplementedException("Direct thumbnails give no page information");
        }

        public override Stream ConvertFormat(string toType, Action<object> configureSaveOptions)
        {
            throw new OperationNotImplementedException("Direct thumbnails give no conversion");
        }

        public override Stream GetSvg(int pageNum)
        {
            throw new OperationNotImplementedException("Direct thumbnails give no SVG");
        }

        public override Stream GetPdf(int pageNum)
        {
            throw new OperationNotImplementedException("Direct thumbnails give no PDF");
        }

        public override Stream AppendContent(Dictionary<string, object> content)
        {
            throw new OperationNotImplementedException("Direct thumbnails cannot append content");
        }

        public override IEnumerable<string> GetSupportedExtensions()
        {
            return handledExtensions;
        }

        public override int GetRatingForOutputFormatSinglePages(string mimeType)
        {
            // Any other MIME type gets -1.
            return mimeType == "image/png" || mimeType == "image/jpeg" ? 7 : -1;
        }

        public override int GetRatingForOutputFormatWholeDocument(string mimeType)
        {
            // No whole-document format is offered.
            return -1;
        }
    }
}
