/*
 * Renders a page range of a stored redline to fixed-layout HTML, storing each resource the
 * renderer emits and rewriting its link to a URL this service can serve back. Execute records the
 * range segment, then runs the conversion. While converting, the renderer calls ResourceSaving on
 * this same instance once per resource, and each call uses that segment. GetResource later reads a
 * resource back from the id and the rid taken from the link. Because _segment is instance state,
 * one builder must not render two ranges at the same time.
 */
using System;
using System.IO;
using Aspose.Words.Saving;
using FPSBase.Classes.Conversion;
using Taldetix.FPSCore.Classes;

namespace CompareProxy.FPSSupport
{
    public class HtmlBuilder : IResourceSavingCallback
    {
        private readonly string _baseUrl;
        private readonly IStorage _comparisonStore;
        private readonly string _id;
        private string _segment;

        public HtmlBuilder(string baseUrl, IStorage comparisonStore, string id)
        {
            _baseUrl = baseUrl;
            _comparisonStore = comparisonStore;
            _id = id;
        }

        public Tuple<string, Stream> Execute(int from, int count)
        {
            // The segment must be set before conversion starts, since ResourceSaving reads it
            // during the conversion; for from 3 and count 2 it is "3_2".
            _segment = $"{from}_{count}";
            var renderId = _id;
            var processor = CreateFileProcessor(renderId, "html", from, count);
            var output = processor.ConvertToFileTypeFromOfficeDocument(
                opts =>
                    {
                        if (opts is HtmlFixedSaveOptions options)
                        {
                            // PageIndex is zero-based while from is one-based: from 3 and count 2
                            // render the third and fourth pages.
                            options.PageIndex = from - 1;
                            options.PageCount = count;
                            options.ResourceSavingCallback = this;
                            options.PageMargins = 0;
                            options.ShowPageBorder = false;
                        }
                    });
            return new Tuple<string, Stream>(processor.GetMimeType(), output);
        }

        private FileProcessor CreateFileProcessor(string id, string outputExtension, int @from, int count)
        {
            var key = $"{@from}_{count}";
            // A fresh factory over a redirecting store is created for each call, so each range's
            // HTML output is kept under its own key instead of overwriting another range's output.
            return new FileProcessorFactory(new OutputHtmlRedirectingStore(_comparisonStore, key)).Create(id, outputExtension, key);
        }

        public void ResourceSaving(ResourceSavingArgs args)
        {
            var resourceId = $"{_id}/resource/{_segment}/{args.ResourceFileName}";
            // For id "abc", segment "3_2" and file "img1.png", the resource is stored at
            // "abc/resource/3_2/img1.png" and linked as "{baseUrl}/abc/resource?rid=3_2/img1.png";
            // GetResource rebuilds the same key from that rid.
            var resourceUri = $"{_baseUrl}/{_id}/resource?rid={_segment}/{args.ResourceFileName}";
            args.ResourceFileUri = resourceUri;
            args.ResourceStream = new StoreOnCloseStream(_comparisonStore, resourceId);
            // Letting the renderer close the stream is what triggers StoreOnCloseStream to save
            // the resource.
            args.KeepResourceStreamOpen = false;
        }

        public static Stream GetResource(IStorage storage, string id, string rid)
        {
            var resourceId = $"{id}/resource/{rid}";
            return storage.Get(resourceId);
        }
    }
}
