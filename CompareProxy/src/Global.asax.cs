/*
 * Starts the web application by building a SimpleInjector container with a comparison storage
 * provider, wiring it into Web API, turning blank app settings into empty strings, and setting up
 * logging and routes. It then chooses memory or SQL Server storage for Hangfire, starts a
 * background job server and schedules a recurring cleanup job that reads the static container.
 * Application_End stops that server, and Application_Error turns unhandled errors from non-local
 * requests into short plain responses.
 */
using System;
using System.Configuration;
using System.Net;
using System.Web;
using System.Web.Configuration;
using System.Web.Hosting;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using CompareProxy.FPSSupport;
using CompareProxy.HealthChecks;
using FPSBase;
using FPSBase.Classes;
using Hangfire;
using Hangfire.MemoryStorage;
using Hangfire.SimpleInjector;
using Hangfire.SqlServer;
using log4net;
using log4net.Config;
using SimpleInjector;
using SimpleInjector.Integration.WebApi;
using Taldetix.WebServices.Support;

namespace CompareProxy
{
    public class MvcApplication : HttpApplication
    {
        /// <summary>
        /// Created in Application_Start and disposed in Application_End.
        /// </summary>
        private static BackgroundJobServer _backgroundJobServer;
        /// <summary>
        /// Set in Application_Start so that CleanupComparisons, the recurring job's target, can
        /// resolve storage.
        /// </summary>
        private static Container _container;
        public static ILog Logger => LogManager.GetLogger(typeof(MvcApplication));

        static void ConfigureLogging()
        {
            XmlConfigurator.Configure();
        }

        protected void Application_Start()
        {
            // This assigns rather than combines, so every outbound connection from the process is
            // limited to TLS 1.2.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; // It is possible to combine the values with the Or operator if your application requires multiple protocols.

            var routes = RouteTable.Routes;
            
            var container = new Container();

            // Registrations must come before the container resolves anything, because
            // SimpleInjector locks the container on first use.
            RegisterStorage(container);

            container.RegisterWebApiControllers(System.Web.Http.GlobalConfiguration.Configuration);
            System.Web.Http.GlobalConfiguration.Configuration.DependencyResolver = new SimpleInjectorWebApiDependencyResolver(container);

            // The configuration's collection is read-only; it is opened so blank values can be set.
            typeof(System.Collections.Specialized.NameObjectCollectionBase).GetProperty("IsReadOnly", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(WebConfigurationManager.AppSettings, false);
            // Only a value of exactly one space becomes empty, and only settings read after this
            // loop see the change.
            foreach (var appSettingsKey in WebConfigurationManager.AppSettings.AllKeys)
            {
                if (WebConfigurationManager.AppSettings[appSettingsKey] == " ")
                {
                    WebConfigurationManager.AppSettings[appSettingsKey] = "";
                }
            }
            ConfigureLogging();

            

            LogManager.GetLogger(GetType()).Info("CompareProxy Starting");


            AreaRegistration.RegisterAllAreas();

            WebApiConfig.Register(System.Web.Http.GlobalConfiguration.Configuration);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);

            var timeToLiveSettings = WebConfigurationManager.AppSettings["comparisonRetentionTime"];

            // int.Parse throws if the setting is missing or not a whole number; "48" gives a
            // two-day retention.
            var timeToKeep = TimeSpan.FromHours(int.Parse(timeToLiveSettings));

            // A license failure throws only when the failing component equals the enum's default
            // value.
            FPSBase.ExceptionReporting.ShouldThrowOnLicenseFailure = x => x == default(AsposeComponent);
            // Reported exceptions are discarded.
            FPSBase.ExceptionReporting.ReportCallback = exception => { };
            PerformanceContext.UseRealPerfCounters = false;

            _container = container;

            double sqlPollingTime;
            // If the setting fails to parse, sqlPollingTime stays 0 and the poll interval becomes
            // zero seconds.
            double.TryParse(WebConfigurationManager.AppSettings["SQLQueuePollingIntervalSeconds"], out sqlPollingTime);
            var sqlOptions = new SqlServerStorageOptions
            {
                QueuePollInterval =  TimeSpan.FromSeconds(sqlPollingTime)
            };

            // A missing setting throws here, and lowercasing lets values such as "SQL" or "Memory"
            // match.
            var storageType = WebConfigurationManager.AppSettings["QueueStorage"].ToLower();
            switch(storageType)
            {

                case "memory":
                    Hangfire.GlobalConfiguration.Configuration.UseMemoryStorage();
                    Logger.Warn("Using memory storage for queued jobs. Not recommended in production. Jobs will be lost if server process restarts.");
                    break;
                case "sql":
                    Hangfire.GlobalConfiguration.Configuration.UseSqlServerStorage("QueueDb", sqlOptions);
                    Logger.Info($"Using SQL server for queued jobs, polling at {sqlPollingTime}s intervals");
                    break;
                default:
                    throw new InvalidOperationException();
            }


            // Jobs are created through the container, so their dependencies come from the same
            // registrations.
            Hangfire.GlobalConfiguration.Configuration
                .UseActivator(new SimpleInjectorJobActivator(container));

            // A single server serves both queues, for example with 8 workers on a 4-processor
            // machine.
            var backgroundJobServerOptions = new BackgroundJobServerOptions
            {
                Queues = new[] { "cleanup", "comparison" },
                WorkerCount = Environment.ProcessorCount * 2
            };

            _backgroundJobServer = new BackgroundJobServer(backgroundJobServerOptions);

            // The job runs every 15 minutes on the cleanup queue with timeToKeep stored as its
            // argument, and it is added or updated by id so that restarts do not duplicate it.
            RecurringJob.AddOrUpdate("clean-old-comparisons",
                () => CleanupComparisons(timeToKeep),
                Cron.MinuteInterval(15), queue: "cleanup");

            RegisterHealthChecks();
        }

