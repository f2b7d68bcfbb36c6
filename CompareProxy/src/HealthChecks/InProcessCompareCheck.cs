/*
 * Reports unhealthy on every evaluation, saying the compare service binaries were not found,
 * without probing anything.
 */
using Taldetix.WebServices.Support;

namespace CompareProxy.HealthChecks
{
    public class InProcessCompareCheck : IHealthCheck
    {
        public HealthStatus Evaluate()
        {
            return HealthStatus.Unhealthy("Compare service binaries not found");
        }

        public string Name
        {
            get { return "Compare Service Binaries can be loaded into IIS process"; }
        }
    }
}
