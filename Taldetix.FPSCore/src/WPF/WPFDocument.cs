using System;
using System.Drawing;

namespace Taldetix.Presentation.UI.Controls
{
    /// <summary>
    /// Stand-in for the WPF document control that renders ".wpf" sources. WPF does not run on
    /// Mono, so opening such a source fails with NotSupportedException.
    /// </summary>
    public class WPFDocument : IDisposable
    {
        public WPFDocument(object source)
        {
            throw new NotSupportedException("WPF documents cannot be rendered on this platform.");
        }

        public int NumberOfPages => 0;

        public double GetPageRatio()
        {
            throw new NotSupportedException();
        }

        public void SetOutputFormat(bool useSvg, int width)
        {
            throw new NotSupportedException();
        }

        public Image GetPageImage(int page, int width)
        {
            throw new NotSupportedException();
        }

        public void PrintPdf(string fileName)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
        }
    }
}
