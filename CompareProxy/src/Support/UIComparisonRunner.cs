/*
 * Runs comparisons for UI requests and saves the output under this runner's Id, answering with a
 * Created response whose location is "api/Comparison/{Id}". The POST and GET paths pass their
 * inputs to ApiComparisonRunner with the fixed RedlineMlAndDocx format and, where needed, the
 * built-in rendering options. Source documents are captured into the same ComparisonStorage that
 * later receives the redline. An ErrorResponse is returned unchanged and nothing else is stored.
 * RunSwapComparison reruns a stored comparison with the two documents exchanged and links both
 * comparisons so that repeat requests reuse the result. StartPost and StartGet hand the work to
 * UIQueuedComparisonRunner instead of running it here.
 */
using System;
using System.Web.Http;
using Taldetix.Document.Services.Compare;
using Taldetix.RedlineML.ObjectModel;
using Taldetix.WebServices.Support;

namespace CompareProxy.Support
{
    /// <summary>
    /// UI comparison runner
    /// </summary>
    public class UIComparisonRunner
    {
        /// <summary>
        /// The rendering format to use (RedlineMlAndDocx)
        /// </summary>
        private const string RedlineFormat = "RedlineMlAndDocx";

        /// <summary>
        /// The backend comparison storage
        /// </summary>
        private readonly ComparisonStorage _storage;

        /// <summary>
        /// Default set of compare options
        /// </summary>
        private const string _defaultRenderingOptions = @"[Document Rendering]
Black And White Footers=0
Black And White Headers=0
Show Change Bars On Left=1
Show Change Bars On Right=0
Show Change Numbering ToolTips=1
Change Number Text Color=0
Change Number Text Format=16
Change Numbering Left=0
Change Numbering Right=0
Compare at Character Level=0
Numeric Character Level Compare=0
Compare Footnotes=1
Compare Headers/Footers=1
Compare Images=1
Case Insensitive Comparison=0
Deleted Text Background=-1
Deleted Text Color=255
Deleted Text Format=8
Include Deletions Summary=0
Deleted Text Replacement Character=0
Replace Deleted Text with a Single Character=0
Deleted Text Surrounding End Character=0
Deleted Text Surrounding Start Character=0
Detect List Numbering Changes=1
Compare Comments=1
Display DeltaView Footers=0
Enable Fault Tolerant Comparison=0
Show Font Changes=0
Show Hidden Text=0
Font Change Text Surrounding End Character=0
Font Change Text Surrounding Start Character=0
Font Change Text Background=-1
Font Change Text Color=32896
Highlight Paragraph Changes=0
Highlight Whitespace Changes=0
Ignore Images=0
Ignore Field Codes=0
Ignore Numbered List Style=0
Ignore Tables=0
Ignore Text Boxes=0
Include Redline Statistics=0
Include Redline Comparison Summary=0
Inserted Text Background=-1
Inserted Text Color=16711680
Inserted Text Format=256
Inserted Text Surrounding End Character=0
Inserted Text Surrounding Start Character=0
Moved Text Background=-1
Moved Text Color=49152
Moved Source Text Format=8
Moved Source Text Surrounding End Character=0
Moved Source Text Surrounding Start Character=0
Show Movements=1
Moved Destination Text Format=256
Moved Destination Text Surrounding End Character=0
Moved Destination Text Surrounding Start Character=0
Paragraph Matched Text Threshold=10
Redline Statistics at Start of Document=0
Show Change Numbering=0
Show Change Numbering before Change=0
Show Changes within Fields=1
Render Char Style Changes=0
Show Line Numbering=0
Show Moved Deletions=0
Render Par Style Changes=0
Show Redline Options=0
Style Changed Background=16777164
Style Change Color=13421823
Style Change Format=256
Style Changed Label Color=16776960
Style Changed Surrounding End Character=0
Style Changed Surrounding Start Character=0
Table Cell Deleted Color=13421823
Table Cell Inserted Color=16764108
Table Cell Merged Color=13434879
Show Modified Table Only=0
Table Cell Moved Color=13434828
Table Cell Padding Color=12632256
Show Table Changes=1
Show Surrounding Chars in Tables=1
Suppress Inserted Highlight=0
Include Filenames In Statistics=1
";


        /// <summary>
        /// Gets the ID to use to retrieve the doc from storage
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// backend storage
        /// </summary>
        private readonly FPSSupport.IStorage _rawStorage;

        /// <summary>
        /// The id comes from SecureGuid.NewGuid(); it becomes both the storage key prefix and the
        /// last segment of the Created location.
        /// </summary>
        public UIComparisonRunner(FPSSupport.IStorage storage)
            : this(storage, SecureGuid.NewGuid())
        {
        }

        public UIComparisonRunner(FPSSupport.IStorage storage, string id)
        {
            _rawStorage = storage;
            Id = id;
            // _storage and _rawStorage wrap the same backend; only the raw one is passed on to the
            // queued runner.
            _storage = new ComparisonStorage(storage, Id);
        }

        /// <summary>
        /// Execute a post-request
        /// </summary>
        public IResponse ExecutePost(IMyFormDataProvider provider)
        {
            ApiComparisonRunner runner = new ApiComparisonRunner(new AnalyticsDisposition(false, true, false));
            // The capture object gets the same _storage that StoreComparison writes to, so the
            // sources and the redline end up under one Id.
            CaptureSourceDocuments capture = new CaptureSourceDocuments(_storage);
            IResponse response = 
                runner.ProcessFormDataCompare(provider, RedlineFormat, null, capture, _defaultRenderingOptions);

            // Errors return before anything is stored; any other response is cast to
            // ComparisonResponse, and a different non-error type would throw InvalidCastException.
            if (response is ErrorResponse)
            {
                return response;
            }

            StoreComparison((ComparisonResponse)response);
            // The request's RootUri is joined with the relative path by CreatedResponseFor.
            return CreatedResponseFor(provider.RootUri.ToString(), $"api/Comparison/{Id}");
        }

