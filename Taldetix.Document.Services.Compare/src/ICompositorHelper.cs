/*
 * Abstracts a compositor that compares two input buffers and reports the outcome through a
 * returned string plus out parameters.
 */
using System;
using Taldetix.Document.Services.HashedResultCaching;
using Taldetix.Document.Services.Utilities;
using Taldetix.Fcs.Base;
using Taldetix.Fcs.Base.Clients;
using Taldetix.ProcessMemoryManager;
using Taldetix.Document.Services.Compare.Compositors;
using Interop.WSCompose;
using Taldetix.Document.Services.MetadataScrubbing;
using System.ServiceModel;

namespace Taldetix.Document.Services.Compare
{
    public interface ICompositorHelper
    {
        string OptionsSetPath { get; set; }

        /// <summary>
        /// Apart from the returned string, results come back only through out parameters: redline
        /// bytes, XML summary, RedlinMl text and the comparison and results-processing durations.
        /// </summary>
        string Execute(IInputBuffer originalData, IInputBuffer modifiedData, ResponseOptions resultsOptions, string compareOptions, out byte[] bufferRedline, out string sXmlSummary,
                       out string redlineMl, out TimeSpan comparisonTime, out TimeSpan resultsProcessingTime, DocumentInfo diOriginal, DocumentInfo diModified);

        string GetVersion();
    }
}
