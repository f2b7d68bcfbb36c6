/*
 * Configures Web API at startup: adds a logging message handler and global exception-logging and
 * basic authentication filters, registers routes, and removes the XML formatter.
 */
using System.Web.Http;
using CompareProxy.Support;

namespace CompareProxy
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            // Web API configuration and services
            config.MessageHandlers.Add(new LogHandler());
            config.Filters.Add(new LoggingExceptionFilter());

            // Web API routes
            config.Routes.MapHttpRoute(
                name: "ComparisonApi",
                routeTemplate: "api/Comparison/{id}",
                defaults: new { action = "Get", controller = "Comparison" }
            );

            // Routes are tried in registration order, so the fixed Comparison, Compare and
            // UICompare prefixes come before the generic controller templates that would also
            // match them.
            config.Routes.MapHttpRoute(
                name: "CompareApi",
                routeTemplate: "api/Compare/{action}",
                defaults: new { action = "", controller = "Compare" }
            );
            config.Routes.MapHttpRoute(
                name: "UiCompareApi",
                routeTemplate: "api/UICompare/{action}",
                defaults: new { action = "", controller = "UICompare" }
            );

            // A two-segment path such as api/Foo/Bar reaches this template, with the second
            // segment taken as the action name, before the id-based templates below are tried.
            config.Routes.MapHttpRoute(name: "UtilityApi",
                routeTemplate: "api/{controller}/{action}");

            config.Routes.MapHttpRoute(
                name: "ComparisonActionApi",
                routeTemplate: "api/{controller}/{id}/{action}",
                defaults:new {action = "Get"}
                );

            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
                );

            //To disable xml output, comment this line
            config.Formatters.Remove(config.Formatters.XmlFormatter);

            // This filter is added last but is still global, so it applies to every Web API action
            // along with the filters above.
            config.Filters.Add(new IdentityBasicAuthenticationAttribute());
        }
    }
}
