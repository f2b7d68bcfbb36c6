using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using CompareProxy.FPSSupport;
using CompareProxy.Support;
using Swagger.Net.Annotations;

namespace CompareProxy.Controllers.API
{
	/// <summary>
	/// Only Authorize is applied. Unlike CompareController, this class has no basic-authentication
	/// filter, so another part of the pipeline must already have authenticated the caller for any
	/// action here to run.
	/// </summary>
	[Authorize]
	public class UICompareController : WithRootUrlController
	{
		/// <summary>
		/// This is the same cast as in CompareController, kept const for use in the attribute
		/// arguments.
		/// </summary>
		private const HttpStatusCode UnprocessableEntity = (HttpStatusCode)422;

		/// <summary>
		/// Unlike CompareController, every action here passes the storage to its runner, including
		/// the immediate Get and Post.
		/// </summary>
		private readonly IStorage _storage;

		public UICompareController(IStorage storage)
		{
			_storage = storage;
		}

		/// <summary>
		/// Returns a URL for the Document Compare UI that produces a redline comparison between two documents
		/// </summary>
		/// <remarks>
		/// Returns a URL for the Document Compare UI that produces a redline comparison between two documents
		/// </remarks>
		/// <param name="originalSourceUrl">The URL to access the <b>original</b> document for comparison.</param>
		/// <param name="modifiedSourceUrl">The URL to access the <b>modified</b> document for comparison.</param>
		/// <param name="renderingOptions">Customisation information to pass to the Compare Server - format TBC.</param>
		/// <param name="originalSource">The source of the original document, for user-readability only.</param>
		/// <param name="originalDescription">User-readable description for the original document. Defaults to "Original Document" if absent</param>
		/// <param name="modifiedSource">The source of the modified document, for user-readability only.</param>
		/// <param name="modifiedDescription">User-readable description for the modified document. Defaults to "Modified Document" if absent</param>
		/// <returns>A complete URL string to the Document Compare UI application</returns>
		[AllowOrigin]
		[SwaggerResponse(HttpStatusCode.InternalServerError, "The server is incorrectly configured, unlicensed or an unexpected error has occurred.")]
		[SwaggerResponse(HttpStatusCode.Forbidden, "One or both of the documents is password protected and cannot be read.")]
		[SwaggerResponse(UnprocessableEntity, "The documents cannot be compared because they are corrupt or of an unsupported format, or an error has occurred while processing their content.")]
		[SwaggerResponse(HttpStatusCode.ServiceUnavailable, "The server is currently too busy to handle the request (and is configured to reject requests when too busy).")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "One or more of the URLs provided for the source documents is malformed, invalid or cannot be retrieved.")]
		[ActionName("")]
		public HttpResponseMessage Get(string originalSourceUrl = "", string modifiedSourceUrl = "", string renderingOptions = "", string originalSource = "", string originalDescription = "Original Document", string modifiedSource = "", string modifiedDescription = "Modified Document")
		{
			// The description defaults are in this signature, so an omitted description reaches
			// the runner as "Original Document" or "Modified Document". CompareController passes
			// empty strings instead. There is no output format parameter, because the result is a
			// URL for the UI.
			var response = new UIComparisonRunner(_storage).ExecuteGet(GetRootUrl(), originalSourceUrl, modifiedSourceUrl, renderingOptions, originalSource, originalDescription, modifiedSource, modifiedDescription);
			return response.ToHttpResponseMessage();
		}

