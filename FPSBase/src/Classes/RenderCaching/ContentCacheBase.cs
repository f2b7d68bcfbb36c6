/*
 * Provides a read-through cache with negative caching. GetItem holds a reader lock for the key,
 * checks the entry's status and age, and then does one of three things: fetches the stored item,
 * rethrows a recorded failure, or builds the item through CreateOrWaitForCreation. Callers that
 * find a key already being built in this process spin on a static pending-key dictionary until it
 * clears. Failures that IsRetryableError treats as permanent are stored as negative entries.
 * Subclasses supply status, storage, negative-entry streams and the cache monitor, which is
 * fetched lazily and used for locks and usage marks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using FPSBase.Interfaces;

namespace FPSBase.Classes.RenderCaching
{
    public abstract class ContentCacheBase<T> : IContentCache<T>
    {
        /// <summary>
        /// Stored failure text that starts with this prefix is returned by GetNegativeCacheReason
        /// without the generic preamble.
        /// </summary>
        protected const string HttpErrorPrefix = "HTTP:";
        private ICacheMonitor _cacheMonitor;
        /// <summary>
        /// Holds the keys currently being built; only a key's presence matters. Because the field
        /// is static in a generic class, it is shared by every instance with the same T, but not
        /// across different T.
        /// </summary>
        private static readonly ConcurrentDictionary<string, bool> _pendingCreation = new ConcurrentDictionary<string, bool>();

        /// <summary>
        /// These are the operations each subclass supplies; the logic below calls them for status,
        /// storage, negative entries and the monitor.
        /// </summary>
        public abstract ICacheMonitor GetCacheMonitor();
        public abstract CacheStatus GetCacheStatus(string cacheKey);
        public abstract void StoreCacheItem(string cacheKey, T content);
        public abstract T FetchCacheItem(string cacheKey);
        public abstract void SetNegativeCache(string cacheKey, Exception ex);
        public abstract Stream GetNegativeCacheStream(string cacheKey);

        /// <summary>
        /// Assigned only in the constructor, and never null after construction.
        /// </summary>
        public ICacheFailureStrategy FailureStrategy { get; }

        /// <summary>
        /// Rejects a null strategy so that ThrowForNegativeCache and GetNegativeCacheText can call
        /// it without checks.
        /// </summary>
        protected ContentCacheBase(ICacheFailureStrategy cacheFailureStrategy)
        {
            if (cacheFailureStrategy == null)
            {
                throw new ArgumentNullException(nameof(cacheFailureStrategy));
            }
            FailureStrategy = cacheFailureStrategy;
        }

        /// <summary>
        /// Returns a CacheResult or throws. With cacheOnly, a missing item is still built and
        /// stored, but Result is left as default. cacheFailure decides whether a permanent creation
        /// failure is stored as a negative entry.
        /// </summary>
        public CacheResult<T> GetItem(CachePurpose purpose, string cacheKey, Func<T> createItemFromSource, bool cacheOnly = false, bool cacheFailure = true)
        {
            // The reader lock spans the status check, any creation and the fetch, and Dispose
            // releases it whether the method returns or throws.
            using (GetReaderLock(cacheKey))
            {
                var cacheStatus = GetCacheStatus(cacheKey);
                // Stale entries, negative ones included, are rebuilt before any status is
                // recorded. With the default _maxAge of TimeSpan.MaxValue no difference can exceed
                // it, so this branch fires only after SetMaxAge. For example, with a one-hour
                // maximum, an item stored 90 minutes ago is rebuilt.
                if (DateTime.UtcNow - cacheStatus.ItemDateTime > _maxAge)
                {
                    return CreateOrWaitForCreation(purpose, cacheKey, createItemFromSource, cacheOnly, cacheFailure);
                }
                PerformanceContext.Current.RecordCacheStatus(purpose, cacheStatus.Status);

                switch (cacheStatus.Status)
                {
                    case CacheStatusValues.NotCached:
                        return CreateOrWaitForCreation(purpose, cacheKey, createItemFromSource, cacheOnly, cacheFailure);
                    case CacheStatusValues.Cached:
                        MarkUsed(cacheKey);
                        if (cacheOnly)
                        {
                            // just checking the cache, don't actually return the item
                            return new CacheResult<T>(){Result = default(T), FromCache = true};
                        }
                        return new CacheResult<T>(){Result = FetchCacheItem(cacheKey), FromCache = true};
                    case CacheStatusValues.NegativeCached:
                        MarkUsed(cacheKey);
                        // Rethrows the stored failure through the failure strategy. If ThrowFor
                        // returns instead, control breaks out of the switch and the method returns
                        // null.
                        ThrowForNegativeCache(cacheKey);
                        break;
                    default:
                        // Reached only for numeric values outside the three statuses, since the
                        // alias names share those values.
                        throw new ArgumentOutOfRangeException();
                }
                return null;
            }
        }

        /// <summary>
        /// Either waits for another caller's build of the same key or builds it here, then marks
        /// the key used and fetches the item. FromCache is false on both paths, even when another
        /// caller did the build.
        /// </summary>
        private CacheResult<T> CreateOrWaitForCreation(CachePurpose purpose, string cacheKey, Func<T> createItemFromSource,
            bool cacheOnly, bool cacheFailure)
        {
            // A waiter that finds the item Cached skips creation. If the other build left the key
            // uncached or negative-cached, this caller builds it itself.
            if (!WaitForPendingCreation(cacheKey))
            {
                var stepName = DescribeStep(purpose);
                try
                {
                    // The key is marked pending before the source call, so callers reaching
                    // WaitForPendingCreation spin instead of building.
                    SetCreationPending(cacheKey);
                    PerformanceContext.Current.Start(stepName);
                    var item = createItemFromSource();
                    StoreCacheItem(cacheKey, item);
                }
                catch (Exception ex)
                {
                    // Only failures that IsRetryableError rejects are recorded, and only when
                    // cacheFailure is true. For example, a 404 WebException is stored as negative,
                    // while a Timeout is not, so the next request retries.
                    if (!IsRetryableError(ex) & cacheFailure)
                    {
                        SetNegativeCache(cacheKey, ex);
                        MarkUsed(cacheKey);
                    }
                    // Rethrows with the original stack; the finally block still runs.
                    throw;
                }
                finally
                {
                    PerformanceContext.Current.End(stepName);
                    // The key is removed on success and on failure, which releases any spinning
                    // waiters.
                    ClearCreationPending(cacheKey);
                }
            }
            MarkUsed(cacheKey);
            if (cacheOnly)
            {
                // just checking the cache, don't actually return the item
                return new CacheResult<T>(){Result = default(T), FromCache = false};
            }
            return new CacheResult<T>(){Result = FetchCacheItem(cacheKey), FromCache = false};
        }

        /// <summary>
        /// Maps a purpose to a performance step name. Aliases resolve through their shared values,
        /// so CachePurpose.View gives "Render". Purposes without a case, such as DocumentInMemory,
        /// use their enum name.
        /// </summary>
        private string DescribeStep(CachePurpose purpose)
        {
            switch (purpose)
            {
                case CachePurpose.SourceDocument:
                    return "FetchSource";
                case CachePurpose.RenderedImage:
                    return "Render";
                case CachePurpose.PageInfo:
                    return "CalcPageInfo";
                case CachePurpose.ChangeLocation:
                    return "CalcChanges";
                case CachePurpose.ConvertedDocument:
                    return "ConvertFormat";
                default:
                    return purpose.ToString();
            }
        }

        /// <summary>
        /// Returns true only if the key was pending and its status is Cached once it clears.
        /// SpinUntil has no timeout here, so it waits for as long as the build runs.
        /// </summary>
        private bool WaitForPendingCreation(string cacheKey)
        {
            if (_pendingCreation.ContainsKey(cacheKey))
            {
                SpinWait.SpinUntil(() => !_pendingCreation.ContainsKey(cacheKey));
                var pendingCacheStatus = GetCacheStatus(cacheKey);
                return pendingCacheStatus.Status == CacheStatusValues.Cached;
            }
            return false;
        }

        private void ClearCreationPending(string cacheKey)
        {
            bool ignored;
            _pendingCreation.TryRemove(cacheKey, out ignored);
        }

        private void SetCreationPending(string cacheKey)
        {
            // The stored value is irrelevant; AddOrUpdate only makes sure the key is present, even
            // if it already was.
            _pendingCreation.AddOrUpdate(cacheKey, s => true, (s, b) => true);
        }

        /// <summary>
        /// Takes the lock on the monitor's lock key for this cache key, passing 1000 as the wait
        /// timeout.
        /// </summary>
        public ILock GetReaderLock(string cacheKey)
        {
            var lockKey = CacheMonitor.LockKeyFromCacheKey(cacheKey);
            return CacheMonitor.GetReaderLock(lockKey, 1000);
        }

        /// <summary>
        /// Fetched from GetCacheMonitor on first access and kept in _cacheMonitor for later calls.
        /// </summary>
        protected ICacheMonitor CacheMonitor
        {
            get { return _cacheMonitor ?? (_cacheMonitor = GetCacheMonitor()); }
        }

        public void MarkUsed(string cacheKey)
        {
            CacheMonitor.MarkUsed(cacheKey);
        }

        /// <summary>
        /// The default of MaxValue turns off the age check in GetItem.
        /// </summary>
        protected TimeSpan _maxAge = TimeSpan.MaxValue;
        public void SetMaxAge(TimeSpan maxAge)
        {
            _maxAge = maxAge;
        }

        /// <summary>
        /// Classifies a creation failure. True leaves the key uncached so the next request retries;
        /// false lets the failure be negative-cached. For example, ProtocolError with 404 gives
        /// false, ProtocolError with 503 falls through to true, an IOException gives true, and an
        /// unrelated exception type gives false.
        /// </summary>
        protected virtual bool IsRetryableError(Exception exception)
        {
            // WebExceptions
            var we = exception as WebException;
            if (we != null)
            {
                // Connection-level statuses such as Timeout return true before any response is
                // examined.
                if (IsRetryableStatus(we.Status))
                {
                    return true;
                }
                var webResponse = we.Response as HttpWebResponse;
                if (webResponse != null)
                {
                    HttpStatusCode hsc = webResponse.StatusCode;
                    if (IsPermanentFailure(hsc))
                    {
                        // 400 Bad Request
                        // 401 Unauthorized
                        // 402 Payment Required
                        // 403 Forbidden
                        // 404 Not Found
                        // 405 Method Not Allowed
                        // 406 Not Acceptable
                        // 407 Proxy Authentication Required
                        // 409 Conflict
                        // 410 Gone
                        // 411 Length Required
                        // 412 Precondition Failed
                        // 413 Request Entity Too Large
                        // 414 Request-URI Too Long
                        // 415 Unsupported Media Type
                        // 416 Requested Range Not Satisfiable
                        // 417 Expectation Failed
                        // 426 Upgrade Required
                        // 501 Not Implemented
                        // 505 HTTP Version Not Supported
                        // all these are permanently failures, don't retry
                        return false;
                    }
                }
            }

            if (exception is WebException)
            {
                // all other web exceptions are retryable - these are actually connect or communication errors rather than source errors
                return true;
            }

            if (exception is IOException)
            {
                // not permanent
                return true;
            }

            // anything from Aspose translates to a HttpResponseException which is not always permanent
            return exception.GetType().Name.Contains("HttpResponseException");
        }

        /// <summary>
        /// True for the listed 4xx and 5xx codes. Any other code, such as 500 or 503, gives false,
        /// so IsRetryableError goes on to treat the WebException as retryable.
        /// </summary>
        private bool IsPermanentFailure(HttpStatusCode status)
        {
            switch (status)
            {
                // 400 Bad Request
                case HttpStatusCode.BadRequest:
                // 401 Unauthorized
                case HttpStatusCode.Unauthorized:
                // 402 Payment Required
                case HttpStatusCode.PaymentRequired:
                // 403 Forbidden
                case HttpStatusCode.Forbidden:
                // 404 Not Found
                case HttpStatusCode.NotFound:
                // 405 Method Not Allowed
                case HttpStatusCode.MethodNotAllowed:
                // 406 Not Acceptable
                case HttpStatusCode.NotAcceptable:
                // 407 Proxy Authentication Required
                case HttpStatusCode.ProxyAuthenticationRequired:
                // 409 Conflict
                case HttpStatusCode.Conflict:
                // 410 Gone
                case HttpStatusCode.Gone:
                // 411 Length Required
                case HttpStatusCode.LengthRequired:
                // 412 Precondition Failed
                case HttpStatusCode.PreconditionFailed:
                // 413 Request Entity Too Large
                case HttpStatusCode.RequestEntityTooLarge:
                // 414 Request-URI Too Long
                case HttpStatusCode.RequestUriTooLong:
                // 415 Unsupported Media Type
                case HttpStatusCode.UnsupportedMediaType:
                // 416 Requested Range Not Satisfiable
                case HttpStatusCode.RequestedRangeNotSatisfiable:
                // 417 Expectation Failed
                case HttpStatusCode.ExpectationFailed:
                // 426 Upgrade Required
                case HttpStatusCode.UpgradeRequired:
                // 501 Not Implemented
                case HttpStatusCode.NotImplemented:
                // 505 HTTP Version Not Supported
                case HttpStatusCode.HttpVersionNotSupported:
                    // all these are permanently failures, don't retry
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Success, ProtocolError and the two prohibited statuses return false so that an HTTP
        /// response can still be checked. Statuses outside both lists throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private bool IsRetryableStatus(WebExceptionStatus status)
        {
            switch (status)
            {
                case WebExceptionStatus.Success:
                case WebExceptionStatus.ProtocolError:
                case WebExceptionStatus.RequestProhibitedByCachePolicy:
                case WebExceptionStatus.RequestProhibitedByProxy:
                    return false;

                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.ReceiveFailure:
                case WebExceptionStatus.SendFailure:
                case WebExceptionStatus.PipelineFailure:
                case WebExceptionStatus.RequestCanceled:
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.TrustFailure:
                case WebExceptionStatus.SecureChannelFailure:
                case WebExceptionStatus.ServerProtocolViolation:
                case WebExceptionStatus.KeepAliveFailure:
                case WebExceptionStatus.Pending:
                case WebExceptionStatus.Timeout:
                case WebExceptionStatus.ProxyNameResolutionFailure:
                case WebExceptionStatus.UnknownError:
                case WebExceptionStatus.MessageLengthLimitExceeded:
                case WebExceptionStatus.CacheEntryNotFound:
                    return true;

                default:
                    throw new ArgumentOutOfRangeException("status", status, null);
            }
        }

        /// <summary>
        /// Lets subclasses serialize an exception through the failure strategy.
        /// </summary>
        protected string GetNegativeCacheText(Exception ex)
        {
            return FailureStrategy.SerializeException(ex);
        }

        /// <summary>
        /// Reads the stored reason and passes it, with the key, to the failure strategy's ThrowFor.
        /// </summary>
        public void ThrowForNegativeCache(string cacheKey)
        {
            var negativeCacheReason = GetNegativeCacheReason(cacheKey);
            FailureStrategy.ThrowFor(cacheKey, negativeCacheReason);
        }

        /// <summary>
        /// Lazy reader that disposes the stream, through the reader, once enumeration ends.
        /// </summary>
        private static IEnumerable<string> ReadLines(Stream fileStream)
        {
            using (var sr = new StreamReader(fileStream))
            {
                while (!sr.EndOfStream)
                    yield return sr.ReadLine();
            }
        }

        /// <summary>
        /// Builds the message passed to ThrowFor. Text starting with HttpErrorPrefix is returned as
        /// stored; other text gets a preamble naming the key, and an empty stream yields the
        /// preamble alone. Errors while reading, including a null stream rejected by StreamReader
        /// during enumeration, give a short fallback message. Errors from GetNegativeCacheStream
        /// itself are not caught.
        /// </summary>
        public virtual string GetNegativeCacheReason(string cacheKey)
        {
            var failStream = GetNegativeCacheStream(cacheKey);
            try
            {
                // Every line is kept, joined with CRLF, so the failure strategy reads the whole
                // stored text back.
                var reason = string.Join("\r\n", ReadLines(failStream));
                if (reason.StartsWith(HttpErrorPrefix))
                {
                    return reason;
                }
                // For example, key "doc1" with stored text "Timeout" gives the preamble line for
                // doc1, ending in CRLF, followed by "Timeout".
                return string.Format("Previous cache fetch failed because for {0}: \r\n", cacheKey) + reason;
            }
            catch (Exception)
            {
                return "Previous cache fetch failed for " + cacheKey;
            }
        }
    }
}
