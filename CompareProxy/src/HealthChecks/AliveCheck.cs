using Taldetix.WebServices.Support;

namespace CompareProxy.HealthChecks
{

    /// <summary>
    /// Reaching this method at all shows the site is serving requests.
    /// </summary>
    public class AliveCheck : IHealthCheck
    {
        public HealthStatus Evaluate()
        {
            //if we get to here - the service is running - which is what this check verifies            
            return HealthStatus.Healthy;
        }

        public string Name
        {
            get { return "CompareProxy Site"; }
        }
    }
}
