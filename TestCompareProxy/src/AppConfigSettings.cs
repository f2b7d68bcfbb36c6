using System.Configuration;
using System.Reflection;
using System.Runtime.CompilerServices;
using NUnit.Framework;

/// <summary>
/// Under Mono, System.Web's HttpRuntime, once it starts in the tests' AppDomain, swaps
/// ConfigurationManager's config system for the web one, which does not read this assembly's
/// App.config: every appSetting the code reads would then be empty. It is started here, before
/// any test, and the App.config system is put back. The tests' host policy is set here once:
/// a refused Aspose licence is reported and processing goes on (the licence stays refused).
/// </summary>
[SetUpFixture]
public class AppConfigSettings
{
    [OneTimeSetUp]
    public void KeepAppConfig()
    {
        var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
        var appConfig = configSystem.GetValue(null);
        RuntimeHelpers.RunClassConstructor(typeof(System.Web.HttpRuntime).TypeHandle);
        configSystem.SetValue(null, appConfig);
        FPSBase.ExceptionReporting.ReportCallback = e => { };
        FPSBase.ExceptionReporting.ShouldThrowOnLicenseFailure = component => false;
        FPSBase.Classes.PerformanceContext.UseRealPerfCounters = false;
    }
}
