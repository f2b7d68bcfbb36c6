using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Results;
using CompareProxy.FPSSupport;
using CompareProxy.Support;
using log4net;
using Newtonsoft.Json;
using Swagger.Net.Annotations;

namespace CompareProxy.Controllers.API
{
    /// <summary>
    /// Every action here requires an authenticated caller. Web API runs authentication filters
    /// before authorization, so the basic-authentication filter can supply that identity before
    /// Authorize checks it.
    /// </summary>
    [IdentityBasicAuthentication]
	[Authorize]
    public class CompareController : WithRootUrlController
    {
        /// <summary>
        /// This HttpStatusCode enum has no named member for 422, so the value is cast. It has to be
        /// a const so the SwaggerResponse attributes can use it as an argument.
        /// </summary>
        private const HttpStatusCode UnprocessableEntity = (HttpStatusCode)422;

        /// <summary>
        /// Only the queued actions (Enqueue, EnqueuePost, Status, Result) pass this storage on. Get
        /// and Post run their comparison without it.
        /// </summary>
        private readonly IStorage _storage;

        public CompareController(IStorage storage)
        {
            _storage = storage;
        }

        /// <summary>
        /// Returns a redline of the differences between the supplied original and modified documents
        /// </summary>
        /// <remarks>
        /// Returns a redline comparison of two documents
        /// </remarks>
        /// <param name="originalSourceUrl">The URL to access the <b>original</b> document for comparison.</param>
        /// <param name="modifiedSourceUrl">The URL to access the <b>modified</b> document for comparison.</param>
        /// <param name="outputFormat">The format of the produced redline. "Pdf", "Rtf" and "MSWord" are supported</param>
        /// <param name="renderingOptions">Customisation information to pass to the Compare Server - format TBC.</param>
        /// <param name="originalSource">The source of the original document, for user-readability only.</param>
        /// <param name="originalDescription">User-readable description for the original document. Defaults to "Original Document" if absent</param>
        /// <param name="modifiedSource">The source of the modified document, for user-readability only.</param>
        /// <param name="modifiedDescription">User-readable description for the modified document. Defaults to "Modified Document" if absent</param>
        /// <returns>A redlined file and associated summary, if provided</returns>
        [AllowOrigin]
		[SwaggerResponse(HttpStatusCode.InternalServerError, "The server is incorrectly configured, unlicensed or an unexpected error has occurred.")]
		[SwaggerResponse(HttpStatusCode.Forbidden, "One or both of the documents is password protected and cannot be read.")]
		[SwaggerResponse(UnprocessableEntity, "The documents cannot be compared because they are corrupt or of an unsupported format, or an error has occurred while processing their content.")]
		[SwaggerResponse(HttpStatusCode.ServiceUnavailable, "The server is currently too busy to handle the request (and is configured to reject requests when too busy).")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "One or more of the URLs provided for the source documents is malformed, invalid or cannot be retrieved.")]
        [SwaggerResponseContentType("application/pdf", Exclusive = true)]
		[SwaggerResponseContentType("application/rtf", Exclusive = true)]
		[SwaggerResponseContentType("application/zip", Exclusive = true)]
		[SwaggerResponseContentType("application/msword", Exclusive = true)]
		[SwaggerResponseContentType("application/vnd.openxmlformats-officedocument.wordprocessingml.document", Exclusive = true)]
        [ActionName("")]
	    public HttpResponseMessage Get(string originalSourceUrl = "", string modifiedSourceUrl = "", string outputFormat = "Rtf", string renderingOptions = "", string originalSource = "", string originalDescription = "" , string modifiedSource = "", string modifiedDescription = "")
        {
            // Of the three analytics switches, only compareApiAnalytics is on, and only on this
            // URL-based GET. Post passes all three as false, and the queued actions set none.
            var analyticsDisposition = new AnalyticsDisposition(compositorAnalytics: false, userSessionAnalytics: false, compareApiAnalytics: true);
            // All parameters go through unchanged. An omitted one arrives as an empty string, and
            // this method substitutes no default description.
            var response = new ApiComparisonRunner(analyticsDisposition).DoCompareGet(
									originalSourceUrl,
									modifiedSourceUrl,
									outputFormat,
									renderingOptions,
									originalSource,
									originalDescription,
									modifiedSource,
									modifiedDescription);
	        return response.ToHttpResponseMessage();
        }

