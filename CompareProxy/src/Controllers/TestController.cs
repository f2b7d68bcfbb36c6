/*
 * Provides authenticated smoke-test endpoints, a home redirect, and a base class of helpers.
 * TestPdfController and TestController differ only in the sample file extension. Each one flags
 * the request to suppress health-check analytics, builds absolute URLs to sample documents in the
 * application's own Content folder, and hands them to a new CompareController. TestControllerBase
 * also offers ConvertActionResult and RunAction, which turn an MVC ActionResult, or an
 * HttpException thrown while producing one, into an HttpResponseMessage.
 */
using System.Configuration;
using System.Net.Http;
using System.Web;
using System.Web.Hosting;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Mvc;
using CompareProxy.Controllers.API;
using HttpGetAttribute = System.Web.Http.HttpGetAttribute;
using AuthorizeAttribute = System.Web.Http.AuthorizeAttribute;

namespace CompareProxy.Controllers
{
    [IdentityBasicAuthentication]
    [Authorize]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class TestPdfController : TestControllerBase
    {
        public HttpResponseMessage Get(string redlineFormat = "rtf")
        {
            SuppressHealthcheckAnalytics();
            var orig = $"{GetBaseUrl()}Content/original.pdf";
            var mod = $"{GetBaseUrl()}Content/modified.pdf";
            // The two sample URLs go to a CompareController built with null, with empty strings
            // for the five remaining arguments. The redline format comes from the query string and
            // defaults to rtf.
            return new CompareController(null).Get(orig, mod, redlineFormat, "", "", "", "", "");
        }
    }

    [IdentityBasicAuthentication]
    [Authorize]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class TestController : TestControllerBase
    {
        public HttpResponseMessage Get(string redlineFormat = "rtf")
        {
            SuppressHealthcheckAnalytics();
            var orig = $"{GetBaseUrl()}Content/original.doc";
            var mod = $"{GetBaseUrl()}Content/modified.doc";
            return new CompareController(null).Get(orig, mod, redlineFormat, "", "", "", "", "");
        }
    }

    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            var url = $"{GetBaseUrl()}{ConfigurationManager.AppSettings["HomeUrl"]}";
            return new RedirectResult(url);
        }

        private static string GetBaseUrl()
        {
            return TestControllerBase.GetBaseUrl();
        }
    }

    public class TestControllerBase : ApiController
    {
        public static string GetBaseUrl()
        {
            var request = HttpContext.Current.Request;
            var baseUrl = $"{request.Url.Scheme}://{request.Url.Authority}{request.ApplicationPath.TrimEnd('/')}/";
            return baseUrl;
        }

        protected static void SuppressHealthcheckAnalytics()
        {
            // Adds the flag only once, because Items.Add throws on a duplicate key; without a
            // current context nothing is done.
            if (HttpContext.Current != null && !HttpContext.Current.Items.Contains("SuppressHealthCheckAnalytics"))
            {
                HttpContext.Current.Items.Add("SuppressHealthCheckAnalytics", true);
            }
        }

        static protected HttpResponseMessage ConvertActionResult(ActionResult result)
        {
            // Only status-code results and file-content results are mapped; any other ActionResult
            // type falls through to the NotSupportedException below.
            switch (result)
            {
                case HttpStatusCodeResult httpStatusCodeResult:
                    return new HttpResponseMessage((System.Net.HttpStatusCode)httpStatusCodeResult.StatusCode)
                    { ReasonPhrase = httpStatusCodeResult.StatusDescription };
                case FileContentResult fileResult:
                    // The file bytes are sent as an attachment with the result's content type and
                    // download name, always with status 200.
                    var bc = new System.Net.Http.ByteArrayContent(fileResult.FileContents);
                    bc.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse(fileResult.ContentType);
                    bc.Headers.ContentDisposition =
                        new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment")
                        { FileName = fileResult.FileDownloadName };
                    return new HttpResponseMessage(System.Net.HttpStatusCode.OK)
                    {
                        Content = bc
                    };
            }

            throw new System.NotSupportedException();
        }

        protected static HttpResponseMessage RunAction(System.Func<ActionResult> action)
        {
            try
            {
                // Only HttpException is caught, and its HTTP code and message become the status
                // and reason phrase. Any other exception propagates, including the
                // NotSupportedException from ConvertActionResult.
                return ConvertActionResult(action());
            }
            catch (HttpException e)
            {
                return new HttpResponseMessage((System.Net.HttpStatusCode)e.GetHttpCode())
                {
                    ReasonPhrase = e.Message
                };
            }
        }
    }
}
