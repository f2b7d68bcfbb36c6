/*
 * Runs document comparisons as Hangfire background jobs and lets clients poll for them over HTTP.
 * StartGet takes source URLs and StartPost takes two uploaded files, which it first saves to
 * _storage. Each enqueues a job on the comparison queue and returns an Accepted response with a
 * status URL keyed by a random external id, which a Hangfire hash maps to the internal job id. The
 * job stores its serialized result in _storage and schedules its deletion. Status turns the job
 * state into a redirect, an Accepted response or an error, and GetResult reads the stored result
 * back and schedules a sooner deletion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Web;
using System.Web.Configuration;
using System.Web.Http;
using Common.Logging;
using CompareProxy.FPSSupport;
using Hangfire;
using Hangfire.Server;
using Hangfire.States;
using Hangfire.Storage;
using Hangfire.Storage.Monitoring;
using Taldetix.Document.Services.Compare;

namespace CompareProxy.Support
{
	public class QueuedComparisonRunner
	{
		public const string ComparisonQueueName = "comparison";
		public const string CleanupQueueName = "cleanup";
		/// <summary>
		/// When a job is still pending, Status waits this long before reading the job again, so
		/// each such poll takes at least half a second.
		/// </summary>
		public static TimeSpan DelayTimeSpan = TimeSpan.FromMilliseconds(500);
		/// <summary>
		/// A result is deleted this long after it is stored, whether or not it was fetched.
		/// </summary>
		public static TimeSpan AutoDeleteUnfetchedDelay { get; set; } = TimeSpan.FromMinutes(60);
		/// <summary>
		/// Each fetch schedules one more deletion this long after the fetch, so a fetched result
		/// goes at whichever deletion runs first.
		/// </summary>
		public static TimeSpan AutoDeleteFetchedDelay { get; set; } = TimeSpan.FromMinutes(15);

		protected readonly IStorage _storage;
		/// <summary>
		/// Stays false unless set elsewhere; both job paths pass it as the second
		/// AnalyticsDisposition argument.
		/// </summary>
		protected bool _isUI;

		public QueuedComparisonRunner(IStorage storage)
		{
			_storage = storage;
		}

		public IResponse StartGet(string root, string originalSourceUrl, string modifiedSourceUrl, string outputFormat, string renderingOptions = null, string originalSource = null, string originalDescription = null, string modifiedSource = null, string modifiedDescription = null)
		{
			// Clients only ever see this random string; the Hangfire job id returned by Enqueue is
			// kept in a hash named by it.
			var externalString = SecureGuid.NewGuid();
			// Hangfire serializes the call's arguments; the null PerformContext is filled in by
			// Hangfire when the job runs.
			StoreExternalId(
				BackgroundJob.Enqueue(() => RunGetComparison(
					externalString, originalSourceUrl, modifiedSourceUrl, outputFormat, renderingOptions, originalSource, originalDescription, modifiedSource, modifiedDescription, null)), // Args passed in must be there.
				externalString);
			return AcceptedResponseFor(root, $"api/{ControllerName}/{externalString}/status");
		}

		/// <summary>
		/// The hash's key is the external id itself, with a single JobId field.
		/// </summary>
		private static void StoreExternalId(string internalId, string externalId)
		{
			var connection = JobStorage.Current.GetConnection();
			connection.SetRangeInHash(externalId, new Dictionary<string, string>
			{
				["JobId"] = internalId
			});
		}

		/// <summary>
		/// An unknown external id gives null, but a hash that exists without a JobId field makes
		/// the dictionary indexer throw.
		/// </summary>
		private static string ExternalToInternalId(string externalId)
		{
			var connection = JobStorage.Current.GetConnection();
			return connection.GetAllEntriesFromHash(externalId)?["JobId"];
		}

		/// <summary>
		/// Forms the api/{ControllerName}/{id}/status and /result URL segments.
		/// </summary>
		public virtual string ControllerName => "Compare";

		/// <summary>
		/// With zero retries, the exception that StoreComparisonResult throws for a failed
		/// comparison leaves the job in the Failed state, which Status then reports by reading the
		/// stored error.
		/// </summary>
		[Queue(ComparisonQueueName)]
		[AutomaticRetry(Attempts = 0)]
		public void RunGetComparison(string id,
									 string originalSourceUrl,
									 string modifiedSourceUrl,
									 string outputFormat,
									 string renderingOptions,
									 string originalSource,
									 string originalDescription,
									 string modifiedSource,
									 string modifiedDescription,
									 PerformContext context)
		{
			var result = DoGetComparisonHandleExceptions(originalSourceUrl, modifiedSourceUrl, outputFormat, renderingOptions, originalSource, originalDescription, modifiedSource, modifiedDescription, id);
			StoreComparisonResult(id, result);
		}

		private IResponse DoGetComparisonHandleExceptions(string originalSourceUrl, string modifiedSourceUrl, string outputFormat, string renderingOptions, string originalSource, string originalDescription, string modifiedSource, string modifiedDescription,
			string id)
		{
			// Every exception is turned into an ErrorResponse so that a result is always stored:
			// an HttpResponseException keeps its status and reason phrase, and anything else
			// becomes 500.
			try
			{
				var runner = new ApiComparisonRunner(new AnalyticsDisposition(true, _isUI, true));
				return runner.DoCompareGet(originalSourceUrl, modifiedSourceUrl, outputFormat, renderingOptions, originalSource, originalDescription, modifiedSource, modifiedDescription, CreateCaptureObject(id));
			}
			catch (HttpResponseException exception)
			{
				return new ErrorResponse(exception.Response.StatusCode) {ReasonPhrase = exception.Response.ReasonPhrase};
			}
			catch (Exception)
			{
				return new ErrorResponse(HttpStatusCode.InternalServerError);
			}
		}

		/// <summary>
		/// Returning null means no capture object; subclasses may override this.
		/// </summary>
		protected virtual ICaptureSourceDocuments CreateCaptureObject(string id)
		{
			return null;
		}

		public IResponse StartPost(IMyFormDataProvider provider, string outputFormatOverride = null)
		{
			// The first attached file is taken as the original and the last as the modified one.
			if (provider.AttachedFiles.Count() != 2)
			{
				LogManager.GetLogger(GetType())
						  .Error($"ProcessFormDataCompare failed because of wrong number of attached files (received {provider.AttachedFiles.Count()}, needed 2)");
				return new ErrorResponse(HttpStatusCode.BadRequest) {ReasonPhrase = $"Requests must have exactly two files, you sent {provider.AttachedFiles.Count()}. "};
			}

			// Order of precedence: the override, then the "outputformat" form field, then the
			// compareServiceRedlineFormat app setting.
			var redlineFormat = outputFormatOverride ?? provider.Parameters.TryGetValue("outputformat");
			if (string.IsNullOrEmpty(redlineFormat))
				redlineFormat = WebConfigurationManager.AppSettings["compareServiceRedlineFormat"];

			// store our source files
			var requestId = SecureGuid.NewGuid();
			using (var originalStream = provider.AttachedFiles.First().Stream)
			using (var modifiedStream = provider.AttachedFiles.Last().Stream)
			{
				_storage.Store(FormatResourceIdOriginal(requestId), originalStream);
				_storage.Store(FormatResourceIdModified(requestId), modifiedStream);
				LogManager.GetLogger<ApiComparisonRunner>()
						  .Info($"Queue job starting for posted files of sizes original={originalStream.Length} bytes and modified={modifiedStream.Length} bytes");
			}

			var diOrig = provider.BuildDocumentInfo("originalsource", "originaldescription", provider.AttachedFiles.First());
			var diMod = provider.BuildDocumentInfo("modifiedsource", "modifieddescription", provider.AttachedFiles.Last());
			string renderingOptions = provider.Parameters.TryGetValue("renderingoptions");

			// start the job
			var externalString = SecureGuid.NewGuid();
			StoreExternalId(
				BackgroundJob.Enqueue(() => RunPostComparison(
					externalString, requestId, redlineFormat, diOrig, diMod, renderingOptions, null)), // Args passed in must be there.
				externalString);
			return AcceptedResponseFor(provider.RootUri.ToString(), $"api/{ControllerName}/{externalString}/status");
		}

		[Queue(ComparisonQueueName)]
		[AutomaticRetry(Attempts = 0)]
		public void RunPostComparison(string id,
									  string requestId,
									  string redlineFormat,
									  DocumentInfo diOrig,
									  DocumentInfo diMod,
									  string renderingOptions,
									  PerformContext context)
		{
			var result = DoPostComparisonHandleExceptions(requestId, redlineFormat, renderingOptions, diOrig, diMod, id);
			StoreComparisonResult(id, result);
		}

		/// <summary>
		/// Reads the uploads saved by StartPost under the same keys.
		/// </summary>
		private IResponse DoPostComparisonHandleExceptions(string requestId, string redlineFormat, string renderingOptions, DocumentInfo diOrig, DocumentInfo diMod, string id)
		{
			// load our source files and process them
			try
			{
				using (var originalStream = _storage.Get(FormatResourceIdOriginal(requestId)))
				using (var modifiedStream = _storage.Get(FormatResourceIdModified(requestId)))
				{
					// The third flag is false here but true in the GET path.
					var runner = new ApiComparisonRunner(new AnalyticsDisposition(true, _isUI, false));
					return runner.CompareWithCapture(CreateCaptureObject(id), originalStream, modifiedStream, diOrig, diMod, redlineFormat, renderingOptions);
				}
			}
			catch (HttpResponseException exception)
			{
				return new ErrorResponse(exception.Response.StatusCode) {ReasonPhrase = exception.Response.ReasonPhrase};
			}
			catch (Exception)
			{
				return new ErrorResponse(HttpStatusCode.InternalServerError);
			}
			finally
			{
				// The sources are deleted whether the comparison succeeds or fails, and a failed
				// delete is only logged so it cannot replace the result.
				try
				{
					_storage.Delete(FormatResourceIdOriginal(requestId));
					_storage.Delete(FormatResourceIdModified(requestId));
				}
				catch (Exception)
				{
					LogManager.GetLogger(GetType()).Warn($"Error deleting source files for job request {requestId}");
				}
			}
		}

		/// <summary>
		/// An unknown external id or a missing job gives 404, Succeeded gives a 302 to the result,
		/// pending states give a 202 with timing headers, Failed gives the stored error result, and
		/// any other state gives 500.
		/// </summary>
		public async Task<IResponse> Status(string rootUrl, string externalId)
		{
			var connection = JobStorage.Current.GetConnection();
			var internalId = ExternalToInternalId(externalId);
			if (internalId == null)
			{
				return new ErrorResponse(HttpStatusCode.NotFound);
			}
			var stateData = connection.GetJobData(internalId);
			if (stateData == null)
			{
				return new ErrorResponse(HttpStatusCode.NotFound);
			}
			var state = stateData.State;
			if (state == SucceededState.StateName)
			{
				// redirect to result
				return FoundResponseFor(rootUrl, $"api/{ControllerName}/{externalId}/result");
			}
			if (state == EnqueuedState.StateName || state == ProcessingState.StateName || state == ScheduledState.StateName)
			{
				// After the delay the job is read again, so one that finishes during the wait is
				// redirected at once instead of needing another poll.
				await Task.Delay(DelayTimeSpan);
				var api = JobStorage.Current.GetMonitoringApi();
				var jobStatus = api.JobDetails(internalId);
				// The first entry of the comparison queue supplies the EnqueuedAt used for the
				// X-queue-length header.
				var queueTop = api.EnqueuedJobs(ComparisonQueueName, 0, 1).FirstOrDefault();

				if(jobStatus != null)
				{
					var currentState = jobStatus.History.LastOrDefault();
					if (currentState?.StateName == SucceededState.StateName)
					{
						// redirect to result
						return FoundResponseFor(rootUrl, $"api/{ControllerName}/{externalId}/result");
					}
				}
				return AcceptedResponseFor(rootUrl, $"api/{ControllerName}/{externalId}/status", GetCustomHeaders(jobStatus, queueTop));
			}
			if (state == FailedState.StateName)
				return ErrorResponseFor(externalId);
			return new ErrorResponse(HttpStatusCode.InternalServerError);
		}

		/// <summary>
		/// Times are in seconds with one decimal. For example, a job that entered Enqueued 12.34 s
		/// ago gets X-queued-for "12.3", and X-queue-length falls back to that same value when the
		/// queue-top entry has no EnqueuedAt.
		/// </summary>
		private Dictionary<string, string> GetCustomHeaders(JobDetailsDto details, KeyValuePair<string, EnqueuedJobDto> queueTop)
		{
			var headers = new Dictionary<string, string>();

			if (details != null && details.History.Any())
			{
				var currentState = details.History.Last();
				var elapsed = DateTime.UtcNow - currentState.CreatedAt;
				var queueInfo = queueTop.Value;
				var queueLength = (queueInfo?.EnqueuedAt != null) ? DateTime.UtcNow - queueTop.Value.EnqueuedAt.Value : elapsed;
				if (currentState.StateName == SucceededState.StateName)
				{
					headers.Add("X-completed-for", elapsed.TotalSeconds.ToString("F1"));
				}
				else if (currentState.StateName == ProcessingState.StateName)
				{
					headers.Add("X-processing-for", elapsed.TotalSeconds.ToString("F1"));
				}
				else if (currentState.StateName == EnqueuedState.StateName)
				{
					headers.Add("X-queued-for", elapsed.TotalSeconds.ToString("F1"));
					headers.Add("X-queue-length", queueLength.TotalSeconds.ToString("F1"));
				}
			}

			return headers;
		}

		/// <summary>
		/// The Status response is discarded; awaiting it only adds its delay. The stored result is
		/// read whatever the job state is, so an unfinished job gives 404 if the read throws
		/// IOException.
		/// </summary>
		public virtual async Task<IResponse> GetResult(string root, string id)
		{
			await Status(root, id);
			return GetResultForId(id);
		}

		/// <summary>
		/// A failed job stored its ErrorResponse before throwing, so the stored result is what
		/// explains the failure.
		/// </summary>
		private IResponse ErrorResponseFor(string id)
		{
			return GetResultForId(id);
		}

		private static IResponse AcceptedResponseFor(string rootUrl, string relativePath, Dictionary<string, string> customHeaders = null)
		{
			var slash = (!rootUrl.EndsWith("/") && !relativePath.StartsWith("/")) ? "/" : "";
			return new AcceptedResponse(new Uri($"{rootUrl}{slash}{relativePath}", UriKind.Absolute), customHeaders);
		}

		protected static IResponse FoundResponseFor(string rootUrl, string relativePath)
		{
			var slash = (!rootUrl.EndsWith("/") && !relativePath.StartsWith("/")) ? "/" : "";
			return new FoundResponse(new Uri($"{rootUrl}{slash}{relativePath}", UriKind.Absolute));
		}

		private IResponse GetResultForId(string id)
		{
			try
			{
				var response = ResponseBase.Deserialize(_storage.Get(FormatQueueResultKey(id)));
				// Each successful fetch schedules one more deletion job.
				BackgroundJob.Schedule(() => DeleteResults(id), AutoDeleteFetchedDelay);
				return response;
			}
			catch (IOException)
			{
				return new ErrorResponse(HttpStatusCode.NotFound);
			}
		}

		[Queue(CleanupQueueName)]
		public void DeleteResults(string id)
		{
			// The mapping is dropped first, so later status polls for this id return 404.
			DropHashMapping(id);
			_storage.Delete(FormatQueueResultKey(id));
		}

		[Queue(CleanupQueueName)]
		public void DropHashMapping(string id)
		{
			using (var transaction = JobStorage.Current.GetConnection().CreateWriteTransaction())
			{
				transaction.RemoveHash(id);
				transaction.Commit();
			}
		}

		/// <summary>
		/// The result is stored and its deletion scheduled before the throw, so a failed job still
		/// leaves its error readable. Throwing for anything but a ComparisonResponse is what marks
		/// the Hangfire job Failed.
		/// </summary>
		protected virtual void StoreComparisonResult(string id, IResponse result)
		{
			_storage.Store(FormatQueueResultKey(id), result.Serialize);
			BackgroundJob.Schedule(() => DeleteResults(id), AutoDeleteUnfetchedDelay);

			if (result is ComparisonResponse)
				return;
			throw new Exception("Comparison failed - see logs for details");
		}

		/// <summary>
		/// Source uploads and results use separate key prefixes: QueueRequest/{requestId}/... and
		/// QueueResult/{id}/Result.
		/// </summary>
		private static string FormatResourceIdModified(string requestId)
		{
			return $"QueueRequest/{requestId}/Modified";
		}

		private static string FormatResourceIdOriginal(string requestId)
		{
			return $"QueueRequest/{requestId}/Original";
		}

		private static string FormatQueueResultKey(string id)
		{
			return $"QueueResult/{id}/Result";
		}
	}
}
