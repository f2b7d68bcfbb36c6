using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;

namespace Taldetix.Document.Services.Compare
{
    /// <summary>
    /// Handles a queued comparison request (the class named by the CompareQEventHandlerAssembly/Class settings).
    /// </summary>
    public interface ICompareQEventHandler
    {
        void HandleEvent(Dictionary<string, string> queueParams);
    }

    public partial class Comparer
    {
        /// <summary>
        /// Hands the queued request to the configured handler. One-way: failures are logged, never thrown.
        /// </summary>
        private void ExecuteQueuedRaw(Dictionary<string, string> dicQueueParams, string assemblyKey, string classKey)
        {
            try
            {
                var assemblyName = ConfigurationManager.AppSettings[assemblyKey];
                var className = ConfigurationManager.AppSettings[classKey];
                if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(className))
                {
                    Log.ErrorFormat("ExecuteQueued: no handler configured ({0}, {1})", assemblyKey, classKey);
                    return;
                }
                var handler = (ICompareQEventHandler)Activator.CreateInstance(Assembly.Load(assemblyName).GetType(className, true));
                handler.HandleEvent(dicQueueParams);
            }
            catch (Exception ex)
            {
                Log.Error("ExecuteQueued Exception", ex);
            }
        }
    }
}
