/*
 * Gives derived API controllers the root URL to build links from: a non-empty X-Public-Host header
 * when one is sent, otherwise the request URI combined with the virtual path root.
 */
using System;
using System.Linq;
using System.Web.Http;

namespace CompareProxy.Controllers.API
{
	public class WithRootUrlController : ApiController
	{
        protected string GetRootUrl()
        {
			var defaultRootUrl = new Uri(Request.RequestUri, RequestContext.VirtualPathRoot);

            if (Request.Headers.TryGetValues("X-Public-Host", out var publicHostHeader))
            {
                var publicHost = publicHostHeader.FirstOrDefault();
                if (!string.IsNullOrEmpty(publicHost))
                {
                    return publicHost.TrimEnd('/');
                }
            }

            return defaultRootUrl.ToString();
        }
    }
}
