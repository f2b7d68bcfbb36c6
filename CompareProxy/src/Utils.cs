using System.Web.Configuration;
using System;

namespace CompareProxy
{
    /// <summary>
    /// Global utilities
    /// </summary>
    class Utils
    {
        /// <summary>Returns the chunked API url, derived from the configured compare service url</summary>
        /// <returns></returns>
        public static string GetChunkedEndpoint()
        {
            var compareserviceurl = WebConfigurationManager.AppSettings["compareServiceUrl"];
            // A missing setting gives an empty string. A value ending in Compare5, in any case,
            // comes back lowercased with compare5 replaced by chunked. Any other value is returned
            // unchanged.
            if (String.IsNullOrEmpty(compareserviceurl)) return "";
            //Config should be eg "http://localhost:44771/Compare5" so we need to replace the last word with "/chunked"
            if (compareserviceurl.ToLower().EndsWith("compare5")) compareserviceurl = compareserviceurl.ToLower().Replace("compare5", "chunked");
            return compareserviceurl;
        }

        public static string GetEndpointName()
        {
            return "CompareWebServiceChunked";
        }
    }
    
}
