/*
 * Static hooks that let the host decide how exceptions are reported and whether an Aspose license
 * failure is fatal.
 */
using System;

namespace FPSBase
{
    public class ExceptionReporting
    {
        public static Action<Exception> ReportCallback { get; set; }

        public static void Report(Exception e)
        {
            // ReportCallback is invoked directly, so it must be assigned before the first report.
            ReportCallback(e);
        }

        public static bool ThrowOnLicenseFailure(AsposeComponent asposeComponentName)
        {
            // With no policy assigned, every license failure is rethrown.
            return ShouldThrowOnLicenseFailure?.Invoke(asposeComponentName) ?? true;
        }

        public static Func<AsposeComponent, bool> ShouldThrowOnLicenseFailure { get; set; }
    }
}
