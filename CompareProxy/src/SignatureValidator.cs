/*
 * Gates MVC actions on a signed query string when signature checking is on. The request's
 * Signature must equal the HMAC of originalSource, modifiedSource and Expires, and Expires must
 * still lie ahead of the current time. Otherwise a 400 or 403 result is set and the action is
 * skipped.
 */
using System;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace CompareProxy
{
    public class SignatureValidator : ActionFilterAttribute
    {
        private const long EPOCH_TICKS = 621355968000000000L;

        public override void OnActionExecuting(ActionExecutingContext actionContext)
        {
            if (SignatureHelper.RequireSignature)
            {
                var queryString = actionContext.HttpContext.Request.QueryString;
                var signature = HttpUtility.UrlDecode(queryString.Get("Signature"));
                var expires = queryString.Get("Expires");
                if ((signature == null) || (expires == null))
                {
                    actionContext.Result = new HttpStatusCodeResult((int)HttpStatusCode.BadRequest, "Missing signature.");
                    return;
                }
                var originalSource = queryString["originalSource"];
                var modifiedSource = queryString["modifiedSource"];

                // A non-numeric Expires makes Convert.ToInt64 throw instead of producing a 403
                // result.
                var intExpires = Convert.ToInt64(expires);
                var realSignature = SignatureHelper.Sign(originalSource, modifiedSource, intExpires);
                // currentTime is whole UTC seconds since the EPOCH_TICKS instant, so Expires must
                // use the same unit; a request where currentTime equals Expires is already
                // rejected.
                long currentTime = (DateTime.Now.ToUniversalTime().Ticks - EPOCH_TICKS) / TimeSpan.TicksPerSecond;
                if ((signature != realSignature) || (currentTime >= intExpires))
                {
                    actionContext.Result = new HttpStatusCodeResult((int)HttpStatusCode.Forbidden, "Bad signature");
                    return;
                }

            }
            base.OnActionExecuting(actionContext);
        }
    }
}
