/*
 * Exposes HTTP endpoints for one stored comparison, identified by id. Each action builds a fresh
 * ComparisonActions over the injected storage and that id, calls one method on it, and returns
 * either the resulting object, which Web API serializes, or that result converted with
 * ToHttpResponseMessage. Nothing is kept between requests except the injected storage. Swap and
 * Html pass a root URL from the base controller so the result can build links. Resource, download,
 * page and the other file-like actions also pass the incoming request headers into the conversion.
 */
using CompareProxy.FPSSupport;
using CompareProxy.Support;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Hosting;
using System.Web.Http;
using System.Web.Http.Description;
using static FPSBase.CommonObjects;
using Taldetix.FPSCore.Classes.Conversion;
using CompareProxy.ChangeSummary;

namespace CompareProxy.Controllers.API
{
    public class ComparisonController : WithRootUrlController
    {
        /// <summary>
        /// Storage handed to every ComparisonActions instance; it is set once in the constructor
        /// and never reassigned.
        /// </summary>
        private readonly IStorage _storage;

        public ComparisonController(IStorage storage)
        {
            _storage = storage;
        }

        [AllowOrigin]
        [HttpPost]
        [ActionName("Swap")]
        public HttpResponseMessage Swap(string id)
        {
            return new ComparisonActions(_storage, id).Swap(GetRootUrl()).ToHttpResponseMessage();
        }

        [AllowOrigin]
        [HttpGet]
        [ActionName("Swap")]
        public HttpResponseMessage SwapGet(string id)
        {
            return new ComparisonActions(_storage, id).Swap(GetRootUrl()).ToHttpResponseMessage();
        }

        [AllowOrigin]
        [HttpGet]
        [ActionName("info")]
        public object Info(string id)
        {
            return new ComparisonActions(_storage, id).GetInfo();
        }

        [ApiExplorerSettings(IgnoreApi = true)]
        [AllowOrigin]
        [HttpGet]
        [ActionName("Get")]
        public HttpResponseMessage Index(string id)
        {
            // Serves the static Content/index.html whatever the id is; the id parameter is not
            // read here.
            string path = HostingEnvironment.MapPath("~/Content/index.html");
            var result = new HttpResponseMessage(System.Net.HttpStatusCode.OK);
            // The stream is not disposed here because StreamContent reads from it while the
            // response is sent, and disposing the response content closes it. Opening throws if
            // the file is absent.
            var stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            result.Content = new StreamContent(stream);
            result.Content.Headers.ContentType = new MediaTypeHeaderValue("text/html");
            return result;
        }

        [AllowOrigin, CacheOutput]
        [HttpGet]
        [ActionName("pageratios")]
        public page_ratios PageRatios(string id)
        {
            return new ComparisonActions(_storage, id).PageRatios();
        }

        [AllowOrigin, CacheOutput]
        [HttpGet]
        [ActionName("resource")]
        public HttpResponseMessage Resource(string id, string rid)
        {
            var action = new ComparisonActions(_storage, id).Resource(rid);
            // The incoming request headers go to the conversion together with the result.
            return action.ToHttpResponseMessage(Request.Headers);
        }

        [AllowOrigin, CacheOutput]
        [HttpGet]
        [ActionName("download")]
        public HttpResponseMessage Download(string id, string format = "pdf")
        {
            var action = new ComparisonActions(_storage, id).Download(format);
            return action.ToHttpResponseMessage(Request.Headers);
        }

        [AllowOrigin, CacheOutput]
        [HttpGet]
        [ActionName("prepareDownload")]
        public HttpResponseMessage PrepareDownload(string id, string format = "pdf")
        {
            var action = new ComparisonActions(_storage, id).PrepareDownload(format);
            return action.ToHttpResponseMessage(Request.Headers);
        }

        [AllowOrigin, CacheOutput]
        [HttpGet]
        [ActionName("trackchanges")]
        public HttpResponseMessage TrackChanges(string id)
        {
            var action = new ComparisonActions(_storage, id).TrackChanges();
            return action.ToHttpResponseMessage(Request.Headers);
        }

        [AllowOrigin, CacheOutput]
        [HttpGet]
        [ActionName("html")]
        public HttpResponseMessage Html(string id, int from = 1, int count = int.MaxValue)
        {
            string result = GetRootUrl();
            if (!result.EndsWith("/")) result += "/";
            result += "api/comparison";
            var action = new ComparisonActions(_storage, id).Html(result, from, count);
            return action.ToHttpResponseMessage(Request.Headers);
        }

        [AllowOrigin, CacheOutput]
        [HttpGet]
        [ActionName("page")]
        public HttpResponseMessage Page(string id, int number, int width, string format = "png")
        {
            var action = new ComparisonActions(_storage, id).Page(number, width, format);
            return action.ToHttpResponseMessage(Request.Headers);
        }


        [AllowOrigin, CacheOutput]
        [HttpGet]
        [ActionName("changelocations")]
        public ChangeRanges ChangeLocations(string id)
        {
            return new ComparisonActions(_storage, id).ChangeLocations();
        }

        [AllowOrigin, CacheOutput]
        [HttpGet]
        [ActionName("changesummary")]
        public SummaryNode ChangeSummary(string id)
        {
            return new ComparisonActions(_storage, id).ChangeSummary();
        }
        
        [AllowOrigin, CacheOutput]
        [HttpGet]
        [ActionName("changecount")]
        public changecounts ChangeCount(string id)
        {
            return new ComparisonActions(_storage, id).ChangeCount();
        }
    }
}
