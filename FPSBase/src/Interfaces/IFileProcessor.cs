/*
 * Declares the per-file operations a processor exposes. These include creating a storage provider
 * from a file name and properties, downloading the source, and reading page counts and ratios. It
 * also covers thumbnail and page image extraction, per-page HTML and PDF conversion, whole-file
 * conversion with an optional save-options callback, and content appending. Further members return
 * the MIME type, short file name and image format. Extension and OutputExtension are settable,
 * while SetBackground and DisposeSource act on the processor without returning a value.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using static FPSBase.CommonObjects;

namespace FPSBase.Interfaces
{
    public interface IFileProcessor
    {
        string Extension { get; set; }
        string OutputExtension { get; set; }
        string DocumentCacheKey { get; }
        IStorageFileProvider CreateStorageFileProvider(string filename, IEnumerable<KeyValuePair<string, string>> properties);
        Stream DownloadFile();
        number_of_pages GetNumberOfPages();
        page_ratios GetPageRatios(int page, int limit);
        Stream ExtractThumbnailFromOfficeDocument(IImagePageRenderParams pageParams, IEnumerable<KeyValuePair<string, string>> queryNameValuePairs);
        bool CanProcessUsingDirectThumbnailExtraction();
        Stream ExtractImageFromOfficeDocument(IImagePageRenderParams pageParams);
        Stream ConvertPageToHtml(int pageNum);
        Stream ConvertPageToPdf(int pageNum);
        Stream ConvertToFileTypeFromOfficeDocument(Action<Object> configureSaveOptions = null);
        Stream AppendContentToDocument(Dictionary<string, object> content);
        string GetMimeType();
        string GetShortFileNameWithRightExtension();
        ImageFormat GetImageFormat();
        void SetBackground();
        void DisposeSource();
    }
}
