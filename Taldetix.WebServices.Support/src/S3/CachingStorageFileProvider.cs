/*
 * Base class for storage-backed content providers. Subclasses supply FetchItem, the file metadata
 * and URI access. GetContent wraps FetchItem in retries on WebException, while GetContentDirect
 * makes a single attempt. Dispose hands off to the subclass's Dispose(bool).
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using SharpBrake;

namespace Taldetix.WebServices.Support.S3
{
    public abstract class CachingStorageFileProvider
    {
        const int max_retries = 5;

        public Stream GetContent()
        {
            // Counts down from 5 to 0, which allows up to six attempts in total before the last
            // WebException is rethrown.
            for (var tries = max_retries; tries >= 0; tries--)
            {
                try
                {
                    return FetchItem();
                }
                catch (WebException ex)
                {
                    try
                    {
                        //read the response stream to dispose it properly - this avoids leaks
                        var sr = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8);
                        sr.ReadToEnd();
                    }
                    catch (Exception) {}

                   // Only the first failure is reported, and it runs on a background task so the
                   // next attempt is not held up by the report.
                   if (tries == max_retries)
                   {

                       var task = new Task(() =>
                       {
                           ex.SendToAirbrake();
                       });
                       task.Start();
                   }

                    if (tries > 0)
                    {
                        continue;
                    }
                    // After the final attempt the original exception is rethrown with its stack
                    // trace intact.
                    throw;
                }
            }

            throw new InvalidOperationException("Should (honestly) never get here, but the compiler can't figure that out...");
        }

        protected abstract Stream FetchItem();

        public string Extension { get; protected set; }
        public string CacheKey { get; protected set; }
        public string ShortFilename { get; protected set; }

        /// <summary>
        /// Makes one attempt with no retries, so a WebException reaches the caller directly.
        /// </summary>
        public Stream GetContentDirect()
        {
            return FetchItem();
        }

        public abstract bool CanProvideUri { get; }
        public abstract string GetUri();
        public void Dispose()
        {
            Dispose(true);
       }

        protected abstract void Dispose(bool disposing);
    }
}
