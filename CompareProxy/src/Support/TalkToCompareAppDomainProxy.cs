/*
 * Adapts an ICrossAppDomainComparer to the IComparer and IComparerInfo interfaces. Most calls pass
 * straight through. The two execute calls first rewrite the options with
 * CompareProxyUtils.FixRenderingOptions, pass the response option as an int, and wrap the returned
 * tuple as CompareResults. The wrapped comparer is held for the proxy's lifetime and is not
 * disposed by it.
 */
using System;
using Taldetix.Document.Services.Compare;
using static Taldetix.Document.Services.Compare.Comparer;

namespace CompareProxy.Support
{
    class TalkToCompareAppDomainProxy : IComparer, IComparerInfo
    {
        private readonly ICrossAppDomainComparer _impl;

        public TalkToCompareAppDomainProxy(ICrossAppDomainComparer impl)
        {
            _impl = impl;
        }

        public bool Authenticate(string sRealm, string sUser, string sPassword)
        {
            return _impl.Authenticate(sRealm, sUser, sPassword);
        }

        public string GetVersion()
        {
            return _impl.GetVersion();
        }

        public string GetCompositorVersion()
        {
            return _impl.GetCompositorVersion();
        }

        public string GetOptionsSet()
        {
            return _impl.GetOptionsSet();
        }

        public bool SetOptionsSet(string sOptionsSet)
        {
            return _impl.SetOptionsSet(sOptionsSet);
        }

        public CompareResults Execute(byte[] originalData, byte[] modifiedData, ResponseOptions responseOption, string compareOptions)
        {
            compareOptions = CompareProxyUtils.FixRenderingOptions(compareOptions);
            var res = _impl.Execute(originalData, modifiedData, (int)responseOption, compareOptions);
            return BuildCompareResults(res);
        }

        public CompareResults ExecuteEx(ExecuteParams execParams)
        {
            var compareOptions = execParams.CompareOptions;
            compareOptions = CompareProxyUtils.FixRenderingOptions(compareOptions);

            // The document info is flattened into separate source and description strings; a null
            // info on either side passes null for both of that side's strings.
            var res = _impl.ExecuteEx(execParams.Original,
                execParams.Modified,
                (int)execParams.ResponseOption,
                compareOptions,
                execParams.OriginalDocumentInfo?.DocumentSource,
                execParams.OriginalDocumentInfo?.DocumentDescription,
                execParams.ModifiedDocumentInfo?.DocumentSource,
                execParams.ModifiedDocumentInfo?.DocumentDescription);
            return BuildCompareResults(res);
        }

        public CompareResults Ping()
        {
            return BuildCompareResults(_impl.Ping());
        }

        /// <summary>
        /// Item1 fills Redline and Item2 fills RedlineMl; every other ExecuteInfo field keeps its
        /// default.
        /// </summary>
        private static CompareResults BuildCompareResults(Tuple<byte[], string> results)
        {
            return new CompareResults(new ExecuteInfo
            {
                Redline = results.Item1,
                RedlineMl = results.Item2,
            });
        }

        /// <summary>
        /// Any caller that asks this proxy for an installation id, as ServerController.Id does
        /// through IComparerInfo, gets NotSupportedException.
        /// </summary>
        public string GetInstallationId()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Nothing is released here; the wrapped comparer is left as it is.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
