/*
 * Returns the installation id of a comparer built from the web.config app settings with the PDF
 * flag set to false. The comparer must implement IComparerInfo, or the cast throws.
 */
using Taldetix.Document.Services.Compare;
using System.Web.Configuration;
using System.Web.Http;
using System.Web.Http.Description;
using CompareProxy.Support;

namespace CompareProxy.Controllers.API
{
    public class ServerController : ApiController
    {
        [AllowOrigin]
        [ApiExplorerSettings(IgnoreApi = true)]
        [ActionName("id")]
        [HttpGet]
        public string Id()
        {
            return ((IComparerInfo)ComparerFactory.CreateComparer(WebConfigurationManager.AppSettings, false))
                .GetInstallationId();
        }
    }
}
