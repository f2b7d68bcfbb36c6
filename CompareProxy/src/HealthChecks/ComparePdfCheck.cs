/*
 * Runs a PDF comparison through TestPdfController for the configured output format. It reports
 * unhealthy, with the status code and reason phrase, for any response other than 200 OK.
 */
using System.Net;
using CompareProxy.Controllers;
using Taldetix.WebServices.Support;

namespace CompareProxy.HealthChecks
{
    public class ComparePdfCheck : IHealthCheck
    {
        private readonly string _outputFormat;
        public ComparePdfCheck(string outputFormat)
        {
            _outputFormat = outputFormat;
        }
        public HealthStatus Evaluate()
        {
            // A new controller is created for each evaluation, so each check runs a full
            // comparison.
            var testController = new TestPdfController();
            var response = testController.Get(_outputFormat);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return HealthStatus.Unhealthy(string.Format("Did not get expected redline output result : {0}:{1}", response.StatusCode, response.ReasonPhrase));
            }
            return HealthStatus.Healthy;
        }

        public string Name
        {
            get { return "Compare pdf files to " + _outputFormat; }
        }
    }
}
