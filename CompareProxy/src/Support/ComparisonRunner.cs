/*
 * Runs one comparison against the compare engine and turns engine failures into HTTP errors.
 * DoComparison reads both input streams into byte arrays and packs them with the options and
 * document info into ExecuteParams. It then gets a comparer from ComparerFactory, based on the
 * web.config app settings and whether either input starts with the PDF signature, and calls
 * ExecuteEx. Every failure is logged with log4net. A few recognized WCF failures are rethrown as
 * HttpResponseException with a matching status; the rest are rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.ServiceModel;
using System.Web;
using System.Web.Configuration;
using System.Web.Http;
using log4net;
using Taldetix.Document.Services.Compare;

namespace CompareProxy.Support
{
    public class ComparisonRunner
    {
        /**
         * Do the Comparison
         */
        public CompareResults DoComparison(Stream strOrig, Stream strMod, string renderingOptions, DocumentInfo originalDocumentInfo,
            DocumentInfo modifiedDocumentInfo, ResponseFormat resultFormat)
        {
            try
            {
                byte[] origb = ReadStream(strOrig);
                byte[] modb = ReadStream(strMod);
                // The cast to ResponseOptions keeps the numeric value of resultFormat, so the two
                // enums must line up value for value.
                var execParams = new ExecuteParams
                {
                    Original = origb,
                    Modified = modb,
                    ResponseOption = (ResponseOptions)resultFormat,
                    CompareOptions = renderingOptions,
                    OriginalDocumentInfo = originalDocumentInfo,
                    ModifiedDocumentInfo = modifiedDocumentInfo
                };
                // The PDF check runs on the byte arrays already read, so stream positions no
                // longer matter at this point.
                var comparer = ComparerFactory.CreateComparer(WebConfigurationManager.AppSettings, IsEitherFilePdf(origb, modb));
                return comparer.ExecuteEx(execParams);
            }
            catch (EndpointNotFoundException e)
            {
                LogManager.GetLogger(GetType()).Error("Backend could not be contacted", e);
                // An unreachable endpoint becomes 504 Gateway Timeout, with a reason phrase
                // pointing at the engine's URL or binding configuration.
                throw new HttpResponseException(new HttpResponseMessage(HttpStatusCode.GatewayTimeout)
                {
                    ReasonPhrase =
                        "The Compare Service Engine is not running or its URL or Binding are incorrectly configured in the API."
                });
            }
            catch (FaultException<ExceptionDetail> ex)
            {
                // A fault whose detail type name contains ServerTooBusyException becomes 503;
                // other detailed faults are logged and rethrown. This clause has to precede the
                // plain FaultException clause, which is its base type.
                if (ex.Detail.Type.Contains("ServerTooBusyException"))
                {
                    LogManager.GetLogger(GetType()).Error("Backend too busy", ex);
                    throw new HttpResponseException(HttpStatusCode.ServiceUnavailable);
                }

                LogManager.GetLogger(GetType()).Error("DoComparison Failed with FaultException", ex);
                throw;
            }
            catch (FaultException e)
            {
                // If any code returned by Codes() equals DeserializationFailed, the caller gets
                // 413 Request Entity Too Large.
                if (e.Codes().Any(x => x == "DeserializationFailed"))
                {
                    LogManager.GetLogger(GetType()).Error("Request serialization problem - probably request is too large or response is too large", e);
                    throw new HttpResponseException(HttpStatusCode.RequestEntityTooLarge);
                }

                LogManager.GetLogger(GetType()).Error("WCF Fault error", e);
                throw;
            }
            catch (ProtocolException e)
            {
                // Maps to 413 only when the inner exception is a WebException whose HTTP response
                // has status 413. The null-conditional chain sends a missing inner exception or
                // response to the generic rethrow.
                if ((e.InnerException as WebException)?.Response as HttpWebResponse is HttpWebResponse webResponse && webResponse.StatusCode == HttpStatusCode.RequestEntityTooLarge)
                {
                    LogManager.GetLogger(GetType()).Error("Request rejected as too large by the Compare Service Engine", e);
                    throw new HttpResponseException(HttpStatusCode.RequestEntityTooLarge);
                }

                LogManager.GetLogger(GetType()).Error("WCF Protocol error", e);
                throw;
            }
            catch (Exception ex)
            {
                // Checks every exception yielded by All() for ServerTooBusyException and maps a
                // match to 503. HttpResponseExceptions thrown by the clauses above never reach
                // here, because sibling catch clauses do not catch each other's throws.
                if (ex.All().Any(x => x is ServerTooBusyException))
                {
                    LogManager.GetLogger(GetType()).Error("Backend too busy", ex);
                    throw new HttpResponseException(HttpStatusCode.ServiceUnavailable);
                }

                LogManager.GetLogger(GetType()).Error("DoComparison Failed", ex);
                throw;
            }
        }

        /// <summary>
        /// The four ASCII bytes of "%PDF" that begin a PDF file.
        /// </summary>
        private static readonly byte[] pdfPrefix = System.Text.Encoding.ASCII.GetBytes("%PDF");

        private static bool IsEitherFilePdf(IEnumerable<byte> originalData, IEnumerable<byte> modifiedData)
        {
            // On an array shorter than four bytes, Take(4) yields fewer bytes and SequenceEqual is
            // false, so empty or tiny inputs count as non-PDF. One PDF side is enough.
            return originalData.Take(4).SequenceEqual(pdfPrefix) || modifiedData.Take(4).SequenceEqual(pdfPrefix);
        }

        protected byte[] ReadStream(Stream src)
        {
            // A MemoryStream is copied whole by ToArray regardless of its Position. Other seekable
            // streams are rewound to 0 so earlier reads lose nothing; non-seekable streams are
            // read from wherever they currently stand.
            if (src is MemoryStream ms) return ms.ToArray();
            if (src.CanSeek)
            {
                src.Position = 0;
            }

            // Copied in 4096-byte chunks until Read returns 0, so a Read that returns fewer bytes
            // than asked loses nothing.
            using (var dest = new MemoryStream())
            {
                var buffer = new byte[4096];
                int read;
                while ((read = src.Read(buffer, 0, buffer.Length)) > 0)
                {
                    dest.Write(buffer, 0, read);
                }

                return dest.ToArray();
            }
        }
    }
}
