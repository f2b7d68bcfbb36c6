/*
 * Sends usage events to Mixpanel in the background, controlled by app settings. SendEventStatistic
 * first checks that reporting is enabled and that the current HTTP request is not a suppressed
 * health check. It then merges the shared default properties from DefaultEventProperties into the
 * caller's dictionary and passes it to Track, which queues the send on the thread pool. The worker
 * builds a MixpanelTracker with the configured token and proxy and prefixes the event name.
 * Failures on either side are logged and swallowed, so analytics errors never reach callers.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using System.Web;
using log4net;
using Mixpanel.NET;
using Mixpanel.NET.Events;

namespace Taldetix.Document.Services.Compare
{
    public class Analytics
    {
        public static readonly ILog Logger = LogManager.GetLogger("CompareServiceSystem");

        /// <summary>
        /// Request code puts this key in HttpContext.Items to mark a health-check request; only its
        /// presence is checked, not its value.
        /// </summary>
        public const string SuppressHealthCheckAnalyticsKey = "SuppressHealthCheckAnalytics";

        private readonly Lazy<bool> _isReportingEnabled = new Lazy<bool>(IsReportingEnabled);
        private readonly Lazy<bool> _sendEventsDuringHealtchecks = new Lazy<bool>(ShouldSendHealthCheckEvents);
        private readonly Lazy<string> _mixpanelToken = new Lazy<string>(GetMixpanelToken);
        private readonly Lazy<string> _proxyUrl = new Lazy<string>(GetProxyUrl);


        private static bool IsReportingEnabled()
        {
            bool flag;
            // TryParse leaves flag false when the setting is missing or not a boolean, so
            // reporting is off by default.
            bool.TryParse(ConfigurationManager.AppSettings["EnableCustomerExperienceReporting"], out flag);
            return flag;
        }

        private static string GetProxyUrl()
        {
            var value = ConfigurationManager.AppSettings["CustomerExperienceReportingUrl"];
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Used when the setting is absent or empty.
            return "https://events.analytics-proxy.example";
        }

        private static string GetMixpanelToken()
        {
            var value = ConfigurationManager.AppSettings["CustomerExperienceReportingToken"];
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Used when the token setting is absent or empty.
            return "YOUR_MIXPANEL_TOKEN";
        }

        private static bool ShouldSendHealthCheckEvents()
        {
            bool flag;
            // A missing or unparsable value gives false, so health-check events are suppressed
            // unless this is explicitly set to true.
            bool.TryParse(ConfigurationManager.AppSettings["EnableCustomerExperienceReportingForHealtCheckComparisons"], out flag);
            return flag;
        }

        /// <summary>
        /// Mutates eventParameters: default properties overwrite any caller entries with the same
        /// key, and this same dictionary instance is queued for the background send.
        /// </summary>
        public void SendEventStatistic(string eventName, Dictionary<string, object> eventParameters)
        {
            try
            {
                if (!IsReportingEnabled())
                {
                    return;
                }
                // we do not want to send request to mixpanel on every compare server healthcheckup
                if (IsReportingDisabledForThisCallDueToHealthCheck())
                {
                    return;
                }
                // A null eventParameters throws here and lands in the catch below, so nothing is
                // sent.
                foreach (var p in DefaultEventProperties.Instance.BasicProperties)
                {
                    eventParameters[p.Key] = p.Value;
                }

                foreach (var p in DefaultEventProperties.Instance.ExtendedProperties)
                {
                    eventParameters[p.Key] = p.Value;
                }

                Track(eventName, eventParameters);
            }
            catch (Exception exception)
            {
                Logger.Error("Sending customer improvement event", exception);
            }
        }

        private bool IsReportingDisabledForThisCallDueToHealthCheck()
        {
            if (_sendEventsDuringHealtchecks.Value)
            {
                return false;
            }
            // Outside an HTTP request HttpContext.Current is null, so background callers are never
            // suppressed.
            return HttpContext.Current != null && HttpContext.Current.Items.Contains(SuppressHealthCheckAnalyticsKey);
        }

        private void Track(string eventName, Dictionary<string, object> properties)
        {
            Logger.Debug($"Queue event: {eventName}");
            // Returns at once; the event is sent later on a pool thread, so delivery errors show
            // up only in the log.
            ThreadPool.QueueUserWorkItem(Track, new EventData(eventName, properties));
        }

        private void Track(object eventData)
        {
            try
            {
                var data = eventData as EventData;
                // A new tracker is built for each event, and names get a fixed prefix, e.g.
                // "CompareFinished" is tracked as "compare_server.CompareFinished".
                if (data != null)
                    new MixpanelTracker(_mixpanelToken.Value, null, GetOptions()).Track($"compare_server.{data.EventName}", data.Properties);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private TrackerOptions GetOptions()
        {
            var options = new TrackerOptions() { SetEventTime = true };
            var proxyUrl = _proxyUrl.Value;
            if (!string.IsNullOrEmpty(proxyUrl))
            {
                options.ProxyUrl = proxyUrl;
            }
            return options;

        }
    }
}
