/*
 * Exposes a POST action that echoes the posted CompareOptions back as their ToString text, plus an
 * example provider that gives Swagger a default CompareOptions instance as the sample request.
 */
using System.Web.Http;
using CompareProxy.Support;
using Swashbuckle.Examples;
using Taldetix.FCS.Base;

namespace CompareProxy.Controllers.API
{
    public class RenderingSetController : ApiController
    {
        [SwaggerRequestExample(typeof(CompareOptions), typeof(CompareOptionsExampleProvider))]
        [HttpPost]
        public string Create(CompareOptions options)
        {
            return options.ToString();
        }
    }

    public class CompareOptionsExampleProvider : IExamplesProvider
    {
        public object GetExamples()
        {
            return new CompareOptions();
        }
    }
}
