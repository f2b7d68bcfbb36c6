/*
 * Wraps a Windows performance counter and caches its last reading. Reads that happen within the
 * same Environment.TickCount value return the cached number instead of sampling the counter again.
 */
using System.Diagnostics;

namespace FPSBase.Classes
{
    internal class FastPerfCounter : IPerfCounter
    {
        private readonly PerformanceCounter _perfCounter;
        private float _lastLoad;

        public FastPerfCounter(string categoryName, string counterName, string instanceName)
        {
            _perfCounter = new PerformanceCounter(categoryName, counterName, instanceName);
        }
        public FastPerfCounter(string categoryName, string counterName)
        {
            _perfCounter = new PerformanceCounter(categoryName, counterName);
        }

        private int _lastCheck;
        private readonly object _cpulock = new object();
        public float Value
        {
            get
            {
                // Double-checked test: the unlocked comparison skips the lock while the tick is
                // unchanged. The locked recheck stops two threads that both saw a new tick from
                // both sampling.
                if (_lastCheck != System.Environment.TickCount)
                    lock (_cpulock)
                        if (_lastCheck != System.Environment.TickCount)
                        {
                            _lastCheck = System.Environment.TickCount;
                            // For rate counters such as processor time, the first NextValue call
                            // returns 0.
                            _lastLoad = _perfCounter.NextValue();
                        }
                return _lastLoad;
            }
        }
    }
}
