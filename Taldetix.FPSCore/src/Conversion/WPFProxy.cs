using System;
using System.Drawing;
using FPSBase;
using FPSBase.Interfaces;
using Taldetix.Presentation.UI.Controls;

namespace Taldetix.FPSCore.Classes.Conversion
{
    /// <summary>
    /// Adapter for the WPF Document to implement the IExtractedContent interface in a STA thread
    /// </summary>
    public class WPFProxy : IDisposable
    {
        private readonly WPFDocument _impl;
        private bool _useSvg;
        private int _width;
        private readonly ThreadQueue _threadQueue;
        public WPFProxy(object oSource)
        {
            _impl = new WPFDocument(oSource);
            _threadQueue = new ThreadQueue();
        }

        public int NumberOfPages
        {
            get
            {
                return _threadQueue.DoWork(() => _impl.NumberOfPages);
            }
        }

        public decimal GetPageRatio()
        {
            return _threadQueue.DoWork(() => (decimal)_impl.GetPageRatio());
        }

        public void SetOutputFormat(bool useSvg, int width)
        {
            // These fields are only written here and nothing in this class reads them.
            _useSvg = useSvg;//outside the page render thread - not really relevant yet though
            _width = width;
            _threadQueue.DoWork(() => _impl.SetOutputFormat(useSvg, width));
        }

        public Image GetPageImage(int iPage, int width)
        {
            return _threadQueue.DoWork(() => _impl.GetPageImage(iPage, width));
        }

        public void PrintPdf(string temp)
        {
            _threadQueue.DoWork(() => _impl.PrintPdf(temp));
        }

        public Image GetImage(IImagePageRenderParams pageParams)
        {
            // Passes the page ratio as width over a fixed height of 1000 and truncates it, so a
            // ratio of 0.7071 becomes a 707 by 1000 page shape.
            var size = DocProcessorBase.GetSize(pageParams.Fixing, pageParams.MaxSize, (float)(int)(GetPageRatio() * 1000), 1000);
            SetOutputFormat(false, size.Width / 2);//this is actually twice as fast as doing the render in one step - it does it at a lower resolution initially then scales.
            return GetPageImage(pageParams.PageNumber - 1, size.Width);
        }

        public void Dispose()
        {
            if (_threadQueue != null)
            {
                // The queue is stopped before the document it serves is disposed.
                _threadQueue.Dispose();
            }

            if (_impl != null)
            {
                _impl.Dispose();
            }
        }
    }
}
