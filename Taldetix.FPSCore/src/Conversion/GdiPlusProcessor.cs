/*
 * Serves single-page raster images (JPEG, PNG, BMP, GIF) through System.Drawing. Each call
 * re-reads the content from the request's file provider. It applies the EXIF orientation so that
 * width and height match how the picture should be viewed, then either reports a one-page ratio or
 * resizes the image to the requested size. Format conversion, SVG, PDF and appending all throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security;
using FPSBase;
using FPSBase.Classes.Conversion;
using FPSBase.Classes.RenderCaching;
using static FPSBase.CommonObjects;
using FPSBase.Interfaces;
using Taldetix.FPSCore.Classes.Thumbnailing;

namespace Taldetix.FPSCore.Classes.Conversion
{
    public class GdiPlusProcessor : DocProcessorBase
    {
        /// <summary>
        /// The EXIF Orientation tag id.
        /// </summary>
        private const int OrientationProperty = 274;

        public static bool IsHandledType(string extension)
        {
           
                // Lowercases the input and trims dots from both ends before looking it up in the
                // table.
                return handledExtensions.Contains(extension.ToLowerInvariant().Trim(new[] { '.' }));
            

        }
        
        static readonly string[] handledExtensions = {"jpg","jpeg","png","bmp","gif" };

        public GdiPlusProcessor(RenderSourceRequest provider, IStreamContentCache cache,
            IExceptionReporting exceptionReporting, ISettings settings)
            : base(provider, cache, exceptionReporting, settings)
        {
        }

        public override DocumentPageInfo GetPageInfo()
        {
            using (var img = new Bitmap(_request.FileProvider.GetContent()))
            {
                // Orientation is applied before measuring, so a 4000 by 3000 photo tagged as
                // rotated by 90 degrees reports 3000 by 4000 and a ratio of 0.75.
                ApplyImageRotation(img);
                var pageCount = 1;
                return new DocumentPageInfo
                {
                    TotalPages = pageCount,
                    PageRatios = new List<page_ratio>()
                    {
                        new page_ratio()
                        {
	                        page = 1,
                            width = img.Width,
                            ratio = (decimal)img.Width/(decimal)img.Height,
                        }
                    }
                };
            }
        }

        public override Image GetImage(IImagePageRenderParams pageParams)
        {
            using (var img = GetImage())
            {
                
                // The rotated image's own dimensions are fitted to the requested Fixing and
                // MaxSize, and the same size is passed to ResizeAndCrop twice.
                var newSize = GetSize(pageParams.Fixing, pageParams.MaxSize, img.Width, img.Height);
                
                return  ImageResizer.ResizeAndCrop(img, newSize,newSize);
            }
        }

        private static void ApplyImageRotation(Bitmap image)
        {
            // Images without the orientation tag are left unchanged.
            if (Array.IndexOf(image.PropertyIdList, OrientationProperty) > -1)
            {
                // Orientation values 1 to 8 map to the RotateFlip cases below; any other value
                // falls through without a transform, but the tag is still removed.
                int orientation = (int)image.GetPropertyItem(OrientationProperty).Value[0];
                switch (orientation)
                {
                    case 1:
                        // No rotation required.
                        break;
                    case 2:
                        image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                        break;
                    case 3:
                        image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        break;
                    case 4:
                        image.RotateFlip(RotateFlipType.Rotate180FlipX);
                        break;
                    case 5:
                        image.RotateFlip(RotateFlipType.Rotate90FlipX);
                        break;
                    case 6:
                        image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        break;
                    case 7:
                        image.RotateFlip(RotateFlipType.Rotate270FlipX);
                        break;
                    case 8:
                        image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        break;
                }
                // Removing the tag stops the bitmap from still describing a rotation that has
                // already been applied to its pixels.
                image.RemovePropertyItem(OrientationProperty);
            }
        }

        private Bitmap GetImage()
        {
            using (var rawStream = _request.FileProvider.GetContent())
            {
                // A Bitmap built from a stream needs that stream to stay open, and rawStream is
                // closed at the end of this using.
                var raw = new Bitmap(rawStream);
                ApplyImageRotation(raw);

                if (!IsIndexed(raw))
                {
                    // Copying detaches the pixels from the stream before the stream is closed.
                    var copy = new Bitmap(raw);
                    raw.Dispose();
                    return copy;
                }

                // Indexed formats are cloned to 32bpp ARGB, since Graphics cannot draw onto an
                // indexed bitmap.
                var result = raw.Clone(new Rectangle(0, 0, raw.Width, raw.Height), PixelFormat.Format32bppArgb);
                raw.Dispose();

                return result;
            }
        }

        bool IsIndexed(Bitmap image)
        {
            switch (image.PixelFormat)
            {
                case PixelFormat.Format1bppIndexed:
                case PixelFormat.Format4bppIndexed:
                case PixelFormat.Format8bppIndexed:
                    return true;
            }

            return false;
        }

        public override Stream ConvertFormat(string toType, Action<object> configureSaveOptions)
        {
            throw new NotImplementedException();
        }

        public override Stream GetSvg(int pageNum)
        {
            throw new NotImplementedException();
        }
        public override Stream GetPdf(int pageNum)
        {
            throw new NotImplementedException();
        }

        public override Stream AppendContent(Dictionary<string, object> content)
        {
            throw new NotImplementedException();
        }

       
        public override IEnumerable<string> GetSupportedExtensions()
        {
            return handledExtensions;
        }

        public static bool CanConvertTo(string outputExtension)
        {
            // A null or empty extension counts as convertible; otherwise ".PNG" is trimmed and
            // lowercased to "png" and accepted, and only jpg and png are.
            if (string.IsNullOrEmpty(outputExtension)) return true;
            var ext = outputExtension.Trim(new[] { '.' }).ToLower();
            return ext == "jpg" || ext == "png";
        }

        public override int GetRatingForOutputFormatSinglePages(string mimeType)
        {
            if (mimeType == "image/png" || mimeType == "image/jpeg")
            {
                return 10;
            }
            return -1;
        }

        public override int GetRatingForOutputFormatWholeDocument(string mimeType)
        {
            return -1;
        }

        public override bool QueueBackgroundPages => false;
    }
}
