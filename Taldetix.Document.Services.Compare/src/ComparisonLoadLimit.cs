using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading;

namespace Taldetix.Document.Services.Compare
{
    /// <summary>
    /// Holds one of the comparison slots (appSettings MaxConcurrentComparisons, default one per processor) until
    /// disposed; when all are taken the comparison is refused with ServerTooBusyException.
    /// </summary>
    public class ComparisonLoadLimit : IDisposable
    {
        private static readonly SemaphoreSlim Slots = new SemaphoreSlim(GetLimit());
        private bool _held;

        private static int GetLimit()
        {
            return int.TryParse(ConfigurationManager.AppSettings["MaxConcurrentComparisons"], out var limit) && limit > 0 ? limit : Environment.ProcessorCount;
        }

        public ComparisonLoadLimit()
        {
            if (!Slots.Wait(0))
                throw new ServerTooBusyException("All comparison slots are in use.");
            _held = true;
        }

        public void Dispose()
        {
            if (_held)
                Slots.Release();
            _held = false;
        }
    }
}
