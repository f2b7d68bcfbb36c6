/*
 * Bytes is recomputed on every read: the bytes of the configured image file are returned
 * unchanged; otherwise a white square JPEG is drawn.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using FPSBase.Interfaces;

namespace Taldetix.FPSCore.Classes.Thumbnailing
{
    /// <summary>
    /// The image shown when a document gives no thumbnail: the configured image file, or else a
    /// blank white JPEG.
    /// </summary>
    public class DefaultThumbnail
    {
        private readonly ISettings _settings;

        public DefaultThumbnail(ISettings settings)
        {
            _settings = settings;
        }

        public byte[] Bytes
        {
            get
            {
                if (!string.IsNullOrEmpty(_settings.ThumbnailDefaultImageLocation))
                {
                    // MapPath resolves the setting to a file path; if that file is missing, the
                    // blank image is used instead.
                    var path = _settings.MapPath(_settings.ThumbnailDefaultImageLocation);
                    if (File.Exists(path))
                    {
                        return File.ReadAllBytes(path);
                    }
                }
                // The side length is ThumbnailMaxSizePixels, or 256 when that value is zero or
                // negative.
                int size = _settings.ThumbnailMaxSizePixels > 0 ? _settings.ThumbnailMaxSizePixels : 256;
                using (var blank = new Bitmap(size, size))
                using (var ms = new MemoryStream())
                {
                    using (var g = Graphics.FromImage(blank))
                    {
                        g.Clear(Color.White);
                    }
                    blank.Save(ms, ImageFormat.Jpeg);
                    return ms.ToArray();
                }
            }
        }
    }
}
