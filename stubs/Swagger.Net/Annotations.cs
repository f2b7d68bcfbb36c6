// Stand-in for Swagger.Net's response annotations (Swagger.Net is not served on NuGet): documentation attributes that hold nothing, since no Swagger document is generated here.
using System;
using System.Net;

namespace Swagger.Net.Annotations
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class SwaggerResponseAttribute : Attribute
    {
        public SwaggerResponseAttribute(HttpStatusCode statusCode, string description)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class SwaggerResponseContentTypeAttribute : Attribute
    {
        public SwaggerResponseContentTypeAttribute(string responseType)
        {
        }

        public bool Exclusive { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class SwaggerResponseRemoveDefaultsAttribute : Attribute
    {
    }
}
