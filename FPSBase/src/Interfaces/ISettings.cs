/*
 * Declares read-only configuration. Paths cover binaries, temp files, files and performance logs.
 * Time limits cover the Aspose load, info, convert, render and append steps, thumbnail video
 * generation and spriting, and the background rendering delay. Integer time-outs cover Xpdf and
 * ImageMagick calls. Size caps cover source files, thumbnails and PNG output. Flags cover
 * thumbnail mode, no cache, file URLs and disabling background work. MapPath maps a source string
 * to a path.
 */
using System;

namespace FPSBase.Interfaces
{
    public interface ISettings
    {
        string BinPath { get; }
        bool ThumbnailMode { get; }
        TimeSpan AsposeLoadTimeLimit { get; }
        bool NoCache { get; }
        TimeSpan BackgroundRenderingDelay { get; }
        TimeSpan AsposeConvertTimeLimit { get; }
        TimeSpan AsposeRenderTimeLimit { get; }
        int ThumbnailMaxSizePixels { get; }
        int XpdfPageInfoTimeOut { get; }
        int XpdfConvertTimeOut { get; }
        string TempPath { get; }
        TimeSpan AsposeInfoTimeLimit { get; }
        TimeSpan AsposeAppendTimeLimit { get; }
        int ImageMagickIdentifyTimeOut { get; }
        int ImageMagickConvertTimeOut { get; }
        int ThumbnailVideoDelaySeconds { get; }
        TimeSpan ThumbnailVideoGenerateTimeLimit { get; }
        long SourceFileMaxSizeBytes { get; }
        string FilesPath { get; }
        string PerfLogPath { get; }
        bool AllowFileURLs { get; }
        string ThumbnailDefaultImageLocation { get; }
        TimeSpan ThumbnailSpritingTimeLimit { get; }
        int MaximumPNGSizeBytes { get; }
        bool DisableBackground { get; }
        
        string MapPath(string source);
    }
}
