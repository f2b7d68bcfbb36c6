/*
 * Describes one background job that renders the pages after an already rendered page into the
 * cache, and that another thread can cancel.
 */
using System;
using FPSBase.Interfaces;

namespace FPSBase.Classes.BackgroundRendering
{
    class RenderQueueItem
    {
        public RenderQueueItem()
        {
            TimeStamp = DateTime.UtcNow;
        }

        public DateTime TimeStamp { get; set; }
        private volatile bool _isCancelled;

        public void Execute()
        {
            if (_isCancelled)
            {
                return;
            }

            var pages = FileProcessor.GetNumberOfPages();
            // we've already rendered the first page, so start at the next one 
            int page = Params.PageNumber + 1;
            // Example: PageNumber 2, PageCount 3, a 4-page document: pages 3 to min(5, 4) = 4 are
            // rendered; if the start is past the end, nothing runs.
            int lastPage = Math.Min(page + PageCount -1, pages.number);
            Params.CacheOnly = true;
            FileProcessor.SetBackground();

            while (!_isCancelled && page <= lastPage)
            {
                Params.PageNumber = page;
                if (FileProcessor.OutputExtension.ToLower() == "html")
                {
                    FileProcessor.ConvertPageToHtml(page)?.Dispose();
                } else
                {
                    FileProcessor.ExtractImageFromOfficeDocument(Params)?.Dispose();    
                }
                page++;
            }
        }

        /// <summary>
        /// The volatile flag is checked before each page, so a running job stops at the next page
        /// boundary.
        /// </summary>
        public void Cancel()
        {
            _isCancelled = true;
            FileProcessor.DisposeSource();
        }

        public IFileProcessor FileProcessor { get; set; }
        public IImagePageRenderParams Params { get; set; }
        public int PageCount { get; set; }

        public string CacheKey => FileProcessor.DocumentCacheKey;
    }
}
