/*
 * Draws an image scaled to one size and centred on a white bitmap of another size.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Taldetix.FPSCore.Classes.Thumbnailing
{
    public static class ImageResizer
    {
        /// <summary>
        /// Scales the image to scaleTo, then keeps the centre part of size cropTo.
        /// </summary>
        public static Image ResizeAndCrop(Image source, Size scaleTo, Size cropTo)
        {
            var result = new Bitmap(cropTo.Width, cropTo.Height, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(result))
            {
                // The white fill shows wherever the scaled image is smaller than the crop size.
                g.Clear(Color.White);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                // Centres the scaled image. For example, scaleTo 200x100 and cropTo 200x200 draw
                // it at (0, 50); a scaleTo larger than cropTo gives negative offsets, which cut
                // off the edges.
                g.DrawImage(source, new Rectangle((cropTo.Width - scaleTo.Width) / 2, (cropTo.Height - scaleTo.Height) / 2, scaleTo.Width, scaleTo.Height));
            }
            return result;
        }
    }
}
