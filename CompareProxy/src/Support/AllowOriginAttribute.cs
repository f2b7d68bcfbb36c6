using System.Net.Http.Headers;
using System.Web.Http.Filters;

namespace CompareProxy.Support
{
    /// <summary>
    /// Adds a CORS header to allow any origin to work.
    /// </summary>
    public class AllowOriginAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            // The null-conditional operators mean that a failed action with no response gets no
            // header instead of throwing.
            actionExecutedContext.Response?.Headers?.Add("Access-Control-Allow-Origin", "*");

            base.OnActionExecuted(actionExecutedContext);
        }

        /// <summary>
        /// Determines whether should add allow origin.
        /// </summary>
        /// <returns>allow or not</returns>
        public static bool ShouldAddAllowOrigin(string originName)
        {
            // This always returns true, whatever originName is.
            return true;
        }
    }

    /// <summary>
    /// Adds a private one-day cache header to successful responses.
    /// </summary>
    public class CacheOutputAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            // Only success codes get cached, so errors are fetched again on the next request.
            if (actionExecutedContext?.Response != null && actionExecutedContext.Response.IsSuccessStatusCode)
            {
                // MaxAge is one day (1 day, 0 h, 0 min, 0 s). Public=false means shared caches are
                // not marked as allowed to store the response.
                actionExecutedContext.Response.Headers.CacheControl = new CacheControlHeaderValue
                    {
                        MaxAge = new System.TimeSpan(1, 0, 0, 0),
                        Public = false
                    };
            }

            base.OnActionExecuted(actionExecutedContext);
        }
    }
}
