/*
 * Serves fixed form data for tests: two attached files in a set order and an optional parameter
 * map, with document info built by passing the same parameters to FormDataUtils.
 */
using System;
using System.Collections.Generic;
using CompareProxy.Support;
using Taldetix.Document.Services.Compare;

namespace TestCompareProxy
{
    public class MockFormDataProvider : IMyFormDataProvider
    {
        private readonly List<AttachedFileInfo> _files;
        private readonly Dictionary<string, string> _params;

        public Uri RootUri { get; } = new Uri("http://localhost");

        public MockFormDataProvider(AttachedFileInfo original, AttachedFileInfo modified, Dictionary<string, string> parameters = null)
        {
            // Original stays first and modified second, and AttachedFiles yields them in that
            // order.
            _files = new List<AttachedFileInfo>() { original, modified };
            // A null map becomes empty, so Parameters and BuildDocumentInfo never get null.
            _params = parameters ?? new Dictionary<string, string>();
        }

        public IEnumerable<AttachedFileInfo> AttachedFiles => _files;

        public IReadOnlyDictionary<string, string> Parameters => _params;
        public DocumentInfo BuildDocumentInfo(string sourceParam, string descriptionParam, AttachedFileInfo info)
        {
            // Hands over the same map that Parameters exposes.
            return FormDataUtils.BuildDocumentInfo(sourceParam, descriptionParam, info, _params);
        }
    }
}
