/*
 * Checks that Airbrake exception reporting works by sending a real test exception and scanning the
 * trace output SharpBrake writes during the send. With no API key configured, it reports healthy
 * with a note instead of sending. The first result is cached for the life of the instance, so
 * later calls neither resend nor see configuration changes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Web.Configuration;
using SharpBrake;
using Taldetix.WebServices.Support;

namespace CompareProxy.HealthChecks
{
    public class AirbrakeCheck : IHealthCheck
    {
        private HealthStatus _cached = null;

        public HealthStatus Evaluate()
        {
            if (_cached == null)
            {
                _cached = EvaluateImpl();
            }
            return _cached;
        }

        public HealthStatus EvaluateImpl()
        {
            if (string.IsNullOrWhiteSpace(WebConfigurationManager.AppSettings["Airbrake.ApiKey"])) {
                var status = HealthStatus.Healthy;
                status.message = "No airbrake key configured - no exceptions will be logged";
                return status;
            }
            try
            {
                // Throwing and catching yields a real exception with a stack trace to send.
                throw new Exception("Just Testing");
            }
            catch (Exception e)
            {
                var writer = new StringWriter();
                var listener = new TextWriterTraceListener(writer);
                // A temporary trace listener captures whatever SharpBrake writes to Trace during
                // the send.
                Trace.Listeners.Add(listener);
                try
                {
                    e.SendToAirbrake();
                }
                catch (Exception)
                {
                    // the problem is with the API key and cannot be caught ahead of time
                }
                finally
                {
                    Trace.Flush();
                    // The listener is removed even if sending fails, so it does not keep
                    // collecting unrelated trace output.
                    Trace.Listeners.Remove(listener);
                }
                var lines = writer.ToString().Split(new[] {'\r', '\n'});
                // The first line that starts with "error:" and mentions airbrake (in any case)
                // becomes the unhealthy message.
                var error = lines.FirstOrDefault(x => x.StartsWith("error:") && x.ToLower().Contains("airbrake"));
                if (error != null)
                {
                    return HealthStatus.Unhealthy(error);
                }
                // Failing that, the service's access-denied reply in the trace marks the key as
                // wrong; any other output counts as healthy.
                return lines.Any(x => x.Contains("<error>Project not found or access denied.</error>")) ? HealthStatus.Unhealthy("Airbrake key incorrect : Project not found or access denied.") : HealthStatus.Healthy;
            }
        }

        public string Name
        {
            get { return "Airbrake Exception Reporting"; }
        }
    }
}
