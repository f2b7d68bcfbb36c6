/*
 * Fetches the configured URL and reports healthy once its content is obtained. A null or empty URL
 * disables the check, which then reports healthy with a note. Errors from fetching are not caught
 * here.
 */
using Taldetix.WebServices.Support;

namespace CompareProxy.HealthChecks
{
    public class WebAccessCheck : IHealthCheck
    {
        private readonly string _url;

        public WebAccessCheck(string name, string url)
        {
            Name = name;
            _url = url;
        }

        public HealthStatus Evaluate()
        {
            if (string.IsNullOrEmpty(_url))
            {
                var status = HealthStatus.Healthy;
                status.message = "Check disabled - no URL specified";
                return status;
            }
            // The content is disposed unread; only reaching it matters.
            using (new UrlContentProvider(_url).GetContent())
            {
                
            }
            return HealthStatus.Healthy;
        }

        public string Name { get; set; }
    }
}
