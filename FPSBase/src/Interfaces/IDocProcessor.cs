/*
 * Declares per-document processing: page info, and page image rendering from render parameters. It
 * also covers whole-document format conversion with an optional save-options callback, per-page
 * SVG, HTML and PDF streams, and content appending. Finally it reports supported extensions,
 * preferred and available formats, and whether pages are queued for background rendering.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using static FPSBase.CommonObjects;
using FPSBase.Classes.RenderCaching;

namespace FPSBase.Interfaces
{
    public interface IDocProcessor
    {
        DocumentPageInfo GetPageInfo();
        Image GetImage(IImagePageRenderParams pageParams);
        Stream ConvertFormat(string toType, Action<Object> configureSaveOptions = null);
        Stream GetSvg(int pageNum);
        Stream GetHtml(int pageNum);
        Stream GetPdf(int pageNum);
        Stream AppendContent(Dictionary<string, object> content);
        IEnumerable<string> GetSupportedExtensions();
        converted_format GetPreferredFormat();
        List<converted_format> GetAvailableFormats();
        bool QueueBackgroundPages { get; }
    }
}