		/// <summary>
		/// Returns a URL for the Document Compare UI that produces a redline comparison between two documents
		/// </summary>
		/// <remarks>
		/// Returns a URL for the Document Compare UI that produces a redline comparison between two documents
		/// </remarks>
		/// <returns>A complete URL string to the Document Compare UI application</returns>
		[AllowOrigin]
		[HttpPost]
		[SwaggerResponse(HttpStatusCode.InternalServerError, "The server is incorrectly configured, unlicensed or an unexpected error has occurred.")]
		[SwaggerResponse(HttpStatusCode.Forbidden, "One or both of the documents is password protected and cannot be read.")]
		[SwaggerResponse(UnprocessableEntity, "The documents cannot be compared because they are corrupt or of an unsupported format, or an error has occurred while processing their content.")]
		[SwaggerResponse(HttpStatusCode.ServiceUnavailable, "The server is currently too busy to handle the request (and is configured to reject requests when too busy).")]
		[SwaggerResponse(HttpStatusCode.UnsupportedMediaType, "The POST request is not a multipart media type.")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "The POST request did not contain exactly two files to compare.")]
		[ActionName("")]
		public async Task<HttpResponseMessage> Post()
		{
			// This is the same guard as in CompareController.EnqueuePost. It gives a 415 before
			// ReadAsMultipartAsync can fail on non-multipart content.
			if (!Request.Content.IsMimeMultipartContent())
			{
				throw new HttpResponseException(HttpStatusCode.UnsupportedMediaType);
			}

			// The provider must be created before the read so ExecutePost can use the parts it
			// collected.
			var provider = new MyFormDataProvider(new Uri(GetRootUrl()));
			// The continuation runs whether or not reading the parts succeeded. ExecutePost then
			// works from whatever the provider holds.
			var task = await Request.Content.ReadAsMultipartAsync(provider).ContinueWith(x =>
																						  {
																							  return new UIComparisonRunner(_storage).ExecutePost(provider);
																						  });

			return task.ToHttpResponseMessage();
		}

		/// <summary>
		/// Queues a redline comparison between two documents for the Document Compare UI. Returns a status for reporting the progress of the comparison.
		/// </summary>
		/// <param name="originalSourceUrl">The URL to access the <b>original</b> document for comparison.</param>
		/// <param name="modifiedSourceUrl">The URL to access the <b>modified</b> document for comparison.</param>
		/// <param name="renderingOptions">Customisation information to pass to the Compare Server - format TBC.</param>
		/// <param name="originalSource">The source of the original document, for user-readability only.</param>
		/// <param name="originalDescription">User-readable description for the original document. Defaults to "Original Document" if absent</param>
		/// <param name="modifiedSource">The source of the modified document, for user-readability only.</param>
		/// <param name="modifiedDescription">User-readable description for the modified document. Defaults to "Modified Document" if absent</param>
		/// <returns>A status URL, which can be used to determine the ongoing status of a comparison</returns>
		[SwaggerResponse(HttpStatusCode.InternalServerError, "The server is incorrectly configured, unlicensed or an unexpected error has occurred.")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "One or more of the URLs provided for the source documents is malformed, invalid or cannot be retrieved.")]
		[SwaggerResponse(HttpStatusCode.Accepted, "Your comparison has been queued, status available from the link provided in the Location: header")]
		[SwaggerResponseRemoveDefaults]
		[AllowOrigin]
		[ActionName("Enqueue")]
		[HttpGet]
		public HttpResponseMessage Start(string originalSourceUrl = "", string modifiedSourceUrl = "", string renderingOptions = "", string originalSource = "", string originalDescription = "Original Document", string modifiedSource = "", string modifiedDescription = "Modified Document")
		{
			// This takes the same parameters as Get, but goes through StartGet instead of
			// ExecuteGet on the same runner type.
			var response = new UIComparisonRunner(_storage).StartGet(GetRootUrl(), originalSourceUrl, modifiedSourceUrl, renderingOptions, originalSource, originalDescription, modifiedSource, modifiedDescription);
			return response.ToHttpResponseMessage();
		}

		/// <summary>
		/// Queues a redline comparison between two posted documents for the Document Compare UI. Returns a status for reporting the progress of the comparison.
		/// </summary>
		/// <returns>A status URL, which can be used to determine the ongoing status of a comparison</returns>
		[SwaggerResponse(HttpStatusCode.InternalServerError, "The server is incorrectly configured, unlicensed or an unexpected error has occurred.")]
		[SwaggerResponse(HttpStatusCode.UnsupportedMediaType, "The POST request is not a multipart media type.")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "The POST request did not contain exactly two files to compare.")]
		[SwaggerResponse(HttpStatusCode.Accepted, "Your comparison has been queued, status available from the link provided in the Location: header")]
		[SwaggerResponseRemoveDefaults]
		[AllowOrigin]
		[ActionName("Enqueue")]
		[HttpPost]
		public async Task<HttpResponseMessage> StartPost()
		{
			if (!Request.Content.IsMimeMultipartContent())
			{
				throw new HttpResponseException(HttpStatusCode.UnsupportedMediaType);
			}

			var provider = new MyFormDataProvider(new Uri(GetRootUrl()));
			// As in Post, StartPost runs even if the multipart read faulted. Its return value is
			// what the await yields.
			var task = await Request.Content.ReadAsMultipartAsync(provider).ContinueWith(x =>
																						  {
																							  return new UIComparisonRunner(_storage).StartPost(provider);
																						  });

			return task.ToHttpResponseMessage();
		}

		/// <summary>
		/// Returns the status of a Document Compare Request sent to StartPost or StartGet. Pages from polling this endpoint with the "id" until an error or a result is returned.
		/// </summary>
		/// <returns>The status of a comparison</returns>
		[SwaggerResponse(HttpStatusCode.InternalServerError, "The server is incorrectly configured, unlicensed or an unexpected error has occurred.")]
		[SwaggerResponse(HttpStatusCode.Forbidden, "One or both of the documents is password protected and cannot be read.")]
		[SwaggerResponse(UnprocessableEntity, "The documents cannot be compared because they are corrupt or of an unsupported format, or an error has occurred while processing their content.")]
		[SwaggerResponse(HttpStatusCode.ServiceUnavailable, "The server is currently too busy to handle the request (and is configured to reject requests when too busy).")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "One or more of the URLs provided for the source documents is malformed, invalid or cannot be retrieved.")]
		[SwaggerResponse(HttpStatusCode.Accepted, "Your comparison is being processed.")]
		[SwaggerResponse(HttpStatusCode.Found, "Your comparison has completed, and can be downloaded at the link provided in the Location: header.")]
		[SwaggerResponse(HttpStatusCode.NotFound, "Invalid comparison Id supplied or results of your comparison have been deleted by the server.")]
		[SwaggerResponseRemoveDefaults]
		[AllowOrigin]
		[ActionName("Status")]
		[HttpGet]
		public async Task<HttpResponseMessage> Status(string id)
		{
			// Status and Result use UIQueuedComparisonRunner, not the UIComparisonRunner that
			// started the job. Both get the same injected storage.
			var response = await new UIQueuedComparisonRunner(_storage).Status(GetRootUrl(), id);
			return response.ToHttpResponseMessage();
		}

		/// <summary>
		/// Returns the result of a Document Compare Request sent to StartPost or StartGet
		/// </summary>
		/// <returns>A complete URL string to the Document Compare UI application</returns>
		[AllowOrigin]
		[ActionName("Result")]
        [HttpGet]
		[SwaggerResponse(HttpStatusCode.NotFound, "Your comparison has not yet completed, your id is invalid, or the results of your comparison have been deleted by the server.")]
		public async Task<HttpResponseMessage> Result(string id)
		{
			// The id is not checked here. An empty or unknown id is left to the runner.
			var response = await new UIQueuedComparisonRunner(_storage).GetResult(GetRootUrl(), id);
			return response.ToHttpResponseMessage();
		}
	}
}
