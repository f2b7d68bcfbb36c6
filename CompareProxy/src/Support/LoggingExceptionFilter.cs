/*
 * Exception filter that logs an unhandled action exception and each exception nested inside it as
 * separate Error entries, then defers to the base filter. The synchronous and asynchronous hooks
 * do the same logging.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Filters;
using log4net;

namespace CompareProxy.Support
{
    public class LoggingExceptionFilter : ExceptionFilterAttribute
    {
        private static void LogException(HttpActionExecutedContext context, System.Exception exception)
        {
            System.Uri uri = context.Request.RequestUri;
            // Logs the status of a response already set on the context, or 500 when there is none.
            int code = (int)(context.Response?.StatusCode ?? HttpStatusCode.InternalServerError);
            LogManager.GetLogger(typeof(LoggingExceptionFilter)).Error($"{code} {context.Request.Method} {uri} {exception}");
        }

        public override Task OnExceptionAsync(HttpActionExecutedContext context, CancellationToken cancellationToken)
        {
            foreach (var exception in AllExceptions(context.Exception))
                LogException(context, exception);
            return base.OnExceptionAsync(context, cancellationToken);
        }

        public override void OnException(HttpActionExecutedContext context)
        {
            foreach (var exception in AllExceptions(context.Exception))
                LogException(context, exception);
            base.OnException(context);
        }

        /// <summary>
        /// Follows only the InnerException chain: first the top-level exception, then each inner
        /// one until null. For an AggregateException this reaches only its first inner exception.
        /// </summary>
        private static IEnumerable<System.Exception> AllExceptions(System.Exception topLevel)
        {
            yield return topLevel;
            for (var iter = topLevel.InnerException; iter != null; iter = iter.InnerException)
                yield return iter;
        }
    }
}
