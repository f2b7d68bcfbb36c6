/*
 * Reads license details from the web app settings and reports healthy with the licensee and expiry
 * date. Any exception raised while reading becomes an unhealthy status carrying that exception's
 * message.
 */
using System;
using System.Web.Configuration;
using Taldetix.Document.Services.Compare;
using Taldetix.WebServices.Support;

namespace CompareProxy.HealthChecks
{
    public class LicenseCheck : IHealthCheck
    {
        public HealthStatus Evaluate()
        {
            try {
                var license = CompositorHelper.GetLicenseInfo(WebConfigurationManager.AppSettings);
                return new HealthStatus {healthy = true, message = $"Licensed to {license.Item2}, expires {license.Item3.ToLongDateString()}"};
            }
            catch (Exception e)
            {
                return HealthStatus.Unhealthy(e.Message);
            }
        }

        public string Name
        {
            get { return "License Status"; }
        }
    }
}
