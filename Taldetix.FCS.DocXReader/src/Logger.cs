using System;
using System.Diagnostics;

namespace Taldetix.Interop.Logging
{
    /// <summary>
    /// Writes the reader's failures (with their inner exceptions) to the trace listeners.
    /// </summary>
    internal static class Logger
    {
        public static void LogError(Exception e)
        {
            Trace.TraceError(e.ToString());
        }
    }
}
