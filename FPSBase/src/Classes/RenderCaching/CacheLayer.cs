/*
 * Loads document objects for conversion and rendering, reusing them from the in-memory cache when
 * allowed. GetRenderingObject looks in the cache under a key made of the request cache key and the
 * type's GUID. On a miss it calls CreateRenderingObject, which takes a system-wide named mutex for
 * that key, checks the cache again, and builds T from the content stream under a time limit. Load
 * failures other than password protection are remembered per cache key in _badFilesDict, so later
 * requests fail fast until ClearBadFiles empties it; password failures become a forbidden response
 * instead.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.Threading;
using Aspose.Cells;
using Aspose.Words;
using FPSBase.Classes.BackgroundRendering;
using FPSBase.Classes.Conversion;
using FPSBase.Interfaces;
using Exception = System.Exception;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace FPSBase.Classes.RenderCaching
{
    public static class CacheLayer
    {
        /// <summary>
        /// When the cache has been cleared, this should be called to make it try to load them again. Only needed if you are operating without recycling the appdomain when you clear the cache
        /// </summary>
        public static void ClearBadFiles()
        {
            _badFilesDict.Clear();
        }

        /// <summary>
        /// Keyed on cache key, value doesn't matter
        /// </summary>
        private static readonly ConcurrentDictionary<string, bool> _badFilesDict = new ConcurrentDictionary<string, bool>();


        public static Lease<T> GetRenderingObject<T>(RenderSourceRequest request, IReportForbiddenException exceptionReporting, ISettings settings, params object[] extraConstructorParams) where T : class
        {
            var useRuntimeCache = CacheUtils.UseCache(settings, CachePurpose.DocumentInMemory);
            if (request.NoMemoryCache)
            {
                useRuntimeCache = false;
            }

            T theObject = null;
            // Example: cache key docs\a.docx and a document type give docs\a.docx; followed by
            // that type's GUID, so one file can hold separate entries for different object types.
            var memoryCacheKey = request.CacheKey + ";" + typeof(T).GUID;
            if (useRuntimeCache)
            {
                if (RuntimeCacheLayer.Exists(memoryCacheKey))
                {
                    PerformanceContext.Current.RecordCacheStatus(CachePurpose.DocumentInMemory, CacheStatusValues.Cached);
                    // The entry can expire between Exists and Get; a null here falls through to
                    // the load path below.
                    theObject = RuntimeCacheLayer.Get<T>(memoryCacheKey);
                }
            }

            if (theObject == null)
            {
                PerformanceContext.Current.RecordCacheStatus(CachePurpose.DocumentInMemory, CacheStatusValues.NotCached);
                using (PerformanceContext.Current.Step("Load"))
                {
                    if (_badFilesDict.ContainsKey(request.CacheKey))
                    {
                        throw new OperationPreviouslyFailedException("Item previously failed to load for conversion/rendering : " + request.CacheKey);
                    }
                    Stopwatch sw = new Stopwatch();
                    sw.Start();
                    bool wasBackground = request.Background;
                    // Background requests skip this so they do not cancel sibling jobs queued for
                    // the same document.
                    if (!wasBackground && !settings.DisableBackground)
                    {
                        // if this is a foreground request, stop all background processing for this thing so we get a bit snappier
                        BackgroundRenderingController.Instance.CancelItems(request.CacheKey);
                    }
                    try
                    {
                        theObject = CreateRenderingObject<T>(request.FileProvider, settings, useRuntimeCache, memoryCacheKey, extraConstructorParams);
                    }
                    catch (OutOfMemoryException)
                    {
                        // One retry only: drop 20 percent of cached entries and force a
                        // collection; a second OutOfMemoryException propagates to the caller.
                        RuntimeCacheLayer.Trim();
                        GC.Collect();
                        theObject = CreateRenderingObject<T>(request.FileProvider, settings, useRuntimeCache, memoryCacheKey, extraConstructorParams);
                    }
                    catch (RenderLoadException e)
                    {
                        // Password-protected files are reported as forbidden and not marked bad,
                        // so a later attempt is still made.
                        if (IsLockedException(e.InnerException))
                        {
                            throw exceptionReporting.CreateForbiddenHttpResponseException(null);
                        }
                        // Any other load failure marks the key bad; this caller gets the original
                        // exception, later ones get OperationPreviouslyFailedException.
                        _badFilesDict.AddOrUpdate(request.CacheKey, true, (s, b) => true);
                        throw;
                    }
                    sw.Stop();
                    // Load time is traced only on success; failures leave the block through the
                    // throws above.
                    Trace.WriteLine("Loaded in " + sw.ElapsedMilliseconds + "ms");
                }
            }
            return new Lease<T>(memoryCacheKey, theObject);
        }

        private static bool IsLockedException(Exception eInnerException)
        {
            // Recognises each document library's password exception, plus any exception whose type
            // is named InvalidPasswordException whatever its namespace.
            if (eInnerException == null) return false;
            return IsWordIncorrectPasswordException(eInnerException)
                || IsExcelPasswordException(eInnerException)
                || IsPPTInvalidPasswordException(eInnerException)
                || eInnerException?.GetType().Name == "InvalidPasswordException";
        }

        /// <summary>
        /// Each check sits in its own Impl method so that an error raised while resolving the
        /// library type happens at that call and is caught here, giving false.
        /// </summary>
        private static bool IsPPTInvalidPasswordException(Exception e)
        {
            try
            {
                return IsPPTInvalidPasswordExceptionImpl(e);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool IsPPTInvalidPasswordExceptionImpl(Exception e)
        {
            return e is Aspose.Slides.InvalidPasswordException;
        }

        private static bool IsExcelPasswordException(Exception e)
        {
            try
            {
                return IsExcelPasswordExceptionImpl(e);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool IsExcelPasswordExceptionImpl(Exception e)
        {
            // No dedicated type is checked for Excel, so the lowercase word password in the
            // message decides the match.
            return e is CellsException && e.Message.Contains("password");
        }

        private static bool IsWordIncorrectPasswordException(Exception e)
        {
            try
            {
                return IsWordIncorrectPasswordExceptionImpl(e);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool IsWordIncorrectPasswordExceptionImpl(Exception exception)
        {
            return exception is IncorrectPasswordException;
        }

        private static T CreateRenderingObject<T>(IStorageFileProvider provider, ISettings settings, bool useCache, string memoryCacheKey, object[] extraConstructorParams) where T : class
        {
            var mutexName = memoryCacheKey;
            // A named mutex is system-wide, so threads and other processes loading the same key
            // wait for each other; its name is the key passed through MD5Hash.
            using (var mutex = new Mutex(false, mutexName.MD5Hash()))
            {
                mutex.WaitOne();
                try
                {
                    // Checking again after acquiring the mutex lets a caller that waited reuse the
                    // object the previous holder just cached.
                    T value = useCache ? RuntimeCacheLayer.Get<T>(memoryCacheKey) : null;

                    if (value == null)
                    {
                        // The provider is disposed once loading ends, whether or not it succeeded.
                        using (provider)
                        {
                            using (var stream = provider.GetContent())
                            {
                                try
                                {
                                    // The stream is the first constructor argument, followed by
                                    // any extras, so T needs a constructor with that parameter
                                    // list.
                                    object[] ctorParams = new[] { stream }.Concat(extraConstructorParams).ToArray();
                                    value = TimeLimitJob.ExecuteWithTimeLimit(settings.AsposeLoadTimeLimit, () => (T)Activator.CreateInstance(typeof(T) , ctorParams));
                                    if (useCache)
                                    {
                                        RuntimeCacheLayer.Add(value, memoryCacheKey);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Unwraps reflection and remoting wrappers; a constructor
                                    // throwing OutOfMemoryException arrives as
                                    // TargetInvocationException and is rethrown bare so
                                    // GetRenderingObject can retry.
                                    while((e?.InnerException != null && e is RemotingException) ||
                                        e is TargetInvocationException)
                                    {
                                        e = e.InnerException;
                                    }
                                    if (e is OutOfMemoryException)
                                    {
                                        throw e;
                                    }
                                    throw new RenderLoadException("Failed to load document for rendering : " + provider.CacheKey, e);
                                }
                            }
                        }
                    }
                    return value;
                }
                finally
                {
                    // Released in finally so a failed load does not leave other waiters blocked.
                    mutex.ReleaseMutex();
                }
            }
        }
    }

    /// <summary>
    /// Wraps any load failure other than out-of-memory with the provider's cache key; the protected
    /// constructor supports serialization as for other serializable exceptions.
    /// </summary>
    [Serializable]
    public class RenderLoadException : Exception
    {
        public RenderLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected RenderLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