		/// <summary>
		/// Compares the supplied original and modified documents and returns a redline of the differences
		/// </summary>
		/// <remarks>
		/// Returns a redline comparison of two documents
		/// </remarks>
		/// <returns>A redlined file and associated summary, if provided</returns>
		[AllowOrigin]
	    [SwaggerResponseContentType("application/pdf", Exclusive = true)]
	    [SwaggerResponseContentType("application/rtf", Exclusive = true)]
	    [SwaggerResponseContentType("application/zip", Exclusive = true)]
	    [SwaggerResponseContentType("application/msword", Exclusive = true)]
	    [SwaggerResponseContentType("application/vnd.openxmlformats-officedocument.wordprocessingml.document", Exclusive = true)]
        [SwaggerResponse(HttpStatusCode.InternalServerError, "The server is incorrectly configured, unlicensed or an unexpected error has occurred.")]
		[SwaggerResponse(HttpStatusCode.Forbidden, "One or both of the documents is password protected and cannot be read.")]
		[SwaggerResponse(UnprocessableEntity, "The documents cannot be compared because they are corrupt or of an unsupported format, or an error has occurred while processing their content.")]
		[SwaggerResponse(HttpStatusCode.ServiceUnavailable, "The server is currently too busy to handle the request (and is configured to reject requests when too busy).")]
		[SwaggerResponse(HttpStatusCode.UnsupportedMediaType, "The POST request is not a multipart media type.")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "The POST request did not contain exactly two files to compare.")]
        [ActionName("")]
        public Task<HttpResponseMessage> Post()
        {
            // All analytics are off for uploaded documents, unlike the URL-based Get above.
            var analyticsDisposition = new AnalyticsDisposition(compositorAnalytics: false, userSessionAnalytics: false, compareApiAnalytics: false);
            // The continuation runs whether the runner task succeeded or faulted. Reading x.Result
            // on a faulted task rethrows its error wrapped in an AggregateException, so that is
            // what this task then carries.
            return new ApiComparisonRunner(analyticsDisposition).DoComparePost(GetRootUrl(), Request)
                .ContinueWith(x => x.Result.ToHttpResponseMessage());
        }

		/// <summary>
		/// Use to initiate a redline comparison between two documents. Returns a status for reporting the progress of the comparison, or the resulting redline.
		/// </summary>
		/// <remarks>
		/// Use to initiate a redline comparison between two documents. Returns a status for reporting the progress of the comparison, or the resulting redline.
		/// </remarks>
		/// <param name="originalSourceUrl">The URL to access the <b>original</b> document for comparison.</param>
		/// <param name="modifiedSourceUrl">The URL to access the <b>modified</b> document for comparison.</param>
		/// <param name="outputFormat">The format of the produced redline. "Pdf", "Rtf" and "MSWord" are supported</param>
		/// <param name="renderingOptions">Customisation information to pass to the Compare Server - format TBC.</param>
		/// <param name="originalSource">The source of the original document, for user-readability only.</param>
		/// <param name="originalDescription">User-readable description for the original document. Defaults to "Original Document" if absent</param>
		/// <param name="modifiedSource">The source of the modified document, for user-readability only.</param>
		/// <param name="modifiedDescription">User-readable description for the modified document. Defaults to "Modified Document" if absent</param>
		/// <returns>A status URL, which can be used to determine the ongoing status of a comparison</returns>
		[AllowOrigin]
        [ActionName("Enqueue")]
        [HttpGet]
		[SwaggerResponse(HttpStatusCode.InternalServerError, "The server is incorrectly configured, unlicensed or an unexpected error has occurred.")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "One or more of the URLs provided for the source documents is malformed, invalid or cannot be retrieved.")]
		[SwaggerResponse(HttpStatusCode.Accepted, "Your comparison has been queued, status available from the link provided in the Location: header")]
		[SwaggerResponseRemoveDefaults]
        public HttpResponseMessage Enqueue(string originalSourceUrl = "", string modifiedSourceUrl = "", string outputFormat = "Rtf", string renderingOptions = "", string originalSource = "", string originalDescription = "", string modifiedSource = "", string modifiedDescription = "")
        {
            // A new runner is built for each request. The only state it shares with later Status
            // and Result calls in this controller is the injected storage.
            var response = new QueuedComparisonRunner(_storage).StartGet(
                GetRootUrl(),
                originalSourceUrl,
                modifiedSourceUrl,
                outputFormat,
                renderingOptions,
                originalSource,
                originalDescription,
                modifiedSource,
                modifiedDescription);

            return response.ToHttpResponseMessage();
        }

        /// <summary>
        /// Use to initiate a redline comparison between two documents. Returns a status for reporting the progress of the comparison, or the resulting redline.
        /// </summary>
        /// <remarks>
        /// Use this endpoint to initiate a redline comparison between two documents. Returns a status for reporting the progress of the comparison, or the resulting redline.
        /// 
        /// To send the two documents that you would like to compare, use the HTML5 form data container. Remember to set the enctype to multipart/form-data on your form.
        /// The documents must have a content type set correctly (as well as possibly a filename extension), so check the accept type of the file upload dialog returned by your browser.
        /// 
        /// Examples
        /// 
        ///     &lt;!DOCTYPE html&gt;
        ///     &lt;html lang=&quot;en-US&quot;&gt;
        ///     &lt;head&gt;
        ///         &lt;title&gt;Document Compare Example&lt;/title&gt;
        ///     &lt;/head&gt;
        ///     &lt;body&gt;
        ///     &lt;form action=&quot;[your base URL for Document Compare Server]/api/Compare/Enqueue&quot; method=&quot;post&quot; enctype=&quot;multipart/form-data&quot;&gt;
        ///         &lt;div&gt;Choose 2 Microsoft Word, RTF, or PDF documents to compare:
        ///             &lt;input multiple type=&quot;file&quot; name=&quot;file&quot; accept=&quot;.docx,.doc,.xml,.rtf,.pdf,application/pdf,application/vnd.openxmlformats-officedocument.wordprocessingml.document,application/msword,application/rtf&quot; style=&quot;display: none;&quot; /&gt;
        ///             &lt;input type=&quot;button&quot; value=&quot;Choose files&quot; onclick=&quot;$(this.form.elements.file).click();return false;&quot; /&gt;
        ///         &lt;/div&gt;
        ///         &lt;div&gt;And select your desired output format:
        ///             &lt;select name=&quot;outputFormat&quot;&gt;
        ///                 &lt;option value=&quot;Rtf&quot;&gt;Rtf&lt;/option&gt;
        ///                 &lt;option value=&quot;MSWord&quot;&gt;MSWord&lt;/option&gt;
        ///                 &lt;option value=&quot;Pdf&quot;&gt;PDF&lt;/option&gt;
        ///             &lt;/select&gt;
        ///         &lt;/div&gt;
        ///         &lt;input type=&quot;submit&quot; value=&quot;Submit&quot; /&gt;
        ///     &lt;/form&gt;
        ///     &lt;/body&gt;
        ///     &lt;/html&gt;
        ///
        /// </remarks>
        /// <returns>A status URL, which can be used to determine the ongoing status of a comparison</returns>
        [AllowOrigin]
        [ActionName("Enqueue")]
        [HttpPost]
		[SwaggerResponse(HttpStatusCode.InternalServerError, "The server is incorrectly configured, unlicensed or an unexpected error has occurred.")]
		[SwaggerResponse(HttpStatusCode.UnsupportedMediaType, "The POST request is not a multipart media type.")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "The POST request did not contain exactly two files to compare.")]
		[SwaggerResponse(HttpStatusCode.Accepted, "Your comparison has been queued, status available from the link provided in the Location: header")]
		[SwaggerResponseRemoveDefaults]
        public async Task<HttpResponseMessage> EnqueuePost()
        {
            // ReadAsMultipartAsync fails with an exception on non-multipart content. Checking
            // first turns that case into a 415 response.
            if (!Request.Content.IsMimeMultipartContent())
            {
                throw new HttpResponseException(HttpStatusCode.UnsupportedMediaType);
            }

            // The provider gets the root URL, which honours X-Public-Host. It is filled by
            // ReadAsMultipartAsync and then read by StartPost, so it must outlive the read.
            var provider = new MyFormDataProvider(new Uri(GetRootUrl()));
            // ContinueWith without options runs even when reading the parts faulted, so StartPost
            // may see a partly filled provider. The await yields StartPost's return value, not the
            // result of the read.
            var task = await Request.Content.ReadAsMultipartAsync(provider).ContinueWith(x => new QueuedComparisonRunner(_storage).StartPost(provider, null));

            return task.ToHttpResponseMessage();
        }

		/// <summary>
		/// Returns the status of a Document Compare Request sent to EnqueuePost or Enqueue. Pages from polling this endpoint with the "id" until an error or a result is returned.
		/// </summary>
		/// <returns>The status of a comparison</returns>
		[SwaggerResponse(HttpStatusCode.InternalServerError, "The server is incorrectly configured, unlicensed or an unexpected error has occurred.")]
		[SwaggerResponse(HttpStatusCode.Forbidden, "One or both of the documents is password protected and cannot be read.")]
		[SwaggerResponse(UnprocessableEntity, "The documents cannot be compared because they are corrupt or of an unsupported format, or an error has occurred while processing their content.")]
		[SwaggerResponse(HttpStatusCode.ServiceUnavailable, "The server is currently too busy to handle the request (and is configured to reject requests when too busy).")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "One or more of the URLs provided for the source documents is malformed, invalid or cannot be retrieved.")]
		[SwaggerResponse(HttpStatusCode.Accepted, "Your comparison is being processed")]
		[SwaggerResponse(HttpStatusCode.Found, "Your comparison has completed, and can be downloaded at the link provided in the Location: header.")]
		[SwaggerResponse(HttpStatusCode.NotFound, "Invalid comparison Id supplied, or the results of your comparison have been deleted by the server.")]
		[SwaggerResponseRemoveDefaults]
		[AllowOrigin]
		[ActionName("Status")]
		[HttpGet]
		public async Task<HttpResponseMessage> Status(string id)
		{
			// The root URL passed here follows X-Public-Host when that header is set, so anything
			// the runner derives from it reflects the public host.
			var response = await new QueuedComparisonRunner(_storage).Status(GetRootUrl(), id);
			return response.ToHttpResponseMessage();
		}

		/// <summary>
		/// Returns the result of a Document Compare Request sent to EnqueuePost or Enqueue
		/// </summary>
        [AllowOrigin]
        [ActionName("Result")]
        [HttpGet]
		[SwaggerResponse(HttpStatusCode.NotFound, "Your comparison has not yet completed, your id is invalid, or the results of your comparison have been deleted by the server.")]
		public async Task<HttpResponseMessage> Result(string id)
		{
			// The id is passed through raw, and this method does no check on it. An empty, null or
			// unknown id is left to the runner to answer.
			var response = await new QueuedComparisonRunner(_storage).GetResult(GetRootUrl(), id);
			return response.ToHttpResponseMessage();
		}

	}

}
