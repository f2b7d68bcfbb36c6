/*
 * Builds FileProcessor instances that convert the stored redline for a document id. Every
 * processor from one factory shares a SimpleCache over the factory's storage, which records
 * failures through CacheFailureStrategy. The processors also share logging-based exception
 * reporting, the system temp path and one Settings object. FpsEnvironment provides the temp path
 * and never treats a path as a test path.
 */
using System.IO;
using FPSBase.Classes;
using FPSBase.Classes.Conversion;
using FPSBase.Interfaces;
using Taldetix.FPSCore.Classes;
using Taldetix.FPSCore.Classes.Conversion;
using Taldetix.FPSCore.Classes.StorageProviders;

namespace CompareProxy.FPSSupport
{
    public class FileProcessorFactory
    {
        private readonly IStreamContentCache _cache;
        private readonly IStorage _storage;

        public ISettings Settings { get; } = new Settings();

        private readonly IExceptionReporting _exceptionReporting = new ExceptionReporting();
        private readonly IEnvironment _environment = new FpsEnvironment();

        public FileProcessorFactory(IStorage storage)
        {
            _storage = storage;
            // The cache wraps the same storage the source is read from, so cached results and the
            // source share one store.
            _cache = new SimpleCache(storage, new CacheFailureStrategy());
        }

        public FileProcessor Create(string id, string outputExtension, string pageRange = null)
        {
            var renderSourceRequest = new RenderSourceRequest(
                CreateStorageFileProvider(id, pageRange));

            // Settings is shared, so changing it through the property affects every later
            // processor from this factory.
            return new FileProcessor(renderSourceRequest, outputExtension, _cache, _exceptionReporting, _environment, Settings);
        }

        private IStorageFileProvider CreateStorageFileProvider(string id, string pageRange)
        {
            // The source is always the document's stored Redline.docx for the given id.
            return new CompareProxyRedlineStorageProvider(_storage, id);
        }
    }
    
    internal class FpsEnvironment : IEnvironment
    {
        public string GetTempPath()
        {
            return Path.GetTempPath();
        }

        public bool IsTestPath(string path)
        {
            return false;
        }
    }
}
