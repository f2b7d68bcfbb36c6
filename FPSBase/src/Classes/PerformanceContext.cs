/*
 * Collects per-request timings, sizes, cache statuses and load figures, and publishes them as one
 * compact JSON string through the static PerformanceEvent when disposed. Inside a web request,
 * Current keeps one instance in HttpContext.Items, so every caller in that request shares it.
 * Outside a request, each call returns a fresh instance. The constructor samples load counters and
 * starts the "Total" stopwatch. Initialize must then supply a key, because Dispose publishes
 * nothing while the key is null or empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web;
using FPSBase.Classes.RenderCaching;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FPSBase.Classes
{
    public class PerformanceContext : IDisposable
    {
        #region static stuff
        /// <summary>
        /// Counters are created on first use and shared by all instances; Lazy in its default mode
        /// builds each one only once, even under concurrent access.
        /// </summary>
        private static readonly Lazy<IPerfCounter> _processorPercentCounter = new Lazy<IPerfCounter>(() => CreatePerfCounter("Processor", "% Processor Time", "_Total"));
        private static readonly Lazy<IPerfCounter> _CPUqueueLengthCounter = new Lazy<IPerfCounter>(() => CreatePerfCounter("System", "Processor Queue Length"));
        private static readonly Lazy<IPerfCounter> _requestQueueCounter = new Lazy<IPerfCounter>(() => CreatePerfCounter("ASP.NET", "Requests Queued"));

        /// <summary>
        /// Takes effect only if set before a counter's first use; a Lazy that already holds a value
        /// is not rebuilt.
        /// </summary>
        public static bool UseRealPerfCounters { get; set; } = true;
        private static IPerfCounter CreatePerfCounter(string categoryName, string counterName, string instanceName = null)
        {
            try
            {
                // When real counters are off, or building one throws, a DummyPerfCounter is
                // returned, and its Value stays 0.
                if (UseRealPerfCounters)
                {
                    if (string.IsNullOrEmpty(instanceName))
                    {
                        return new FastPerfCounter(categoryName, counterName);
                    }
                    return new FastPerfCounter(categoryName, counterName, instanceName);
                }
            }
            catch (Exception)
            {
                //not critical
            }
            return new DummyPerfCounter();
        }
        #endregion

        /// <summary>
        /// Starts the named step on construction and ends it on Dispose, so a using block times
        /// exactly its body.
        /// </summary>
        private class Stepper : IDisposable
        {
            private readonly PerformanceContext _performanceContext;
            private readonly string _process;

            public Stepper(PerformanceContext performanceContext, string process)
            {
                _performanceContext = performanceContext;
                _process = process;
                _performanceContext.Start(_process);
            }

            public void Dispose()
            {
                _performanceContext.End(_process);
            }
        }

        private string _extension;
        private string _action;
        private long _sourceSize;
        private long _resultSize;
        private string _key;
        private readonly Dictionary<string, Stopwatch> _stopwatches = new Dictionary<string, Stopwatch>();
        private readonly Dictionary<string, long> _timings = new Dictionary<string, long>();
        /// <summary>
        /// Holds one status per purpose, and the first one recorded wins.
        /// </summary>
        private readonly Dictionary<CachePurpose, CacheStatusValues> _cacheUsage = new Dictionary<CachePurpose, CacheStatusValues>();
        private float _CPULoad;
        private DateTime _requestTime;
        private float _CPUQueue;
        private readonly float _requestQueueLength;
        private bool _testreq;
        private int _pageNumber;
        private int _maxPageSize;

        public PerformanceContext()
        {
            // Load and CPU queue are sampled here and again in Dispose, and the two readings are
            // averaged; the request queue is sampled only here.
            _CPULoad = _processorPercentCounter.Value.Value;
            _CPUQueue = _CPUqueueLengthCounter.Value.Value;
            _requestQueueLength = _requestQueueCounter.Value.Value;
            Start("Total");
        }

        public void Initialize(string key, string extension)
        {
            _key = key;
            // Normalizes the extension, so ".DOCX" becomes "docx"; a null extension throws.
            _extension = extension.ToLower().TrimStart('.');
            _requestTime = DateTime.UtcNow;
        }

        public static PerformanceContext Current
        {
            get
            {
                HttpContext httpContext = HttpContext.Current;
                if (httpContext != null)
                {
                    if (httpContext.Items["PerformanceContext"] == null)
                    {
                        httpContext.Items["PerformanceContext"] = new PerformanceContext();
                    }
                    return httpContext.Items["PerformanceContext"] as PerformanceContext;
                }

                // Outside a request, each call gets a new instance, so a Start and End made
                // through separate Current calls never meet.
                return new PerformanceContext();
            }
        }

        public static void Reset()
        {
            HttpContext httpContext = HttpContext.Current;
            if (httpContext != null && httpContext.Items.Contains("PerformanceContext"))
            {
                httpContext.Items.Remove("PerformanceContext");
            }
        }

        public static event EventHandler<PerformanceEventArgs> PerformanceEvent;

        public void Start(string process)
        {
            // Starting a name that is already running replaces its stopwatch, and the earlier
            // start is lost.
            _stopwatches[process] = Stopwatch.StartNew();
        }

        public void End(string process)
        {
            // An End with no running stopwatch of that name is ignored, so a second End for the
            // same step changes nothing.
            if (_stopwatches.ContainsKey(process))
            {
                Stopwatch watch = _stopwatches[process];
                watch.Stop();
                _stopwatches.Remove(process);
                _timings[process] = watch.ElapsedMilliseconds;
            }
        }

        public void SetAction(string action)
        {
            _action = action;
        }

        public void RecordCacheStatus(CachePurpose purpose, CacheStatusValues status)
        {
            // Later statuses for a purpose already recorded are dropped.
            if (_cacheUsage.ContainsKey(purpose))
            {
                return;
            }
            _cacheUsage[purpose] = status;
        }

        public void Dispose()
        {
            if (string.IsNullOrEmpty(_key))
            {
                // Without a key nothing is published, and steps still running are left unstopped.
                return;
            }

            //make sure any hung steps get ended!
            foreach (string process in _stopwatches.Keys.ToList())
            {
                // End removes each key, which is why the loop walks a ToList copy rather than the
                // live collection; this is also where "Total" is recorded.
                End(process);
            }

            // Averages the start and end readings, so a load of 30 at construction and 50 now
            // records 40.
            _CPULoad = (_CPULoad + _processorPercentCounter.Value.Value) / 2.0f;
            _CPUQueue = (_CPUQueue + _CPUqueueLengthCounter.Value.Value) / 2.0f;

            if (_key.StartsWith("file/") && _key.Contains("/testdocs/"))
            {
                _testreq = true;
                // Keeps the last two path segments: "file/a/testdocs/b/c.docx" becomes "b/c.docx".
                _key = string.Join("/", _key.Split('/').Reverse().Take(2).Reverse());
            }

            string json = ToJson();

            // Handlers run synchronously on the disposing thread; with no subscriber, the JSON is
            // built and discarded.
            PerformanceEvent?.Invoke(this, new PerformanceEventArgs(json));
        }

        private string ToJson()
        {
            var response = new JObject();
            response["timestamp"] = _requestTime;
            response["test"] = _testreq;
            response["action"] = _action;
            response["extension"] = _extension;
            response["key"] = _key;
            foreach (KeyValuePair<string, long> pair in _timings)
            {
                // Each finished step becomes a "<name>_time" field in milliseconds, such as
                // "Total_time".
                response[$"{pair.Key}_time"] = pair.Value;
            }
            foreach (KeyValuePair<CachePurpose, CacheStatusValues> pair in _cacheUsage)
            {
                // Each purpose becomes a "<purpose>_cached" field holding the status name.
                response[$"{pair.Key}_cached"] = pair.Value.ToString();
            }
            response["source_size"] = _sourceSize;
            response["result_size"] = _resultSize;
            response["cpu_load"] = _CPULoad;
            response["cpu_queue"] = _CPUQueue;
            response["req_queue"] = _requestQueueLength;
            // Page fields are written only for a positive page number.
            if (_pageNumber > 0)
            {
                response["page_number"] = _pageNumber;
                response["page_size"] = _maxPageSize;
            }
            return response.ToString(Formatting.None);
        }

        public void RecordSourceSize(long length)
        {
            _sourceSize= length;
        }

        public void RecordResultSize(long? contentLength)
        {
            // An unknown content length is recorded as 0.
            _resultSize = contentLength ?? 0;
        }

        public IDisposable Step(string process)
        {
            return new Stepper(this, process);
        }

        public void SetPageParams(int pageNumber, int maxSize)
        {
            _pageNumber = pageNumber;
            _maxPageSize = maxSize;
        }
    }


    /// <summary>
    /// Value has no setter, so it always reads 0.
    /// </summary>
    public class DummyPerfCounter : IPerfCounter
    {
        public float Value { get; }
    }
    public class PerformanceEventArgs : EventArgs
    {
        public string Json { get; set; }

        public PerformanceEventArgs(string json)
        {
            Json = json;
        }
    }
}
