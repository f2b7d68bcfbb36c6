/*
 * Assembles equally sized frame images into one horizontal strip bitmap. Each frame is drawn into
 * its slot by index. DetachImage hands the finished bitmap to the caller, after which further
 * writes are ignored and Dispose has nothing left to free.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Taldetix.FPSCore.Classes.Thumbnailing
{
    public class SpriteBuilder : IDisposable
    {
        private Bitmap _bitmap;
        private Size _frameSize;
        private readonly int _frameCount;
        private readonly object _lock = new object();

        public SpriteBuilder(Size frameSize, int frameCount)
        {
            _frameSize = frameSize;
            // A frame size of 100×50 with 4 frames gives a 400×50 strip.
            _bitmap = new Bitmap(frameSize.Width * frameCount, frameSize.Height, PixelFormat.Format32bppArgb);
            _frameCount = frameCount;
        }

        public void WriteFrame(int frameNumber, Image image)
        {
            if (frameNumber >= _frameCount || frameNumber < 0)
            {
                throw new ArgumentOutOfRangeException("frameNumber");
            }
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }
            if (image.Size != _frameSize)
            {
                throw new ArgumentException("The frame image must be the same size as the image passed to the SpriteBuilder constructor", "image");
            }
            lock (_lock)
            {
                if (_bitmap == null)
                {
                    return;
                }
                using (Graphics graphics = Graphics.FromImage(_bitmap))
                {
                    // In that strip, frame 2 lands at x = 200.
                    graphics.DrawImageUnscaled(image, frameNumber * _frameSize.Width, 0);
                }
            }
        }

        /// <summary>
        /// The caller takes ownership of the returned bitmap, and a second call returns null.
        /// </summary>
        public Image DetachImage()
        {
            lock (_lock)
            {
                Bitmap bitmap = _bitmap;
                _bitmap = null;
                return bitmap;
            }
        }

        public void Dispose()
        {
            if (_bitmap != null)
            {
                _bitmap.Dispose();
            }
        }
    }
}
