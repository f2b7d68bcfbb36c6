/*
 * Message handler that times each request through the rest of the Web API pipeline and logs the
 * outcome with log4net. 2xx responses are logged at Info with the elapsed milliseconds, 5xx at
 * Error and other codes at Warn, both with the reason phrase. If the inner pipeline faults, the
 * aggregate and each inner exception are logged as 500. The first inner exception is then
 * rethrown, so the fault still reaches the caller.
 */
using System.Diagnostics;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using log4net;

namespace CompareProxy.Support
{
    class LogHandler : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var uri = request.RequestUri;
            var stopwatch = Stopwatch.StartNew();
            return await base.SendAsync(request, cancellationToken).ContinueWith(task =>
            {
                stopwatch.Stop();

                // A faulted task's Result would throw, so res stays null and only the exception
                // branch runs.
                var res = task.IsFaulted ? null : task.Result;
                var ex = task.Exception;

                if (res != null)
                {
                    int code = (int)res.StatusCode;
                    if (res.IsSuccessStatusCode)
                        LogManager.GetLogger(GetType()).Info($"{code} {request.Method} {uri} in {stopwatch.ElapsedMilliseconds}ms");
                    else if (code >= 500)
                        LogManager.GetLogger(GetType()).Error($"{code} {request.Method} {uri} Cause: {res.ReasonPhrase}");
                    else
                        LogManager.GetLogger(GetType()).Warn($"{code} {request.Method} {uri} Cause: {res.ReasonPhrase}");
                }

                if (ex != null)
                {
                    LogManager.GetLogger(GetType()).Error($"500 {uri} {request.Method} {ex}");
                    foreach (var innerEx in ex.InnerExceptions)
                        LogManager.GetLogger(GetType()).Error($"500 {uri} {request.Method} {innerEx}");
                    // Rethrows the first inner exception instead of the AggregateException,
                    // keeping its original stack trace.
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }

                return res;
            }, cancellationToken);
        }
    }
}
