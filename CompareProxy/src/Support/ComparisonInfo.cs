/*
 * Holds the document information for the original and modified documents of one comparison.
 */
using Taldetix.Document.Services.Compare;

namespace CompareProxy.Support
{
    public class ComparisonInfo
    {
        public DocumentInfo OriginalDocumentInfo { get; set; }
        public DocumentInfo ModifiedDocumentInfo { get; set; }
    }
}