        /// <summary>
        /// Execute a GET request
        /// </summary>
        public IResponse ExecuteGet(
            string rootUrl,
            string originalSourceUrl,
            string modifiedSourceUrl,
            string renderingOptions,
            string originalSource,
            string originalDescription,
            string modifiedSource,
            string modifiedDescription)
        {
            // Null or empty options fall back to the defaults; the POST path always uses the
            // defaults.
            if (string.IsNullOrEmpty(renderingOptions))
            {
                renderingOptions = _defaultRenderingOptions;
            }


            ApiComparisonRunner runner = new ApiComparisonRunner(new AnalyticsDisposition(false, true, true));
            CaptureSourceDocuments capture = new CaptureSourceDocuments(_storage);
            // Missing descriptions are replaced with "Original Document" and "Modified Document"
            // before the compare runs.
            IResponse response =
                runner.DoCompareGet(
                    originalSourceUrl,
                    modifiedSourceUrl,
                    RedlineFormat,
                    renderingOptions,
                    originalSource,
                    ValueOrDefault(originalDescription, "Original Document"),
                    modifiedSource,
                    ValueOrDefault(modifiedDescription, "Modified Document"),
                    capture);

            if (response is ErrorResponse)
            {
                return response;
            }

            StoreComparison((ComparisonResponse)response);
            return CreatedResponseFor(rootUrl, $"api/Comparison/{Id}");
        }

        /// <summary>
        /// Treats null and empty alike, so ("", "Original Document") returns "Original Document"
        /// and ("Draft", …) returns "Draft".
        /// </summary>
        private static string ValueOrDefault(string value, string defVal)
        {
            if (!String.IsNullOrEmpty(value))
            {
                return value;
            }

            return defVal;
        }

        /// <summary>
        /// Store from a compare result
        /// </summary>
        /// <param name="response"></param>
        public void StoreComparison(ComparisonResponse response)
        {
            _storage.StoreComparison(response);
        }

        /// <summary>
        /// A helper to build the respnse values
        /// </summary>
        private static IResponse CreatedResponseFor(string rootUrl, string relativePath)
        {
            // Ensure the url does not have two slashes together
            bool needToInsertSlash = !rootUrl.EndsWith("/") && !relativePath.StartsWith("/");
            // Example: root "…/app" with "api/Comparison/abc" gets a slash inserted, while
            // "…/app/" is joined as is. UriKind.Absolute makes the constructor throw
            // UriFormatException when the result is not an absolute URI.
            return new CreatedResponse(new Uri($"{rootUrl}{(needToInsertSlash ? "/" : "")}{relativePath}", UriKind.Absolute));
        }

        public IResponse RunSwapComparison(string rootUrl, ComparisonStorage csToSwap)
        {
            // If this comparison already has a swap partner, its location is returned and nothing
            // is recomputed.
            string swapid = csToSwap.GetSwapId();
            if (!string.IsNullOrEmpty(swapid))
            {
                return CreatedResponseFor(rootUrl, $"api/Comparison/{swapid}");
            }

            var info = csToSwap.GetInfo();
            ApiComparisonRunner runner = new ApiComparisonRunner(new AnalyticsDisposition(false, true, false) { IsSwap = true });
            // Modified is passed first and original second, with their document infos exchanged in
            // the same way, so the redline shows the changes in reverse.
            var result = runner.DoCompare(
                csToSwap.GetModified(),
                csToSwap.GetOriginal(),
                RedlineFormat,
                _defaultRenderingOptions,
                info.ModifiedDocumentInfo,
                info.OriginalDocumentInfo);

            if (result is ErrorResponse)
            {
                return result;
            }

            // The swapped result is stored under this runner's Id, not under csToSwap's.
            _storage.StoreComparison((ComparisonResponse)result);

            // clone by reading and resaving
            _storage.StoreSourceDocs(csToSwap.GetModified(), csToSwap.GetOriginal());
            // The info is saved in swapped order to match the swapped sources just stored.
            _storage.StoreInfo(info.ModifiedDocumentInfo, info.OriginalDocumentInfo);
            // The link is written in both directions, and only after everything else is stored.
            // Swapping either comparison later returns the other through the early exit above; if
            // an earlier step throws, no link exists and the next request recomputes.
            csToSwap.SetSwapId(Id);
            _storage.SetSwapId(csToSwap.Id);

            return CreatedResponseFor(rootUrl, $"api/Comparison/{Id}");
        }

        public IResponse StartPost(IMyFormDataProvider provider)
        {
            // Only the raw backend and the format go to the queued runner; this runner's Id and
            // _storage are not passed.
            return new UIQueuedComparisonRunner(_rawStorage).StartPost(provider, RedlineFormat);
        }

        public IResponse StartGet(
            string root,
            string originalSourceUrl,
            string modifiedSourceUrl,
            string renderingOptions,
            string originalSource,
            string originalDescription,
            string modifiedSource,
            string modifiedDescription)
        {
            // renderingOptions is forwarded as given; the default substitution done in ExecuteGet
            // is not applied here.
            return new UIQueuedComparisonRunner(_rawStorage).StartGet(
                root,
                originalSourceUrl,
                modifiedSourceUrl,
                RedlineFormat,
                renderingOptions,
                originalSource,
                originalDescription,
                modifiedSource,
                modifiedDescription);
        }
    }
}
