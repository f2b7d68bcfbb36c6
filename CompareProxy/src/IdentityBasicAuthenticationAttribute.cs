// Stand-in for the sign-in service behind HTTP Basic authentication: no user store can be had here, so the
// credentials of an "Authorization: Basic" header name the principal unchecked, and a request without one runs as
// "anonymous", which lets [Authorize] pass.
using System;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Filters;

namespace CompareProxy
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class IdentityBasicAuthenticationAttribute : Attribute, IAuthenticationFilter
    {
        /// <summary>
        /// This matches AttributeUsage, which allows one such filter per class or action.
        /// </summary>
        public bool AllowMultiple => false;

        public Task AuthenticateAsync(HttpAuthenticationContext context, CancellationToken cancellationToken)
        {
            var authorization = context.Request.Headers.Authorization;
            // With no Basic header the principal is "anonymous". A GenericIdentity with a
            // non-empty name reports IsAuthenticated as true, so [Authorize] lets the request
            // through.
            var userName = "anonymous";
            if (authorization != null && authorization.Scheme.Equals("Basic", StringComparison.OrdinalIgnoreCase))
            {
                string credentials;
                try
                {
                    credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Parameter ?? ""));
                }
                catch (FormatException)
                {
                    // Invalid Base64 ends the request with a 401, and no principal is set.
                    context.ErrorResult = new System.Web.Http.Results.UnauthorizedResult(new AuthenticationHeaderValue[0], context.Request);
                    return Task.FromResult(0);
                }
                var colon = credentials.IndexOf(':');
                // For example, "user:pw" gives "user". With no colon, or a colon at index 0, the
                // whole decoded text becomes the name. The part after the colon is never read.
                userName = colon > 0 ? credentials.Substring(0, colon) : credentials;
            }
            context.Principal = new GenericPrincipal(new GenericIdentity(userName, "Basic"), new string[0]);
            return Task.FromResult(0);
        }

        public Task ChallengeAsync(HttpAuthenticationChallengeContext context, CancellationToken cancellationToken)
        {
            // Every result is wrapped, but the header is added only to a 401 that has no challenge
            // yet.
            context.Result = new ChallengeResult(context.Result);
            return Task.FromResult(0);
        }

        /// <summary>
        /// Adds "WWW-Authenticate: Basic" to a 401 answer.
        /// </summary>
        private class ChallengeResult : System.Web.Http.IHttpActionResult
        {
            private readonly System.Web.Http.IHttpActionResult _inner;

            public ChallengeResult(System.Web.Http.IHttpActionResult inner)
            {
                _inner = inner;
            }

            public async Task<System.Net.Http.HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
            {
                var response = await _inner.ExecuteAsync(cancellationToken);
                if (response.StatusCode == HttpStatusCode.Unauthorized && response.Headers.WwwAuthenticate.Count == 0)
                    response.Headers.WwwAuthenticate.Add(new AuthenticationHeaderValue("Basic"));
                return response;
            }
        }
    }
}