        static void RegisterHealthChecks()
        {
            // The same redline format is passed to both the document and the PDF comparison
            // checks.
            var redlineFormat = WebConfigurationManager.AppSettings["compareServiceRedlineFormat"];
            HealthCheck.AddCheck(new AliveCheck());
            HealthCheck.AddCheck(new LicenseCheck());
            HealthCheck.AddCheck(new CompareDocsCheck(redlineFormat));
            HealthCheck.AddCheck(new ComparePdfCheck(redlineFormat));
            HealthCheck.AddCheck(new AirbrakeCheck());
        }

        static void RegisterStorage(Container container)
        {
            var compareSalt = WebConfigurationManager.AppSettings["comparisonEncryptionSalt"];
            // The value is either a local path, falling back to App_Data/cache, or
            // "Type|parameter"; for example "Ns.Store|x" loads type "Ns.Store" and passes "x" to
            // its constructor.
            var encryptionKey = WebConfigurationManager.AppSettings["comparisonStorageConnectionString"];
            if(string.IsNullOrEmpty(encryptionKey))
                encryptionKey = HostingEnvironment.MapPath("~/App_Data/cache");
            Func<IStorage> factoryFunc;
            if(encryptionKey?.Contains("|") == true)
            {
                var typeString = encryptionKey.Substring(0, encryptionKey.IndexOf("|"));
                var type = Type.GetType(typeString);
                if(type == null)
                    throw new InvalidOperationException($"The type {typeString} could not be located as a comparison storage provider type");
                var parameter = encryptionKey.Substring(encryptionKey.IndexOf("|") + 1);

                factoryFunc = () => (IStorage)Activator.CreateInstance(type, parameter);
                // The factory is called once at startup so that a bad provider fails immediately,
                // and that instance is discarded.
                if(factoryFunc() == null)
                    throw new InvalidOperationException($"Failed to create comparison storage of type {typeString}");
            }
            else
            {
                factoryFunc = () => new LocalStorage(encryptionKey);
            }

            // Registering a factory makes each resolve build a new storage, wrapped in
            // EncryptingStorage whenever a salt is set.
            if(!string.IsNullOrEmpty(compareSalt))
                //encrypt if salt is defined
                container.Register(() => new EncryptingStorage(factoryFunc(), compareSalt) as IStorage);
            else
                container.Register(factoryFunc);
        }

        protected void Application_End(object sender, EventArgs e)
        {
            _backgroundJobServer.Dispose();
        }

        /// <summary>
        /// Clean up old results
        /// </summary>
        public void CleanupComparisons(TimeSpan timeToKeep)
        {
            // Deletes stored results older than timeToKeep through the storage's cleaner.
            _container.GetInstance<IStorage>().GetCleaner().Execute(timeToKeep);
        }

        void Application_Error(Object sender, EventArgs e)
        {
            // Local requests keep the default error page.
            if(Request.IsLocal) return;

            var exc = Server.GetLastError();
            // The type check is exact, so subclasses of HttpException fall through to the generic
            // 500 branch.
            if(exc.GetType() == typeof(HttpException))
            {
                if(exc.Message.Contains("NoCatch") || exc.Message.Contains("maxUrlLength"))
                    return;

                var httpEx = exc as HttpException;
                var httpCode = httpEx.GetHttpCode();

                // A 500 whose HResult lies between 400 and 505 uses the HResult instead, so an
                // HResult of 404 gives status 404.
                if(httpCode == 500 && (httpEx.HResult >= 400) && (httpEx.HResult <= 505))
                    httpCode = httpEx.HResult;

                var message = HttpUtility.HtmlEncode(httpEx.Message);
                
                Response.Write(message);
                Response.StatusCode = httpCode;

                Server.ClearError();
                return;
            }
            Response.StatusCode = 500;
            // The message is HTML-encoded and each carriage return becomes <br>, so "a\r\nb"
            // becomes "a<br>\nb".
            Response.Write("<p>" + HttpUtility.HtmlEncode(exc.Message).Replace("\r", "<br>") + "</p>\n");
            Server.ClearError();
        }
    }
}
