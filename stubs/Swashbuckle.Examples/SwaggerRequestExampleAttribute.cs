// Stand-in for Swashbuckle.Examples' request-example attribute (not served on NuGet for Web API 2): documentation only, it holds nothing.
using System;

namespace Swashbuckle.Examples
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class SwaggerRequestExampleAttribute : Attribute
    {
        public SwaggerRequestExampleAttribute(Type requestType, Type examplesProviderType)
        {
        }
    }
}
