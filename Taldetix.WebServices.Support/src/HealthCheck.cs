/*
 * Runs a registered set of health checks, caches their combined results for 30 seconds and serves
 * them over HTTP as JSON. Checks go into a shared static list through AddCheck. CurrentStatus
 * re-evaluates every check only when the cached dictionary is missing or older than the interval,
 * and a double-checked lock makes only one caller at a time rebuild it. EvaluateStatus times each
 * check, fills in a default message and turns a thrown exception into an unhealthy entry keyed by
 * the check's Name. GetResponse answers 500 if any entry is unhealthy and 200 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace Taldetix.WebServices.Support
{
    public class HealthStatus
    {
        public bool healthy;
        public string message;

        /// <summary>
        /// A new status starts healthy with no message, and EvaluateStatus later fills an empty
        /// message with timing text.
        /// </summary>
        public HealthStatus()
        {
            healthy = true;
        }

        public static HealthStatus Unhealthy(string unhealthyreason)
        {
            return new HealthStatus { healthy = false, message = unhealthyreason };
        }

        /// <summary>
        /// Returns a fresh instance on every read, so callers can set its message without touching
        /// any other result.
        /// </summary>
        public static HealthStatus Healthy
        {
            get { return new HealthStatus { healthy = true }; }
        }
    }

    public interface IHealthCheck
    {
        HealthStatus Evaluate();
        string Name { get; }
    }

    public class HealthCheck
    {
        private static DateTime _lastCheck = DateTime.MinValue;
        /// <summary>
        /// 30 seconds: CurrentStatus serves cached results until this much time has passed since
        /// the last evaluation.
        /// </summary>
        private static readonly TimeSpan UpdateInterval = new TimeSpan(0, 0, 30);
        private static readonly object _lock = new object();
        private static readonly List<IHealthCheck> _checks = new List<IHealthCheck>();

        /// <summary>
        /// Null until the first evaluation, and IsStatusUpToDate treats null as stale.
        /// </summary>
        private static Dictionary<string, HealthStatus> _lastStatuses;

        public static void AddCheck(IHealthCheck newCheck)
        {
            _checks.Add(newCheck);
        }


        public static Dictionary<string, HealthStatus> CurrentStatus
        {
            get
            {
                if (IsStatusUpToDate())
                {
                    return _lastStatuses;
                }
                lock (_lock)
                {
                    // Checked again inside the lock, so a caller that waited while another thread
                    // rebuilt the cache does not run every check a second time.
                    if (!IsStatusUpToDate())
                    {
                        _lastStatuses = EvaluateStatus();
                        _lastCheck = DateTime.Now;
                    }
                }
                return _lastStatuses;
            }
        }

        private static Dictionary<string, HealthStatus> EvaluateStatus()
        {
            var statuses = new Dictionary<string, HealthStatus>();

            foreach (var health_check in _checks)
            {
                try
                {
                    var sw = new Stopwatch();
                    sw.Start();
                    HealthStatus status = health_check.Evaluate();
                    sw.Stop();
                    // A check that returns no message gets the elapsed time instead, e.g. a 12 ms
                    // evaluation reads "Evaluation took 12ms".
                    if (string.IsNullOrEmpty(status.message))
                    {
                        status.message = string.Format("Evaluation took {0}ms", sw.ElapsedMilliseconds);
                    }
                    // Names must be unique: a second check with the same Name makes Add throw here
                    // and again in the catch block, so that exception leaves EvaluateStatus.
                    statuses.Add(health_check.Name, status);
                }
                catch (Exception ex)
                {
                    var sb = new StringBuilder();
                    sb.AppendFormat("Health check evaluation threw a {0} with message '{1}'", ex.GetType().Name, ex.Message);
                    // Follows the whole InnerException chain and writes one line per nested
                    // exception, so the message ends with the deepest cause.
                    var inner_ex = ex.InnerException;
                    while (inner_ex != null)
                    {
                        sb.AppendLine();
                        sb.AppendFormat("caused by a {0} with message {1}", inner_ex.GetType().Name, inner_ex.Message);
                        inner_ex = inner_ex.InnerException;
                    }

                    statuses.Add(health_check.Name, HealthStatus.Unhealthy(sb.ToString()));
                }
            }

            return statuses;
        }

        private static bool IsStatusUpToDate()
        {
            return _lastStatuses != null && (DateTime.Now - _lastCheck) < UpdateInterval;
        }

        public static HttpResponseMessage GetResponse(HttpRequestMessage request)
        {
            var stats = CurrentStatus;
            // One unhealthy check is enough to turn the whole response into a 500.
            var has_unhealthy_results = stats.Any(x => !x.Value.healthy);
            var json = JsonConvert.SerializeObject(stats, Formatting.Indented);
            var response = request.CreateResponse(has_unhealthy_results  ? HttpStatusCode.InternalServerError : HttpStatusCode.OK);
            response.Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
            return response;
        }
    }
}
