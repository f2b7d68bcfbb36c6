/*
 * Base class for providers that fetch source content and route it through a stream content cache.
 * GetContent asks the cache for the item under CacheKey and hands it FetchItem as the loader, or
 * it uses a DummyCache when the settings turn source caching off. Web failures are retried, the
 * first one is reported in the background, and the fetched length is recorded for the current
 * request. Subclasses set Extension, CacheKey and ShortFilename in their constructors and supply
 * FetchItem, GetUri and Dispose(bool).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using FPSBase.Classes;
using FPSBase.Classes.RenderCaching;
using FPSBase.Interfaces;
using Taldetix.FPSCore.Classes.RenderCaching;

namespace Taldetix.FPSCore.Classes.StorageProviders
{
    public abstract class CachingStorageFileProvider : IStorageFileProvider, IDisposable
    {
        private readonly IStreamContentCache _cacheInstance;
        private readonly IExceptionReporting _exceptionReporting;
        protected readonly ISettings _settings;
        /// <summary>
        /// retriesLeft counts from 5 down to 0, so GetContent makes up to six attempts.
        /// </summary>
        private const int max_retries = 5;

        protected abstract Stream FetchItem();

        public abstract bool CanProvideUri { get; }

        public abstract string GetUri();

        protected abstract void Dispose(bool disposing);

        public CachingStorageFileProvider(IStreamContentCache cacheInstance, IExceptionReporting exceptionReporting, ISettings settings)
        {
            _cacheInstance = cacheInstance;
            _exceptionReporting = exceptionReporting;
            _settings = settings;
        }

        public Stream GetContent()
        {
            IStreamContentCache cache = CacheUtils.UseCache(_settings, CachePurpose.Source)
                ? _cacheInstance
                : new DummyCache();

            for (int retriesLeft = max_retries; retriesLeft >= 0; retriesLeft--)
            {
                try
                {
                    // Blocks on the cache's task until the stream is available.
                    Stream content = cache.GetItem(CachePurpose.Source, CacheKey, new Func<Stream>(FetchItem), false, true).Result;
                    PerformanceContext.Current.RecordSourceSize(content.Length);
                    return content;
                }
                catch (WebException ex)
                {
                    // Reads the error response body for the report. Any failure while doing so is
                    // swallowed and leaves the message empty.
                    string message = "";
                    try
                    {
                        message = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                    }
                    catch (Exception)
                    {
                    }

                    // The request's HttpContext is captured here and set again inside the task, so
                    // the reporter sees it on the worker thread.
                    HttpContext context = HttpContext.Current;
                    // Only the first failure is reported, so one failing fetch yields one report
                    // rather than six.
                    if (retriesLeft == max_retries)
                    {
                        new Task(() =>
                        {
                            HttpContext.Current = context;
                            _exceptionReporting.Report(ex, new Dictionary<string, string>
                            {
                                { "HTTPResponse", message },
                                { "Status", ex.Status.ToString() }
                            });
                        }).Start();
                    }

                    // On the last attempt retriesLeft is 0, and the original exception is
                    // rethrown.
                    if (retriesLeft > 0)
                    {
                        continue;
                    }
                    throw;
                }
            }
            // Every pass through the loop either returns or throws, so this line can only be
            // reached in form.
            throw new InvalidOperationException("Should (honestly) never get here, but the compiler can't figure that out...");
        }

        public string Extension { get; protected set; }

        public string CacheKey { get; protected set; }

        public string ShortFilename { get; protected set; }

        /// <summary>
        /// Bypasses the cache and loads the source afresh.
        /// </summary>
        public Stream GetContentDirect()
        {
            return FetchItem();
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
