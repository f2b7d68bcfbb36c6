/*
 * Serves every request a client can make about one stored comparison, identified by an id within a
 * shared storage. This covers page geometry, page images, HTML and its resources, downloads in PDF
 * or word-processing formats, a track-changes document, change summaries, counts and locations,
 * stored info, and a swapped run. Most results come from a file processor built for the comparison
 * or from the RedlineML.xml entry stored beside it. Each public method logs any failure with the
 * comparison id and rethrows, so callers still receive the original exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web.Http;
using Aspose.Words;
using CompareProxy.FPSSupport;
using static FPSBase.CommonObjects;
using FPSBase.Interfaces;
using SaveFormat = Aspose.Words.SaveFormat;
using Taldetix.FPSCore.Classes;
using Taldetix.FPSCore.Classes.Conversion;
using Taldetix.RedlineML.ObjectModel;
using Taldetix.RedlineML.Reader;
using Taldetix.Review.ApplyController;

namespace CompareProxy.Support
{
    /// <summary>
    /// Tallies a change list by type. The total counts every change, including types that fall into
    /// none of the other three counts.
    /// </summary>
    public class changecounts
    {
        public changecounts(IReadOnlyCollection<Change> changes)
        {
            total = changes.Count;
            insertions = changes.Count(x => x.Type == ChangeType.Insertion);
            deletions = changes.Count(x => x.Type == ChangeType.Deletion);
            // Both halves of a move are counted: for changes Insertion, Deletion, MoveFrom and
            // MoveTo, the result is total 4, insertions 1, deletions 1, moves 2.
            moves = changes.Count(x => x.Type == ChangeType.MoveFrom || x.Type == ChangeType.MoveTo);
        }
        public int total { get; set; }
        public int insertions { get; set; }
        public int deletions { get; set; }
        public int moves { get; set; }

    }

    public class ComparisonActions
    {
        private readonly CompareProxy.FPSSupport.IStorage _storage;
        private readonly string _id;

        public ComparisonActions(CompareProxy.FPSSupport.IStorage storage, string id)
        {
            _storage = storage;
            _id = id;
        }

        public page_ratios PageRatios()
        {
            try {
                // An empty output extension is enough for geometry queries. The range starts at
                // page 1 with no practical upper bound, so every page is covered.
                return CreateFileProcessor("").GetPageRatios(1, int.MaxValue);
            }
            catch (Exception e) {
                Common.Logging.LogManager.GetLogger(GetType()).Error(String.Format("Failed to calculate page ratios for comparison {0}", _id), e);
                throw;
            }
        }

        public IResponse Resource(string rid)
        {
            try {
                // Rejects, with 400 and before storage is touched, any id that contains a
                // parent-directory step, starts with a slash or backslash, or contains a
                // drive-style ":\".
                if (rid.Contains("..") || rid.StartsWith("/") || rid.StartsWith("\\") || rid.Contains(":\\"))
                    return new ErrorResponse(HttpStatusCode.BadRequest);
                // The MIME type is inferred from the file extension of the resource id.
                return new CompressedStreamResponse(HtmlBuilder.GetResource(_storage, _id, rid), System.Web.MimeMapping.GetMimeMapping(rid));
            }
            catch (Exception e) {
                Common.Logging.LogManager.GetLogger(GetType()).Error(String.Format("Failed to serve resource {0} for comparison {1}", rid, _id), e);
                throw;
            }
        }

        /// <summary>
        /// Generates the download, discards its content and answers 204, so a client can trigger
        /// the work without receiving the file.
        /// </summary>
        public IResponse PrepareDownload(string format = "pdf")
        {
            var response = Download(format);
            if (response is ErrorResponse)
                return response;

            // Disposing the built message also disposes its stream content and the result stream
            // under it.
            response.ToHttpResponseMessage().Dispose();
            return new NoContentResponse();
        }

        public IResponse Download(string format = "pdf")
        {
            try {
                Stream resultStream;
                // "pdf" is matched case-insensitively and goes through the file processor. Any
                // other value must name an Aspose.Words SaveFormat, case-insensitively; for
                // example, "docx" gives SaveFormat.Docx.
                if (format.ToLower() == "pdf")
                {
                    resultStream = ConvertToPdf(format);
                }
                else
                {
                    SaveFormat saveFormat;                    
                    if (Enum.TryParse(format, true, out saveFormat))
                    {
                        var storage = new ComparisonStorage(_storage, _id);    
                        var doc = new Document(storage.GetRedline());
                        resultStream = new MemoryStream();
                        doc.Save(resultStream, saveFormat);    
                        // Rewound so the response streams the saved document from its start.
                        resultStream.Position = 0;
                    }
                    else
                    {
                        // An unknown format becomes a 400, and the catch below still logs and
                        // rethrows it.
                        throw new HttpResponseException(HttpStatusCode.BadRequest);
                    }
                }

                // The lowercased format becomes the file extension, so "Docx" downloads as
                // Comparison.docx.
                return new CompressedStreamResponse(resultStream, "application/octet-stream", string.Format("attachment; filename=\"Comparison.{0}\"", format.ToLower()));
            }
            catch (Exception e) {
                Common.Logging.LogManager.GetLogger(GetType()).Error(String.Format("Failed to prepare download for comparison {0} in format {1}", _id, format), e);
                throw;
            }
        }

        private Stream ConvertToPdf(string format)
        {
            try {
                return CreateFileProcessor(format).ConvertToFileTypeFromOfficeDocument(null);
            }
            catch (Exception e) {
                Common.Logging.LogManager.GetLogger(GetType()).Error(String.Format("Failed to convert comparison to pdf for comparison {0}", _id), e);
                throw;
            }
        }

        /// <summary>
        /// Takes ownership of the given stream and disposes it. Returns a rewound Docx copy in
        /// which every tracked revision has been accepted.
        /// </summary>
        private MemoryStream ClearTrackChanges(Stream docStream)
        {
            var resultStream = new MemoryStream();
            using (docStream)
            {
                var doc = new Document(docStream);
                doc.AcceptAllRevisions();
                doc.Save(resultStream, SaveFormat.Docx);                
            }
            resultStream.Position = 0;
            return resultStream;
        }

        /// <summary>
        /// Rebuilds the comparison as a tracked-changes Word file. Both source versions are
        /// flattened first, and the modified one is linked to the original as a contribution. The
        /// stored RedlineML supplies the changes, whatever versions the worker passes to the
        /// callback.
        /// </summary>
        public IResponse TrackChanges()
        {
            try {
                var storage = new ComparisonStorage(_storage, _id);
                var original = new DocumentVersionInfo(ClearTrackChanges(storage.GetOriginal()), true);
                var modified = new DocumentVersionInfo(ClearTrackChanges(storage.GetModified()), false);
                modified.IsContribution = true;
                modified.ParentVersion = original;

                // The predicate returns true for every pair, so no change is filtered out.
                var applyResult = new MultiApplyWorkerEx(original, (v1, v2) => storage.GetRedlineML(), true)
                    .ApplyChanges((i1, i2) => true);                

                applyResult.Output.Position = 0L;
                return new CompressedStreamResponse(applyResult.Output, "application/octet-stream", "attachment; filename=\"Comparison.docx\"");
            }
            catch (Exception e) {
                Common.Logging.LogManager.GetLogger(GetType()).Error(String.Format("Failed to build track change representation for comparison {0}", _id), e);
                throw;
            }
        }

        public IResponse Html(string rootUrl, int from = 1, int count = int.MaxValue)
        {
            try {
                var htmlb = new HtmlBuilder(rootUrl, _storage, _id);
                // The defaults, 1 and int.MaxValue, request every page. The builder returns the
                // MIME type and the stream as a pair.
                var result = htmlb.Execute(from, count);
                var stream = result.Item2;
                var mimeType = result.Item1;
                return new CompressedStreamResponse(stream, mimeType);
            }
            catch (Exception e) {
                Common.Logging.LogManager.GetLogger(GetType()).Error(String.Format("Failed to build HTML for comparison {0}", _id), e);
                throw;
            }
        }

        public IResponse Page(int number, int width, string format = "png")
        {
            try {
                var fp = CreateFileProcessor(format);
                // Renders one page scaled by width to the given value; the output extension
                // selects the image type, and the MIME type is then read from the processor.
                var stream = fp.ExtractImageFromOfficeDocument(new ImagePageRenderParams(new Settings(), number, "width", width));
                var mimeType = fp.GetMimeType();

                return new CompressedStreamResponse(stream, mimeType);
            }
            catch (Exception e) {
                Common.Logging.LogManager.GetLogger(GetType()).Error(String.Format("Failed to build page image for comparison {0}, page {1}", _id, number), e);
                throw;
            }
        }

        public ChangeSummary.SummaryNode ChangeSummary()
        {
            try {
                // The RedlineML entry lives under the comparison id; for example, id "42" gives
                // key "42/RedlineML.xml".
                using (Stream stream = _storage.Get(string.Format("{0}/RedlineML.xml", _id)))
                {
                    return CompareProxy.ChangeSummary.ChangeInfoGenerator.GetComparisonSummaryTree(stream);
                }
            }
            catch (Exception e) {
                Common.Logging.LogManager.GetLogger(GetType()).Error(String.Format("Failed to build change summary for comparison {0}", _id), e);
                throw;
            }
        }

        public changecounts ChangeCount()
        {
            try {
                using (Stream stream = _storage.Get(string.Format("{0}/RedlineML.xml", _id)))
                {
                    var reader = new RedlineMLReader(new StreamReader(stream));
                    // Only changes with a positive Number are counted. The list is materialised
                    // before the stream is disposed.
                    return new changecounts(reader.Execute().Descendants().OfType<Change>().Where(x => x.Number > 0).ToList());
                }
            }
            catch (Exception e) {
                Common.Logging.LogManager.GetLogger(GetType()).Error(String.Format("Failed to determine change counts for comparison {0}", _id), e);
                throw;
            }
        }

        public ChangeRanges ChangeLocations()
        {
            try {
                // Locations are found by passing the search entries derived from the RedlineML to
                // a file processor built without an output extension.
                return CreateFileProcessor("").GetChangeLocations(GetSearchInfos());
            }
            catch (Exception e) {
                Common.Logging.LogManager.GetLogger(GetType()).Error(String.Format("Failed to determine change locations for comparison {0}", _id), e);
                throw;
            }
        }

        private List<SearchInfo> GetSearchInfos()
        {
            using (Stream stream = _storage.Get(string.Format("{0}/RedlineML.xml", _id)))
            {
                return CompareProxy.ChangeSummary.ChangeInfoGenerator.GetSearchInfos(stream);
            }
        }

        private FileProcessor CreateFileProcessor(string outputExtension)
        {
            // Every call builds a new factory and processor, and the third argument is always
            // empty here.
            return new FileProcessorFactory(_storage).Create(_id, outputExtension, "");
        }

        public ComparisonInfo GetInfo()
        {
            try {
                var s = new ComparisonStorage(_storage, _id);
                return s.GetInfo();
            }
            catch (Exception e) {
                Common.Logging.LogManager.GetLogger(GetType()).Error(String.Format("Failed to recover info for comparison {0}", _id), e);
                throw;
            }
        }

        /// <summary>
        /// Hands the storage root and this comparison's storage to the comparison runner and
        /// returns its response unchanged.
        /// </summary>
        public IResponse Swap(string root)
        {
            try {
                var comparisonRunner = new UIComparisonRunner(_storage);
                var storage = new ComparisonStorage(_storage, _id);
                return comparisonRunner.RunSwapComparison(root, storage);            
            }

            catch (Exception e) {
                Common.Logging.LogManager.GetLogger(GetType()).Error(String.Format("Failed to swap comparison for comparison {0}", _id), e);
                throw;
            }
        }
    }
}
