/*
 * Queued comparison runner for the UI: it marks itself as UI and stores finished comparisons
 * through UIComparisonRunner. When a result is requested, it answers with a redirect to the
 * comparison API rather than with the result itself. Responses other than a ComparisonResponse are
 * stored through the base class.
 */
using System.Net.Http;
using Hangfire;
using CompareProxy.FPSSupport;
using System.Threading.Tasks;
using System.Net;
using static FPSBase.CommonObjects;

namespace CompareProxy.Support
{
    public class UIQueuedComparisonRunner : QueuedComparisonRunner
    {
        public UIQueuedComparisonRunner(IStorage storage) : base(storage)
        {
            _isUI = true;
        }

        protected override void StoreComparisonResult(string id, IResponse result)
        {
            if (result is ComparisonResponse response)
            {
                new UIComparisonRunner(_storage, id).StoreComparison(response);
                // After storing, Hangfire schedules DropHashMapping for this id to run once
                // AutoDeleteUnfetchedDelay has passed.
                BackgroundJob.Schedule(() => DropHashMapping(id), AutoDeleteUnfetchedDelay);
            }
            else
                base.StoreComparisonResult(id, result);
        }

        public override string ControllerName
        {
            get { return "UICompare"; }
        }

        public override async Task<IResponse> GetResult(string root, string id)
        {
            // A found status becomes a Found response pointing at api/Comparison/{id} under root;
            // error responses pass through unchanged, and any other status yields 404.
            IResponse res = await Status(root, id);
            if (res is FoundResponse) 
                return FoundResponseFor(root, $"api/Comparison/{id}");
            if (res is ErrorResponse)
                return res;
            return new ErrorResponse(HttpStatusCode.NotFound);
        }

        protected override ICaptureSourceDocuments CreateCaptureObject(string id)
        {
            return new CaptureSourceDocuments(new ComparisonStorage(_storage, id));
        }
    }
}
