/*
 * Answers the health-check route by passing the incoming request to HealthCheck.GetResponse and
 * returning the response it builds.
 */
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using Taldetix.WebServices.Support;

namespace CompareProxy.Controllers
{
    [ApiExplorerSettings(IgnoreApi = true)]
    public class HealthCheckController : ApiController
    {
        [ActionName("")]
        public HttpResponseMessage Get()
        {
            return HealthCheck.GetResponse(this.Request);
        }
    }
}
