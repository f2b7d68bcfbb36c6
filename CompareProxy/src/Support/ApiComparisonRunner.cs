/*
 * Turns an HTTP comparison request into a response object. GET requests fetch both documents from
 * URLs, and POST requests read them from a multipart form. Both paths end in CompareWithCapture,
 * which buffers the bytes, passes copies to an optional capture object and then calls DoCompare.
 * DoCompare checks the format and that neither document is empty, runs the comparison, maps
 * exceptions to HTTP statuses through ErrorFor, and reports an analytics event when the
 * disposition asks for one. Failures come back as ErrorResponse values rather than being thrown to
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Configuration;
using System.Web.Http;
using log4net;
using Taldetix.Document.Services.Compare;
using Taldetix.FCS.Base;
using Taldetix.WebServices.Support;

namespace CompareProxy.Support
{
    /// <summary>
    /// Runs one comparison for the HTTP API: reads the two documents (by URL or from a form),
    /// hands them to the capture object, compares them and answers with the redline or with an
    /// ErrorResponse carrying the HTTP status of the failure.
    /// </summary>
    public class ApiComparisonRunner : ComparisonRunner
    {
        /// <summary>
        /// 422 is written as a cast number and is used below for documents that are fetched or
        /// uploaded but cannot be retrieved or read.
        /// </summary>
        private const HttpStatusCode UnprocessableEntity = (HttpStatusCode)422;

        /// <summary>
        /// May be null, in which case SendAnalytics sends nothing.
        /// </summary>
        private readonly AnalyticsDisposition _analyticsDisposition;

        public ApiComparisonRunner(AnalyticsDisposition analyticsDisposition)
        {
            _analyticsDisposition = analyticsDisposition;
        }

        public IResponse DoCompareGet(string originalSourceUrl, string modifiedSourceUrl, string outputFormat, string renderingOptions,
            string originalSource, string originalDescription, string modifiedSource, string modifiedDescription,
            ICaptureSourceDocuments capture = null)
        {
            // The format is checked before anything is fetched, so a bad format costs no
            // downloads; the parsed value is discarded because DoCompare parses it again.
            if (!TryParseFormat(outputFormat, out _))
                return UnknownFormat(outputFormat);
            try
            {
                // The original is fetched first, so when both URLs fail, the original's error is
                // the one reported.
                var original = Fetch(originalSourceUrl);
                var modified = Fetch(modifiedSourceUrl);
                // A null source becomes "", while the description passes through as given, null
                // included.
                var diOrig = new DocumentInfo { DocumentSource = originalSource ?? "", DocumentDescription = originalDescription };
                var diMod = new DocumentInfo { DocumentSource = modifiedSource ?? "", DocumentDescription = modifiedDescription };
                return CompareWithCapture(capture, original, modified, diOrig, diMod, outputFormat, renderingOptions);
            }
            catch (HttpResponseException e)
            {
                // Turns an HttpResponseException from a fetch, or from the capture object, into an
                // ErrorResponse with the same status and reason.
                return new ErrorResponse(e.Response.StatusCode) { ReasonPhrase = e.Response.ReasonPhrase };
            }
        }

        public async Task<IResponse> DoComparePost(string rootUrl, HttpRequestMessage request)
        {
            if (request.Content == null || !request.Content.IsMimeMultipartContent())
                return new ErrorResponse(HttpStatusCode.UnsupportedMediaType) { ReasonPhrase = "The POST request is not a multipart media type." };

            var provider = new MyFormDataProvider(new Uri(rootUrl));
            // Awaited so that ExecutePostProcessingAsync has sorted the parts into files and
            // parameters before they are read.
            await request.Content.ReadAsMultipartAsync(provider);
            // A POST has no overrides, capture object or default options, so the form alone
            // decides the format and options.
            return ProcessFormDataCompare(provider, null, null, null, null);
        }

        /// <summary>
        /// The first attached file is the original and the last the modified. The overrides win
        /// over the form's "outputformat" and "renderingoptions" values.
        /// </summary>
        public IResponse ProcessFormDataCompare(IMyFormDataProvider provider, string outputFormatOverride, string renderingOptionsOverride,
            ICaptureSourceDocuments capture, string defaultRenderingOptions)
        {
            // A snapshot, so the count check and the indexing below read the same list.
            var files = provider.AttachedFiles.ToList();
            if (files.Count != 2)
            {
                LogManager.GetLogger(GetType()).Error($"ProcessFormDataCompare failed because of wrong number of attached files (received {files.Count}, needed 2)");
                // Example: a form with three files gets 400 "Requests must have exactly two files,
                // you sent 3."
                return new ErrorResponse(HttpStatusCode.BadRequest) { ReasonPhrase = $"Requests must have exactly two files, you sent {files.Count}." };
            }

            // ?? replaces only null, so an empty-string override still wins; an empty format then
            // falls back in TryParseFormat.
            var outputFormat = outputFormatOverride ?? provider.Parameters.TryGetValue("outputformat");
            var renderingOptions = renderingOptionsOverride ?? provider.Parameters.TryGetValue("renderingoptions");
            // The default fills null or empty options whether they came from the override or from
            // the form.
            if (string.IsNullOrEmpty(renderingOptions))
                renderingOptions = defaultRenderingOptions;

            var diOrig = provider.BuildDocumentInfo("originalsource", "originaldescription", files[0]);
            var diMod = provider.BuildDocumentInfo("modifiedsource", "modifieddescription", files[1]);
            return CompareWithCapture(capture, files[0].Stream, files[1].Stream, diOrig, diMod, outputFormat, renderingOptions);
        }

        /// <summary>
        /// Both documents are buffered, given to the capture object (when there is one), and then
        /// compared.
        /// </summary>
        public IResponse CompareWithCapture(ICaptureSourceDocuments capture, Stream original, Stream modified, DocumentInfo diOrig, DocumentInfo diMod,
            string redlineFormat, string renderingOptions)
        {
            // Both streams are read fully into arrays so the capture object and the comparison
            // each get a fresh stream starting at position 0; sharing one stream would leave the
            // second reader at its end.
            var originalBytes = ReadStream(original);
            var modifiedBytes = ReadStream(modified);
            // Capture happens before the comparison, so documents are captured even when the
            // format is unknown, a document is empty or the comparison fails.
            capture?.Capture(new MemoryStream(originalBytes), new MemoryStream(modifiedBytes), diOrig, diMod);
            return DoCompare(new MemoryStream(originalBytes), new MemoryStream(modifiedBytes), redlineFormat, renderingOptions, diOrig, diMod);
        }

        public IResponse DoCompare(Stream original, Stream modified, string format, string renderingOptions, DocumentInfo diOrig, DocumentInfo diMod)
        {
            // The format is parsed here as well because callers may reach DoCompare directly.
            if (!TryParseFormat(format, out var responseFormat))
                return UnknownFormat(format);

            var originalBytes = ReadStream(original);
            var modifiedBytes = ReadStream(modified);
            if (originalBytes.Length == 0 || modifiedBytes.Length == 0)
                return new ErrorResponse(HttpStatusCode.BadRequest) { ReasonPhrase = "One or both of the documents is empty." };

            IResponse response;
            try
            {
                // Normalisation runs inside the try, so the 400 it throws for bad JSON options is
                // caught by the handler below.
                var options = NormaliseRenderingOptions(renderingOptions);
                var results = DoComparison(new MemoryStream(originalBytes), new MemoryStream(modifiedBytes), options, diOrig, diMod, responseFormat);
                response = new ComparisonResponse(results, responseFormat);
            }
            catch (HttpResponseException e)
            {
                response = new ErrorResponse(e.Response.StatusCode) { ReasonPhrase = e.Response.ReasonPhrase };
            }
            catch (Exception e)
            {
                response = ErrorFor(e);
            }
            // Analytics are sent for successes and comparison failures alike; the early returns
            // for an unknown format or an empty document send nothing.
            SendAnalytics(responseFormat, response.GetStatusCode());
            return response;
        }

        /// <summary>
        /// The in-process comparer takes the rendering set name and both documents' source and
        /// description.
        /// </summary>
        public bool CanSetRenderingSetNameAndDocInfo()
        {
            return true;
        }

        /// <summary>
        /// Names are matched case-insensitively; "MSWord" is the Word (.doc) redline and an empty
        /// name takes the configured default.
        /// </summary>
        private static bool TryParseFormat(string format, out ResponseFormat responseFormat)
        {
            // Fallback order is the given name, then the "compareServiceRedlineFormat" app
            // setting, then Rtf; a null name with the setting unset parses as Rtf.
            if (string.IsNullOrEmpty(format))
                format = WebConfigurationManager.AppSettings["compareServiceRedlineFormat"];
            if (string.IsNullOrEmpty(format))
                format = ResponseFormat.Rtf.ToString();
            if (string.Equals(format, "MSWord", StringComparison.OrdinalIgnoreCase))
                format = ResponseFormat.Doc.ToString();
            // IsDefined is needed because Enum.TryParse also accepts numeric strings such as "99"
            // that name no member.
            return Enum.TryParse(format, true, out responseFormat) && Enum.IsDefined(typeof(ResponseFormat), responseFormat);
        }

        private static IResponse UnknownFormat(string format)
        {
            return new ErrorResponse(HttpStatusCode.BadRequest) { ReasonPhrase = $"Unknown output format '{format}'." };
        }

        /// <summary>
        /// JSON options become the .set text; the rest gets the section header it may lack.
        /// </summary>
        private static string NormaliseRenderingOptions(string renderingOptions)
        {
            if (string.IsNullOrEmpty(renderingOptions))
                return "";
            // Any text containing "{" is taken as JSON and converted; anything else passes through
            // unchanged to FixRenderingOptions.
            if (renderingOptions.Contains("{"))
            {
                try
                {
                    renderingOptions = CompareOptions.Parse(renderingOptions).ToString();
                }
                catch (Exception e)
                {
                    // The parser's message, cut to one line, becomes the 400 reason.
                    throw new HttpResponseException(new HttpResponseMessage(HttpStatusCode.BadRequest) { ReasonPhrase = Reason("Invalid rendering options: " + e.Message) });
                }
            }
            return CompareProxyUtils.FixRenderingOptions(renderingOptions);
        }

        /// <summary>
        /// A missing or refused URL gives 400 (thrown by UrlContentProvider), a malformed one 400
        /// and content that cannot be fetched 422.
        /// </summary>
        private static Stream Fetch(string url)
        {
            try
            {
                // The content is copied into memory and rewound, so the returned stream outlives
                // the fetched one that the using block disposes.
                var result = new MemoryStream();
                using (var content = new UrlContentProvider(url).GetContent())
                {
                    content.CopyTo(result);
                }
                result.Position = 0;
                return result;
            }
            catch (HttpResponseException)
            {
                // Rethrown unchanged so the status chosen by UrlContentProvider is not turned into
                // 422 by the general handler below.
                throw;
            }
            catch (UriFormatException e)
            {
                throw new HttpResponseException(new HttpResponseMessage(HttpStatusCode.BadRequest) { ReasonPhrase = Reason("Invalid source URL: " + e.Message) });
            }
            catch (Exception e)
            {
                LogManager.GetLogger(typeof(ApiComparisonRunner)).Warn($"Could not retrieve {url}", e);
                throw new HttpResponseException(new HttpResponseMessage(UnprocessableEntity) { ReasonPhrase = Reason("The source document could not be retrieved: " + e.Message) });
            }
        }

        /// <summary>
        /// A failure that carries an HTTP answer keeps it; a password-protected document is 403, a
        /// document that cannot be read 422; any other failure is 500 with the innermost cause
        /// (for example the licence refusal) as the reason.
        /// </summary>
        private static IResponse ErrorFor(Exception e)
        {
            // Searched first, so an HTTP answer buried in a wrapped exception wins over a password
            // or format failure.
            var withResponse = e.All().OfType<HttpResponseException>().FirstOrDefault();
            if (withResponse != null)
                return new ErrorResponse(withResponse.Response.StatusCode) { ReasonPhrase = withResponse.Response.ReasonPhrase };
            var password = e.All().OfType<Aspose.Words.IncorrectPasswordException>().FirstOrDefault();
            if (password != null)
                return new ErrorResponse(HttpStatusCode.Forbidden) { ReasonPhrase = Reason(password.Message) };
            // Example: an InvalidDataException wrapped inside another exception still gives 422
            // with the inner exception's message.
            var unreadable = e.All().FirstOrDefault(x => x is InvalidDataException || x is Aspose.Words.UnsupportedFileFormatException);
            if (unreadable != null)
                return new ErrorResponse(UnprocessableEntity) { ReasonPhrase = Reason(unreadable.Message) };
            // The reason is the message of the last exception that All() yields.
            return new ErrorResponse(HttpStatusCode.InternalServerError) { ReasonPhrase = Reason(e.All().Last().Message) };
        }

        /// <summary>
        /// A reason phrase is one line of text.
        /// </summary>
        private static string Reason(string message)
        {
            // Example: "Bad file\r\n   at X" gives "Bad file"; blank leading lines are skipped and
            // a null message gives "".
            var line = (message ?? "").Split('\r', '\n').FirstOrDefault(x => x.Trim().Length > 0) ?? "";
            // Lines longer than 400 characters are cut to the first 400.
            return line.Length > 400 ? line.Substring(0, 400) : line;
        }

        private void SendAnalytics(ResponseFormat format, HttpStatusCode status)
        {
            // Nothing is sent unless API or user-session analytics is on; CompositorAnalytics on
            // its own never sends an event.
            if (_analyticsDisposition == null || !(_analyticsDisposition.CompareApiAnalytics || _analyticsDisposition.UserSessionAnalytics))
                return;
            // With both flags on, the event is named "ui_comparison".
            new Analytics().SendEventStatistic(_analyticsDisposition.UserSessionAnalytics ? "ui_comparison" : "api_comparison", new Dictionary<string, object>
            {
                ["OutputFormat"] = format.ToString(),
                ["Status"] = (int)status,
                ["IsSwap"] = _analyticsDisposition.IsSwap,
                ["CompositorAnalytics"] = _analyticsDisposition.CompositorAnalytics
            });
        }
    }
}
