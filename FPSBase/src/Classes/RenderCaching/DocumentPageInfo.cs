/*
 * Holds a document's page count and a list of per-page ratio entries, both settable.
 */
using System.Collections.Generic;
using static FPSBase.CommonObjects;

namespace FPSBase.Classes.RenderCaching
{
    public class DocumentPageInfo
    {
        public List<page_ratio> PageRatios { get; set; }
        public int TotalPages { get; set; }

        public DocumentPageInfo()
        {
        }
    }
}
