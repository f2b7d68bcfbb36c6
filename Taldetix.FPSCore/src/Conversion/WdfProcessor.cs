/*
 * Handles "wdf" files by passing each request to a DOCXProcessor whose source is a
 * RedlineExtractingFileProvider wrapped around this request's file provider. A new DOCXProcessor
 * and RenderSourceRequest are built for every call, with NoMemoryCache set on the request. They
 * share this processor's cache, exception reporting and settings. AppendContent is the only
 * operation not forwarded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using FPSBase;
using FPSBase.Classes.Conversion;
using FPSBase.Classes.RenderCaching;
using static FPSBase.CommonObjects;
using FPSBase.Interfaces;

namespace Taldetix.FPSCore.Classes.Conversion
{
    public class WdfProcessor : FPSBase.DocProcessorBase
    {
        private static readonly string[] handledExtensions = new[] { "wdf" };
        private readonly RedlineExtractingFileProvider _redlineProvider;

        public override IEnumerable<string> GetSupportedExtensions()
        {
            return handledExtensions;
        }

        public static bool IsHandledType(string extension)
        {
            // Lower-cases with the invariant culture and trims dots, so ".WDF" matches.
            return handledExtensions.Contains(extension.ToLowerInvariant().Trim('.'));
        }

        public WdfProcessor(RenderSourceRequest provider, IStreamContentCache cache, IExceptionReporting exceptionReporting, ISettings settings)
            : base(provider, cache, exceptionReporting, settings)
        {
            // Built once per processor and reused by every DOCXProcessor that GetDOCXProcessor
            // creates.
            _redlineProvider = new RedlineExtractingFileProvider(provider.FileProvider);
        }

        public override DocumentPageInfo GetPageInfo()
        {
            // GetPageInfo, GetImage and the others each go through their own DOCXProcessor, so
            // nothing is shared between calls beyond the cache passed in.
            return GetDOCXProcessor().GetPageInfo();
        }
		
		private DOCXProcessor GetDOCXProcessor() => new DOCXProcessor(new RenderSourceRequest(_redlineProvider) { NoMemoryCache = true } , _cache, _exceptionReporting, _settings);

        public override Image GetImage(IImagePageRenderParams pageParams)
        {
            return GetDOCXProcessor().GetImage(pageParams);
        }

        public override Stream ConvertFormat(string toType, Action<object> configureSaveOptions)
        {
            // configureSaveOptions is not passed on; the DOCX conversion always receives null.
            return GetDOCXProcessor().ConvertFormat(toType, null);
        }

        public override Stream GetSvg(int pageNum)
        {
            return GetDOCXProcessor().GetSvg(pageNum);
        }

        public override Stream GetPdf(int pageNum)
        {
            return GetDOCXProcessor().GetPdf(pageNum);
        }
		
        public override Stream AppendContent(Dictionary<string, object> content)
        {
            throw new NotImplementedException();
        }

        public override Stream GetHtml(int pageNum)
        {
            return GetDOCXProcessor().GetHtml(pageNum);
        }

        public override int GetRatingForOutputFormatSinglePages(string mimeType)
        {
            // Both ratings come from DOCXProcessor, so wdf offers the same output formats and
            // scores as DOCX.
            return GetDOCXProcessor().GetRatingForOutputFormatSinglePages(mimeType);
        }

        public override int GetRatingForOutputFormatWholeDocument(string mimeType)
        {
            return GetDOCXProcessor().GetRatingForOutputFormatWholeDocument(mimeType);
        }
    }
}
