/*
 * Logs reported exceptions as errors through Common.Logging. It also builds the exception Web API
 * uses to answer with 403 Forbidden, whose reason phrase defaults to "Document is password
 * protected" when no message is given.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using Common.Logging;
using FPSBase.Interfaces;

namespace CompareProxy.FPSSupport
{
    internal class ExceptionReporting : IExceptionReporting, IReportForbiddenException
    {
        public Exception CreateForbiddenHttpResponseException(string message = null)
        {
            var response = new HttpResponseMessage(HttpStatusCode.Forbidden)
                               {
                                   ReasonPhrase = message ?? "Document is password protected"
                               };
            // Wrapping the response in HttpResponseException makes Web API send this 403 as is,
            // rather than a 500 for an unhandled error.
            return new HttpResponseException(response);
        }

        public void Report(Exception e)
        {
            // The logger is looked up on each call, under the ExceptionReporting type's name.
            LogManager.GetLogger<ExceptionReporting>().Error(e);
        }

        public void Report(Exception e, Dictionary<string, string> parameters)
        {
            var sb = new StringBuilder();
            foreach (var param in parameters)
            {
                sb.Append(string.Format("{0}={1}", param.Key, param.Value));
            }
            LogManager.GetLogger<ExceptionReporting>().Error(e);
        }

        public Exception HandleThumbnailException(Exception exception)
        {
            throw new NotImplementedException();
        }

        public Exception CreateNoThumbnailContentException()
        {
            throw new NotImplementedException();
        }
    }
}
